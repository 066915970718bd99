using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Drop-down listing an enum's selectable members by their type-converter text. The items are
    /// those strings, not enum values.
    /// </summary>
    public class EnumComboBox : ComboBox
    {
        #region Data members

        private Type m_EnumType = null;

        #endregion

        #region Properties


        /// <summary>
        /// Get/Set the enum type for this combo box
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EnumType
        {
            get
            {
                return m_EnumType;
            }
            set
            {
                // Assigning the same type again keeps the current items and selection. A different
                // type rebuilds the list and drops the selection.
                if (value != m_EnumType)
                {
                    m_EnumType = value;
                    PopulateItems();
                }
            }
        }

        /// <summary>
        /// Get/Set the enum value currently selected in the combo box.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Enum SelectedEnumValue
        {
            get
            {
                if (!HasEnumType() || SelectedItem == null)
                {
                    return null;
                }
                // With no item selected there is no value to return. The text is
                // mapped back to a value of EnumType.
                return Mivotor.Common.Utilities.EnumHelper.GetEnumValue(SelectedItem.ToString(), EnumType);               
            }
            set
            {
                UpdateSelection(value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EnumComboBox()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates the combo box with the description of the originalValue parameter. 
        /// </summary>
        /// 
        /// <param name="originalValue">The enum value to select in the combo box.</param>
        private void UpdateSelection(Enum originalValue)
        {
            if (HasEnumType())
            {
                TypeConverter converter = TypeDescriptor.GetConverter(EnumType);

                foreach (String item in this.Items)
                {
                    // Matching uses the same converter text that filled the list. A value with no
                    // item, such as one hidden as not browsable, leaves the selection unchanged.
                    if (item.ToString() == converter.ConvertToString(originalValue))
                    {
                        SelectedItem = item;
                        break;
                    }
                }
            }
        }

        private Boolean HasEnumType()
        {
            return EnumType != null && EnumType.IsEnum;
        }

        /// <summary>
        /// Populates the combo box with the Enum descriptions. 
        /// </summary>
        private void PopulateItems()
        {
            // The list is cleared first, so a null or non-enum type leaves the box empty.
            this.Items.Clear();
            if (HasEnumType())
            {
                this.Items.AddRange(EnumComboBoxHelper.GetEnumDescriptions(EnumType).ToArray());
            }
        }

        #endregion
    }
}
