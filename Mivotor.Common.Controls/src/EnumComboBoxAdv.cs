using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Same behaviour as EnumComboBox, built on the Syncfusion ComboBoxAdv. The items are converter
    /// strings of the enum's selectable members.
    /// </summary>
    public class EnumComboBoxAdv : ComboBoxAdv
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
                // Only a different type repopulates. Setting the current type again keeps the
                // items and the selection.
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
                if (!HasEnumType() || this.SelectedItem == null)
                {
                    return null;
                }
                // Returns null when nothing is chosen, because SelectedItem is null then.
                return Mivotor.Common.Utilities.EnumHelper.GetEnumValue(this.SelectedItem.ToString(), EnumType);               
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
        public EnumComboBoxAdv()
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
                    // The text is compared against the converter output used to fill the list. A
                    // value not listed leaves the current selection in place.
                    if (item == converter.ConvertToString(originalValue))
                    {
                        this.SelectedItem = item;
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
            // A null or non-enum type leaves the list empty.
            this.Items.Clear();
            if (HasEnumType())
            {
                this.Items.AddRange(EnumComboBoxHelper.GetEnumDescriptions(EnumType).ToArray());
            }
        }

        #endregion
    }
}
