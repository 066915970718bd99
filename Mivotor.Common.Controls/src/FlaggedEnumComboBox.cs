/*
 * Check-list combo box for an enum marked with FlagsAttribute. Setting EnumType refills the items
 * with the helper's strings. Reading SelectedEnumValue parses the checked strings back and ORs
 * them into one value. Setting it checks each item whose bits are all contained in the value.
 * Without FlagsAttribute the list stays empty and the getter returns null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Allow multi-selection for an enum flag value
    /// </summary>
    public class FlaggedEnumComboBox : Common.Controls.CheckedComboBox
    {
        private Type m_EnumType = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Type EnumType
        {
            get { return m_EnumType; }
            set
            {
                // The list is refilled even when the same type is assigned again, which drops all
                // current checks.
                m_EnumType = value;
                PopulateItems();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Enum SelectedEnumValue
        {
            get
            {
                // Example with A=1, B=2, C=4: checking A and C gives 1|4=5. With nothing checked,
                // v stays 0 and the enum value 0 is returned rather than null.
                int v = 0;
                if (HasFlaggedEnumType())
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(EnumType);

                    foreach (string i in this.CheckedItems)
                    {
                        Enum enumValue = (Enum)converter.ConvertFromString(i);
                        // Convert.ToInt32 throws OverflowException for a member whose value does
                        // not fit in an int.
                        v |= Convert.ToInt32(enumValue);
                    }
                    return (Enum)Enum.ToObject(EnumType, v);
                }
                return null;
            }
            set
            {
                // Checks are applied first, then the control is redrawn so the text shows the new
                // set.
                CheckEnumItems(value);
                ForceRedraw();
            }
        }

        /// <summary>
        /// Editor service whose drop-down is closed when this control's list closes.
        /// </summary>
        private IWindowsFormsEditorService m_EditorService;
        public IWindowsFormsEditorService EditorService
        {
            get
            {
                return m_EditorService;
            }
            set
            {
                m_EditorService = value;
            }
        }

        /// <summary>
        /// Creates a new instance of the FlaggedEnumComboBox Class
        /// </summary>
        public FlaggedEnumComboBox()
        {
        }

        private void CheckEnumItems(Enum originalValue)
        {
            if (HasFlaggedEnumType())
            {
                TypeConverter converter = TypeDescriptor.GetConverter(EnumType);
                int selValue = Convert.ToInt32(originalValue);

                for (Int32 i = 0; i < Items.Count; ++i)
                {
                    string currItem = Items[i].ToString();
                    Enum currValue = (Enum)converter.ConvertFromString(currItem);

                    Int32 intCurrValue = Convert.ToInt32(currValue);
                    // An item is checked only when all of its bits are set. A value of 5 checks A
                    // (1) and C (4) but not B (2). An item whose value is 0 is always checked,
                    // because x & 0 == 0.
                    SetItemChecked(i, (selValue & intCurrValue) == intCurrValue);
                }
            }
        }

        private Boolean HasFlaggedEnumType()
        {
            // Contains matches the Flags marker by attribute equality against the attributes on
            // the type.
            return EnumType != null && EnumType.IsEnum
                && TypeDescriptor.GetAttributes(EnumType).Contains(new FlagsAttribute());
        }

        private void PopulateItems()
        {
            this.Items.Clear();
            if (HasFlaggedEnumType())
            {
                this.Items.AddRange(EnumComboBoxHelper.GetEnumDescriptions(EnumType).ToArray());
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // Closing the list also closes the supplied editor service's drop-down. When no
            // service is set, only the base handling runs.
            if (EditorService != null)
            {
                EditorService.CloseDropDown();
            }
        }
    }
}
