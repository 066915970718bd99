using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Represents a custom <b>TabControl</b> control.
	/// It is a wrapper of class <c>Syncfusion.Windows.Forms.Tools.TabControlAdv</c>.
	/// </summary>
	/// <remarks>
	/// Besides the features provided by the class <c>Syncfusion.Windows.Forms.Tools.TabControlAdv</c>, this class also
	/// provides the support of serialization and deserialization of its instances.
	/// </remarks>
	[Designer( typeof( CustomTabControlDesigner<CustomTabPage> ) )]
	[System.CLSCompliant( false )]
	[CmDataContract( KnownTypes = "GetKnownTypes" )]
	public class CustomTabControl : Syncfusion.Windows.Forms.Tools.TabControlAdv, IControlCmSerializable, IPropertyFilter
	{
		private DesignerHostWrapper m_DesignerHost;
		private CmExtensionDataObject m_ExtensionData;
		private TabControlPropertyFilter m_PropertyFilter;

		/// <summary>
		/// Initializes a new instance of the CustomTabControl class.
		/// </summary>
		public CustomTabControl()
		{
			// Double buffering together with painting only in WM_PAINT reduces flicker when tabs
			// are redrawn.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
			this.m_DesignerHost = new DesignerHostWrapper( this );
		}

		/// <summary>
		/// Gets a string letting the debugger display something meaningful.
		/// </summary>
		public override string ToString()
		{
			try
			{
				return (base.ToString());
			}
			catch (NullReferenceException)
			{
				// The base ToString can throw NullReferenceException when the control is partly
				// built or disposed, so the serialization id is returned instead.
				return SerializationId;
			}
		}

		/// <summary>
		/// The field to indicate whether the instance to dispose is disposed before.
		/// </summary>
		private bool m_Disposed = false;
		
		/// <summary>
		/// Delegates the work to the base class, unless in design mode.
		/// </summary>
		/// <param name="disposing">Indicates whether the object references will be disposed. If true, object references
		/// will be disposed.</param>
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		protected override void Dispose( bool disposing )
		{
			try
			{
				if (!m_Disposed)
				{
					// Only an explicit dispose marks the instance; a finalizer call leaves it
					// unmarked.
					m_Disposed |= disposing;

					// In design mode the base dispose is skipped, so the designer can keep using
					// the control after it has been released.
					if (!DesignMode)
					{
						base.Dispose( disposing );
					}
				}
			}
			catch (NullReferenceException)
			{
			}
		}
		/// <summary>
		/// Gets or sets the tab pages.
		/// </summary>
		/// <remarks>
		/// This property is used to reset the default behavior of and facilitate the implementation of the macro
		/// recording and playback functions. On reset, it gets its custom tab pages if any. This is because the
		/// collection returned by the family controls property doesn't provide a Clear method. On set, it assigns its
		/// custom tab pages just from an array-list.
		/// </remarks>
		[CmDataMember( MemberName = "CustomTabPages", SerializeUnknownTypeAs = typeof( UnknownControl ) )]
		private List<IControlCmSerializable> CustomTabPages
		{
			get
			{
				// Only tab pages that implement IControlCmSerializable are collected; other pages
				// are not saved.
				List<IControlCmSerializable> customTabPages = new List<IControlCmSerializable>();

				foreach (Syncfusion.Windows.Forms.Tools.TabPageAdv tabPage in this.TabPages)
				{
					IControlCmSerializable cmSerializableTabPage = tabPage as IControlCmSerializable;
					if (cmSerializableTabPage != null)
					{
						customTabPages.Add( cmSerializableTabPage );
					}
				}

				return customTabPages;
			}
			set
			{
				// Existing children are removed before restoring, since the pages collection has
				// no Clear; a null value leaves the control with no pages.
				ControlSerializationHelper.DeleteChildControls( this );

				if (value != null)
				{
					foreach (IControlCmSerializable customTabPage in value)
					{
						// The host is assigned before the page is added, so its children are
						// hosted before they join the control.
						customTabPage.DesignerHost = this.m_DesignerHost.Host;

						Syncfusion.Windows.Forms.Tools.TabPageAdv tabPage = this.ConvertToPage( customTabPage );

						if (tabPage != null)
						{
							this.TabPages.Add( tabPage );
						}
					}
				}
			}
		}

		/// <summary>
		/// The default conversion is a plain cast; an entry that is not a TabPageAdv, such as an
		/// unknown control, is skipped by the setter.
		/// </summary>
		protected virtual Syncfusion.Windows.Forms.Tools.TabPageAdv ConvertToPage( IControlCmSerializable child )
		{
			return ( child as Syncfusion.Windows.Forms.Tools.TabPageAdv );
		}

		private static readonly String m_PropertiesId = "Properties";

		#region IControlCmSerializable implementation		

		protected virtual string SerializationId
		{
			get { return ( "CustomTabControl" ); }
		}

        string IControlCmSerializable.SerializationId
        {
            get { return SerializationId; }
        }

        protected virtual IDesignerHost DesignerHost
        {
            get
            {
                return m_DesignerHost.Host;
            }
            set
            {
                m_DesignerHost.Host = value;

                // Every page is cast to CustomTabPage, so a foreign page type in TabPages throws
                // here.
                foreach (CustomTabPage customTabPage in this.TabPages)
                {
                    ( (IHostableControl)customTabPage ).DesignerHost = value;
                }
                {//SelectedTab := SelectedTab;
                    // Each page is selected once and the original index is then restored, so that
                    // every page is activated under the new host.
                    if (value != null && this.TabPages.Count > 0)
                    {
                        int index = this.SelectedIndex;

                        foreach (CustomTabPage pageToFix in this.TabPages)
                        {
                            this.SelectedTab = pageToFix;
                        }
                        this.SelectedIndex = index;
                    }
                }
            }
        }

        IDesignerHost IHostableControl.DesignerHost
        {
            get { return DesignerHost; }
            set { DesignerHost = value; }
        }

        /// <summary>
        /// Reads the object data from a serialization source.
        /// </summary>
        /// <param name="source">The source, that is prepared to read property data from the serialized representation
        /// of the current object.</param>
        protected virtual void ReadFrom( ICmSerializationSource source )
        {
			// The filter's properties are read before the standard control properties, mirroring
			// the order in WriteTo; both methods must keep this order.
			source.ReadObject( m_PropertiesId, PropertyFilter, false);
            ControlSerializationHelper.ReadStandardControlProperties( this, source );
        }

        void ICmSerializable.ReadFrom( ICmSerializationSource source )
        {
            ReadFrom( source );
        }

        /// <summary>
        /// Writes the object data to a serialization target.
        /// </summary>
        /// <param name="target">The target, that is prepared to receive property data to build the serialized
        /// representation of the current object.</param>
        protected virtual void WriteTo( ICmSerializationTarget target )
        {
			target.WriteObject( m_PropertiesId, PropertyFilter );
            ControlSerializationHelper.WriteStandardControlProperties( this, target );
        }

        void ICmSerializable.WriteTo( ICmSerializationTarget target )
        {
            WriteTo( target );
        }

        CmExtensionDataObject ICmExtensibleDataObject.ExtensionData
        {
            get { return m_ExtensionData; }
            set { m_ExtensionData = value; }
        }

        #endregion // IControlCmSerializable

        /// <summary>
        /// Referenced by name from the CmDataContract KnownTypes setting, so renaming it breaks
        /// deserialization of CustomTabPage children.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            return new Type[] { typeof(CustomTabPage) };
        }

		#region IPropertyFilter Members

		protected virtual TabControlPropertyFilter PropertyFilter
		{
			get
			{
				// The casts to BasicPropertyFilter force a reference comparison against null, so
				// any == overload on the derived filter type is bypassed.
				if ((BasicPropertyFilter)null == (BasicPropertyFilter)this.m_PropertyFilter)
				{
					this.m_PropertyFilter = new TabControlPropertyFilter( this );
				}
				return this.m_PropertyFilter;
			}
			set
			{
				this.m_PropertyFilter = value;
			}
		}


		object IPropertyFilter.PropertyFilter
		{
			get { return (this.PropertyFilter); }
        }

        #endregion

    }
}
