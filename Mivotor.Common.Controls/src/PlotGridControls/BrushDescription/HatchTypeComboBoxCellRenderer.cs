/*
 * Combo-box grid cell for choosing a hatch pattern. Both the drop-down list and the cell draw an
 * entry as a small swatch filled with that hatch in black, followed by the pattern's localized
 * name clipped to fit. OnInitialize fills the list from the type converter's standard values,
 * leaving out the entry whose text is "UnknownEnumValue", and makes the drop-down exclusive with
 * its text box disabled. Text that does not name a HatchType draws as NoHatch.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mivotor.Common.Plotting.Model;
using Syncfusion.Windows.Forms.Grid;
using System.ComponentModel;
using System.Collections.Generic;

namespace Mivotor.Common.Controls.PlotGridControls.BrushDescription
{
    public class HatchTypeComboBoxCellRenderer : GridComboBoxCellRenderer
    {
        public HatchTypeComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
        {
            var listBoxPart = (this.ListBoxPart as GridComboBoxListBoxPart);
            listBoxPart.DropDownRows = Enum.GetValues(typeof (HatchType)).Length - 1;
            listBoxPart.DrawMode = DrawMode.OwnerDrawFixed;
            listBoxPart.DrawItem += listBox_DrawItem;
        }

        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Only the exact Selected state gets the fixed light-blue fill; every other state uses
            // the default background.
            if (e.State == DrawItemState.Selected)
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(203, 218, 240)), e.Bounds);
            else
                e.DrawBackground();
            var text = base.ListBoxPart.Items[e.Index].ToString();
            DrawItem(e.Graphics, e.Bounds, text);
        }
        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            base.OnInitialize(rowIndex, colIndex);

            //Remove "UnknownEnumValue" from the list
            var commonValues = new List<object>();
            // The converter is taken from the current control value, and its standard values
            // become the drop-down list. Matching is by string, so any value whose text is exactly
            // "UnknownEnumValue" is dropped.
            TypeConverter converter = TypeDescriptor.GetConverter(ControlValue);
            System.Collections.ICollection allValues = converter.GetStandardValues();
            foreach (object value in allValues)
            {
                if (!value.ToString().Equals("UnknownEnumValue"))
                {
                    commonValues.Add(value);
                }
            }

            base.ListBoxPart.DataSource = commonValues;
            //Don't display hatch style type in textbox
            base.DisableTextBox = true;
            base.CurrentStyle.DropDownStyle = GridDropDownStyle.Exclusive;
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex,
            GridStyleInfo style)
        {
            var text = Model.GetFormattedOrActiveTextAt(rowIndex, colIndex, style);
            DrawItem( g, clientRectangle, text);
        }

        private void DrawItem(Graphics g, Rectangle clientRectangle, string text)
        {
            // Parse the hatch type
            HatchType hatchType;
            try
            {
                // A parse failure, including null text, falls back to NoHatch, which fills the
                // swatch transparent so only its border shows.
                hatchType = (HatchType) Enum.Parse(typeof (HatchType), text);
            }
            catch (ArgumentException)
            {
                hatchType = HatchType.NoHatch;
            }

            Brush hatchBrush;
            if (hatchType == HatchType.NoHatch)
                hatchBrush = new SolidBrush(Color.Transparent);
            else
                hatchBrush = new HatchBrush(hatchType.ConvertToHatchStyle(),
                    Color.Black, Color.Transparent);

            // In a 20-pixel-high area the swatch is 19 by 18 at (Left + 1, Top + 1). It is drawn
            // when the area is wider than 23 pixels, and the name when the area is wider than 29.
            var bitmapSize = new Size(19, clientRectangle.Height - 2);
            var bitmapLocation = new Point(clientRectangle.Left + 1, clientRectangle.Top + 1);
            var bitmapRectangle = new Rectangle(bitmapLocation, bitmapSize);


            if ((bitmapRectangle.Width + 4) < clientRectangle.Width)
            {
                g.FillRectangle(hatchBrush, bitmapRectangle);
                g.DrawRectangle(Pens.Black, bitmapRectangle);
            }
            if ((bitmapRectangle.Width + 10) < clientRectangle.Width)
            {
                string displayString = hatchType.ToLocalizedString();
                Font displayFont = new Font("Arial", 8.0f);
                int stringWidth;

                Size sizeOfString = TextRenderer.MeasureText(displayString, displayFont);
                stringWidth = sizeOfString.Width;

                // The name loses one trailing character per pass until it fits in the width left
                // beside the swatch; in a 100-pixel area it must measure at most 81 pixels. The
                // loop stops once the string is empty.
                while (stringWidth > (clientRectangle.Width - bitmapRectangle.Width))
                {
                    displayString = displayString.Remove((displayString.Length - 1));
                    stringWidth = TextRenderer.MeasureText(displayString, displayFont).Width;

                    if (string.IsNullOrEmpty(displayString))
                    {
                        break;
                    }
                }

                // The text starts right after the swatch at the swatch's top, in black 8-point
                // Arial.
                g.DrawString(displayString, displayFont, new SolidBrush(Color.Black),
                    bitmapLocation.X + bitmapRectangle.Width,bitmapLocation.Y);
            }
        }

        /// <summary>
        /// Only Delete is swallowed; every other key, Backspace included, goes to the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Avoid deleting text because the combobox dont have editing 
            if (e.KeyCode == Keys.Delete) 
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
    }
}
