using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Represents a custom <b>Tab</b> control.
	/// It is a wrapper of class <c>Syncfusion.Windows.Forms.Tools.TabPageAdv</c>.
	/// </summary>
	/// <remarks>
	/// Besides the features provided by the class <c>Syncfusion.Windows.Forms.Tools.TabPageAdv</c>, this class also provides
	/// the support of serialization and deserialization of its instances.
	/// </remarks>
	[System.CLSCompliant( false )]
	[CmDataContract]
	public class CustomTabPage : Syncfusion.Windows.Forms.Tools.TabPageAdv, IControlCmSerializable, IPropertyFilter, ISupportTextLocalization
	{
		private DesignerHostWrapper m_DesignerHost;
		private CmExtensionDataObject m_ExtensionData;
		private ControlPropertyFilter m_PropertyFilter;

		/// <summary>
		/// Initializes a new instance of the CustomTabPage class.
		/// </summary>
		/// <param name="label"></param>
		public CustomTabPage( String label )
			: base( label )
		{
			this.Initialize();
		}		

		/// <summary>
		/// Initializes a new instance of the CustomTabPage class.
		/// </summary>
		public CustomTabPage()
		{
			this.Initialize();
		}

		#region IControlCmSerializable implementation		

		private void Initialize()
		{
			this.m_DesignerHost = new DesignerHostWrapper( this );
			// An empty key is the starting value; deserialization or localization may later
			// replace it.
			this.TextResourceKey = String.Empty;
			this.AutoScroll = true;
			base.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			base.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			base.UpdateStyles();
		}

		protected virtual String SerializationId
		{
			get { return ( "CustomTabPage" ); }
		}

        String IControlCmSerializable.SerializationId
        {
            get { return SerializationId; }
        }

		protected virtual IDesignerHost DesignerHost
        {
            get
            {
                return ( this.m_DesignerHost.Host );
            }
            set
            {
                this.m_DesignerHost.Host = value;

                foreach (IControlCmSerializable control in this.SerializableControls)
                {
                    ( (IHostableControl)control ).DesignerHost = value;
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
        	// AutoScroll and AutoScrollMinSize are read before the standard properties; WriteTo
        	// writes the same two values, minimum size first.
        	this.AutoScroll = ControlSerializationHelper.ReadAutoScroll( source );
        	this.AutoScrollMinSize = ControlSerializationHelper.ReadAutoScrollMinSize( source );
            ControlSerializationHelper.ReadStandardControlProperties( this, source );
        }

        void ICmSerializable.ReadFrom( ICmSerializationSource source )
        {
            this.ReadFrom( source );
        }

        /// <summary>
        /// Writes the object data to a serialization target.
        /// </summary>
        /// <param name="target">The target, that is prepared to receive property data to build the serialized
        /// representation of the current object.</param>
        protected virtual void WriteTo( ICmSerializationTarget target )
        {
			ControlSerializationHelper.WriteAutoScrollMinSize( this.AutoScrollMinSize, target );
			ControlSerializationHelper.WriteAutoScroll( this.AutoScroll, target );
            ControlSerializationHelper.WriteStandardControlProperties( this, target );
        }

        void ICmSerializable.WriteTo( ICmSerializationTarget target )
        {
            this.WriteTo( target );
        }

        CmExtensionDataObject ICmExtensibleDataObject.ExtensionData
        {
            get { return m_ExtensionData; }
            set { m_ExtensionData = value; }
        }

		#endregion // IControlCmSerializable

		#region IPropertyFilter Members

		protected virtual ControlPropertyFilter PropertyFilter
		{
			get
			{
				if ((BasicPropertyFilter)null == (BasicPropertyFilter)this.m_PropertyFilter)
				{
					this.m_PropertyFilter = new PanelPropertyFilter( this );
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

        #region Implementation

        [CmDataMember( MemberName = "Controls", SerializeUnknownTypeAs = typeof( UnknownControl ) )]
        private List<IControlCmSerializable> SerializableControls
        {
            get { return (ControlSerializationHelper.GetSerializableControls( this )); }
            set { ControlSerializationHelper.SetSerializableControls( this, value, m_DesignerHost.Host ); }
        }

        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// CustomTabPage
			// 
			this.AutoScroll = true;
			this.ResumeLayout( false );

        }
        #endregion // Implementation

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
					// Only an explicit dispose marks the instance, which matches the behaviour of
					// CustomTabControl.
					m_Disposed |= disposing;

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
		/// Returning the current position stops the page from scrolling when a child gains focus.
		/// </summary>
		protected override Point ScrollToControl( Control activeControl )
		{
			return base.AutoScrollPosition;
		}

		/// <summary>
		/// Gets or sets the resource key of the text localization service.
		/// </summary>
		[CmDataMember]
		[Browsable( false )]
		public String TextResourceKey
		{
			get;
			set;
		}

	}
}
