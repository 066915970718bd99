using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Globalization;


namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// This property filter class exposes the relevant properties to the properties grid
	/// </summary>
	// ------------------------------------------------------------------------------
    [GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources" )]
    [TypeConverter( typeof( PropertiesDeluxeTypeConverter ) )]
	public class PanelPropertyFilter : ControlPropertyFilter
	{
		#region Instance Fields

		private Panel m_Panel;

		#endregion // Instance Fields

        #region Construction and Destruction

        // ------------------------------------------------------------------------------
        /// <summary>
        /// Constructor which accepts a control
        /// </summary>
        /// <param name="panel">Panel to filter properties for</param>
        // ------------------------------------------------------------------------------
        public PanelPropertyFilter( Panel panel )
            : base( panel )
		{
			m_Panel = panel;
		}

        #endregion // Construction

		#region Properties

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Allows access to the control in its correct type
		/// </summary>
		// ------------------------------------------------------------------------------
		protected Panel Panel
		{
			get
			{
				if ( m_Panel == null )
				{
					m_Panel = new Panel();
					this.Control = m_Panel;
				}
				return m_Panel;
			}
			set
			{
				m_Panel = value;
				this.Control = m_Panel;

			}
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property controls the style of the border around the panel.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "BorderStyleDisplayName", DescriptionId = "BorderStyleDescription", CategoryId = "AppearanceCategory" )]
		public virtual BorderStyle BorderStyle
		{
			get
			{
				return this.Panel.BorderStyle;
			}
			set
			{
				// The value is set through the property descriptor and not assigned directly, so
				// the change goes through the component model and is seen by the designer.
				PropertyDescriptor disp = this.PropertyCollection.Find( "BorderStyle", false );

				if ( disp != null )
				{
					disp.SetValue( this.Control, value );
				}
			}
		}


		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property determines whether the panel can use automatic scrolling.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "AutoScrollDisplayName", DescriptionId = "AutoScrollDescription", CategoryId = "LayoutCategory" )]
		public virtual bool AutoScroll
		{
			get
			{
				return this.Panel.AutoScroll;
			}
			set
			{
				PropertyDescriptor disp = this.PropertyCollection.Find( "AutoScroll", false );

				if ( disp != null )
				{
					disp.SetValue( this.Control, value );
				}
			}
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property determines minimum size of the panel when automatic scroll is enabled.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "AutoScrollMinSizeDisplayName", DescriptionId = "AutoScrollMinSizeDescription", CategoryId = "LayoutCategory" )]
		public virtual Size AutoScrollMinSize
		{
			get
			{
				return this.Panel.AutoScrollMinSize;
			}
			set
			{
				PropertyDescriptor disp = this.PropertyCollection.Find( "AutoScrollMinSize", false );

				if ( disp != null )
				{
					disp.SetValue( this.Control, value );
				}
			}
		}

		#endregion // Properties
	}
}
