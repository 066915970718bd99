using System.ComponentModel;
using System.Drawing;

using Mivotor.Common.Globalization;


namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// This property filter class exposes the relevant properties to the properties grid
	/// </summary>
	// ------------------------------------------------------------------------------
    [GlobalizedType(BaseName = "Mivotor.Common.Controls.Properties.Resources")]
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
	public class CategoryBoxPropertyFilter : ControlPropertyFilter
	{
		#region Instance Fields

		/// <summary>
		/// Unlike PanelPropertyFilter, the setters in this class write straight to the control and
		/// do not go through a property descriptor.
		/// </summary>
		private CategoryBox m_CategoryBox;

		#endregion // Instance Fields

        #region Construction and Destruction

        // ------------------------------------------------------------------------------
        /// <summary>
        /// Constructor which accepts a control
        /// </summary>
        /// <param name="categoryBox">Category box to filter properties for</param>
        // ------------------------------------------------------------------------------
        public CategoryBoxPropertyFilter(CategoryBox categoryBox)
            : base(categoryBox)
        {
            m_CategoryBox = categoryBox;
        }

        #endregion // Construction

        #region Properties

        // ------------------------------------------------------------------------------
        /// <summary>
        /// Allows access to the control in its correct type
        /// </summary>
        // ------------------------------------------------------------------------------
        protected CategoryBox CategoryBox
		{
			get
			{
				// Without a category box, a new CategoryBox is created and made the filtered
				// control, so the property getters never return null.
				if ( m_CategoryBox == null )
				{
					m_CategoryBox = new CategoryBox();
					this.Control = m_CategoryBox;
				}
                return m_CategoryBox;
            }
			set
			{
				m_CategoryBox = value;
				this.Control = m_CategoryBox;

			}
		}

		#region Appearance
		// ------------------------------------------------------------------------------
        /// <summary>
        /// This property contains the text associated with this control.
        /// </summary>
        // ------------------------------------------------------------------------------
        [GlobalizedProperty( DisplayNameId = "TextDisplayName", DescriptionId = "TextDescription", CategoryId = "AppearanceCategory" )]
		public virtual string Text
		{
			get
			{
				return this.CategoryBox.Text;
			}
			set
			{
				// Direct assignment bypasses the property descriptor, so the designer is not
				// notified of this change.
				this.CategoryBox.Text = value;
			}
		}

		// ------------------------------------------------------------------------------
        /// <summary>
        /// This property specifies the font of the text displayed by the control.
        /// </summary>
        // ------------------------------------------------------------------------------
        [GlobalizedProperty( DisplayNameId = "FontDisplayName", DescriptionId = "FontDescription", CategoryId = "AppearanceCategory" )]
		public virtual Font Font
		{
			get
			{
				return this.CategoryBox.Font;
			}
			set
			{
				this.CategoryBox.Font = value;
			}
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// This property specifies the foreground color of the control.
		/// </summary>
		// ------------------------------------------------------------------------------
		[GlobalizedProperty( DisplayNameId = "ForeColorDisplayName", DescriptionId = "ForeColorDescription", CategoryId = "AppearanceCategory" )]
		public virtual Color ForeColor
		{
			get
			{
				return this.CategoryBox.ForeColor;
			}
			set
			{
				this.CategoryBox.ForeColor = value;
			}
		}

		#endregion // Appearance

		#endregion // Properties
	}
}
