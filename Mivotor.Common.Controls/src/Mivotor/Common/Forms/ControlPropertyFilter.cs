using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Globalization;

namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// This property filter class exposes the properties every control shows in the properties
	/// grid; the filters of the individual controls derive from it.
	/// </summary>
	// ------------------------------------------------------------------------------
	[GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources" )]
	[TypeConverter( typeof( PropertiesDeluxeTypeConverter ) )]
	public class ControlPropertyFilter : BasicPropertyFilter
	{
		#region Construction and Destruction

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Constructor which accepts a control
		/// </summary>
		/// <param name="control">Control to filter properties for</param>
		// ------------------------------------------------------------------------------
		public ControlPropertyFilter( Control control )
			: base( control )
		{
		}

		#endregion // Construction and Destruction

		#region Properties

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property determines whether the user can give the focus to the control using the TAB key.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "TabStopDisplayName", DescriptionId = "TabStopDescription", CategoryId = "BehaviorCategory" )]
		public virtual bool TabStop
		{
			get { return this.Control.TabStop; }
			set { SetControlProperty( "TabStop", value ); }
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property determines the index in the TAB order that the control occupies.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "TabIndexDisplayName", DescriptionId = "TabIndexDescription", CategoryId = "BehaviorCategory" )]
		public virtual int TabIndex
		{
			get { return this.Control.TabIndex; }
			set { SetControlProperty( "TabIndex", value ); }
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property specifies the background color of the control.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "BackColorDisplayName", DescriptionId = "BackColorDescription", CategoryId = "AppearanceCategory" )]
		public virtual Color BackColor
		{
			get { return this.Control.BackColor; }
			set { SetControlProperty( "BackColor", value ); }
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property specifies the background image of the control.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "BackgroundImageDisplayName", DescriptionId = "BackgroundImageDescription", CategoryId = "AppearanceCategory" )]
		public virtual Image BackgroundImage
		{
			get { return this.Control.BackgroundImage; }
			set { SetControlProperty( "BackgroundImage", value ); }
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property specifies how the background image is laid out in the control.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "BackgroundImageLayoutDisplayName", DescriptionId = "BackgroundImageLayoutDescription", CategoryId = "AppearanceCategory" )]
		public virtual ImageLayout BackgroundImageLayout
		{
			get { return this.Control.BackgroundImageLayout; }
			set { SetControlProperty( "BackgroundImageLayout", value ); }
		}

		#endregion // Properties

		#region Implementation

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Sets a property of the filtered control through its property descriptor; a property the
		/// control does not have is left alone.
		/// </summary>
		/// <param name="name">The name of the control's property.</param>
		/// <param name="value">The new value.</param>
		// ------------------------------------------------------------------------------
		private void SetControlProperty( string name, object value )
		{
			PropertyDescriptor descriptor = PropertyCollection.Find( name, false );

			if ( descriptor != null )
			{
				descriptor.SetValue( this.Control, value );
			}
		}

		#endregion // Implementation
	}
}
