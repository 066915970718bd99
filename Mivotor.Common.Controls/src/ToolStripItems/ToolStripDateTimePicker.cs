using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Mivotor.Common.Controls.ToolStripItems
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip | ToolStripItemDesignerAvailability.ContextMenuStrip | ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripDateTimePicker : ToolStripControlHost
    {
        /// <summary>
        /// Hosts a new DateTimePicker; the properties below pass straight through to it so the
        /// designer can edit them on the tool strip item.
        /// </summary>
        public ToolStripDateTimePicker()
            : base(new DateTimePicker())
        {
        }

        /// <summary>
        /// Hidden from serialization so the designer saves the pass-through properties and not the
        /// hosted control itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTimePicker DateTimePicker
        {
            get { return Control as DateTimePicker; }
        }

        #region
        //
        // Summary:
        //     Gets or sets a value indicating whether the System.Windows.Forms.DateTimePicker
        //     displays a check box in its drop-down calendar.
        //
        // Returns:
        //     true if the System.Windows.Forms.DateTimePicker displays a check box; otherwise,
        //     false. The default is false.
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public bool ShowCheckBox
        {
            get { return DateTimePicker.ShowCheckBox; }
            set { DateTimePicker.ShowCheckBox = value; }
        }


        //
        // Summary:
        //     Gets or sets a value indicating whether the System.Windows.Forms.DateTimePicker
        //     contains an up-down control used to adjust date/time values.
        //
        // Returns:
        //     true if the System.Windows.Forms.DateTimePicker contains an up-down control
        //     that the user can use to change date/time values; otherwise, false. The default
        //     is false.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowUpDown
        {
            get { return DateTimePicker.ShowUpDown; }
            set { DateTimePicker.ShowUpDown = value; }
        }


        //
        // Summary:
        //     Gets or sets the edges of the container to which a drop-down System.Windows.Forms.Control
        //     associated with the System.Windows.Forms.DateTimePicker is aligned.
        //
        // Returns:
        //     One of the System.Windows.Forms.LeftRightAlignment values. The default is
        //     System.Windows.Forms.LeftRightAlignment.Right.
        [Category("Appearance")]
        [Localizable(true)]
        [DefaultValue(LeftRightAlignment.Right)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public LeftRightAlignment DropDownAlign
        {
            get { return DateTimePicker.DropDownAlign; }
            set { DateTimePicker.DropDownAlign = value; }
        }


        //
        // Summary:
        //     Gets or sets the minimum date and time that can be selected in the System.Windows.Forms.DateTimePicker
        //     control.
        //
        // Returns:
        //     The minimum date and time that can be selected. The default is System.DateTimePicker.MinDateTime.
        //
        // Exceptions:
        //   T:System.ArgumentOutOfRangeException:
        //     The System.Windows.Forms.DateTimePicker.MinDate value is not a valid System.DateTime
        //     value.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        public DateTime MinDate
        {
            get { return DateTimePicker.MinDate; }
            // The picker throws ArgumentOutOfRangeException for a date outside its supported
            // range.
            set { DateTimePicker.MinDate = value; }
        }


        //
        // Summary:
        //     Gets or sets the maximum date and time that can be selected in the control.
        //
        // Returns:
        //     The maximum date and time that can be selected. The default is System.DateTimePicker.MaxDateTime.
        //
        // Exceptions:
        //   T:System.ArgumentOutOfRangeException:
        //     The System.Windows.Forms.DateTimePicker.MaxDate value is not a valid System.DateTime
        //     value.
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DateTime MaxDate
        {
            get { return DateTimePicker.MaxDate; }
            set { DateTimePicker.MaxDate = value; }
        }


        //
        // Summary:
        //     Gets or sets the custom date/time format string.
        //
        // Returns:
        //     A string that represents the custom date/time format. The default is an empty
        //     string ("").
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [Category("Behavior")]
        [Localizable(true)]
        public string CustomFormat
        {
            get { return DateTimePicker.CustomFormat; }
            set { DateTimePicker.CustomFormat = value; }
        }


        //
        // Summary:
        //     Gets or sets the format of the date and time displayed in the control.
        //
        // Returns:
        //     One of the System.Windows.Forms.DateTimePickerFormat values. The default is
        //     System.Windows.Forms.DateTimePickerFormat.Long.
        [DefaultValue(DateTimePickerFormat.Long)]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DateTimePickerFormat Format
        {
            get { return DateTimePicker.Format; }
            set { DateTimePicker.Format = value; }
        }


        //
        // Summary:
        //     Gets or sets the date/time value assigned to the control.
        //
        // Returns:
        //     The System.DateTime value assigned to the control.
        //
        // Exceptions:
        //   T:System.ArgumentOutOfRangeException:
        //     The date set to the System.Windows.Forms.DateTimePicker.Value property is outside
        //     the range allowed by the System.Windows.Forms.DateTimePicker.MinDate and System.Windows.Forms.DateTimePicker.MaxDate
        //     properties.
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        public DateTime Value
        {
            get { return DateTimePicker.Value; }
            // Throws ArgumentOutOfRangeException when the value is outside MinDate to MaxDate, so
            // set the bounds first.
            set { DateTimePicker.Value = value; }
        }


        //
        // Summary:
        //     Gets or sets a value indicating whether a check box is displayed to the left
        //     of the selected date.
        //
        // Returns:
        //     true if a check box is displayed; otherwise, false. The default is true.
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Behavior")]
        public bool Checked
        {
            get { return DateTimePicker.Checked; }
            set { DateTimePicker.Checked = value; }
        }
        #endregion
    }
}
