/*
 * Variant of the colour drop-down cell whose value is a SolidBrushTypeSettings object instead of
 * text. It presets the picker from that object's colour, writes picks straight into the object and
 * draws the swatch from it. Saving parses the text box and stores the result in the object's
 * Color. Cells holding any other value leave the picker as it was, ignore picks, draw Color.Empty
 * and report a failed save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Common.Controls.PlotControls;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
    class SolidBrushCellRenderer : GridDropDownColorUIAdvCellRenderer
    {
        public SolidBrushCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        {
        }
        
        public override void DropDownContainerShowingDropDown(object sender, CancelEventArgs e)
        {
            if (DropDownContainer == null)
                return;
           
            // Unlike the base class, the preset comes from the cell value itself and not from
            // parsing the text.
            SolidBrushTypeSettings brushTypeSettings =
                Grid.Model[RowIndex, ColIndex].CellValue as SolidBrushTypeSettings;
            if (brushTypeSettings != null)
                ColorPicker.SelectedColor = brushTypeSettings.Color;

            var size = ColorPicker.Size;
            var args = new GridCurrentCellShowingDropDownEventArgs(size);
            Grid.RaiseCurrentCellShowingDropDown(args);
            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }
            DropDownContainer.Size = ColorPicker.Size;
        }

        protected override bool OnSaveChanges()
        {
            // Returns true only when the value is solid brush settings and the text parses. The
            // object is changed in place, so no new cell value is assigned here.
            SolidBrushTypeSettings brushTypeSettings =
                Grid.Model[RowIndex, ColIndex].CellValue as SolidBrushTypeSettings;
            if (brushTypeSettings != null)
            {
                try
                {
                    Color color = LocalizedChromeleonColorConverter.ColorFromString(TextBox.Text);
                    brushTypeSettings.Color = color;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
        protected override void ColorPicker_Picked(object sender,
            Syncfusion.Windows.Forms.Tools.ColorPickerUIAdv.ColorPickedEventArgs args)
        {
            // Only change the color if something is really picked 
            // (otherwise we revert back when clicking in the color area)
            if (ColorPicker.SelectedItem != null)
            {
                SolidBrushTypeSettings brushTypeSettings =
                    Grid.Model[RowIndex, ColIndex].CellValue as SolidBrushTypeSettings;
                if (brushTypeSettings != null)
                {
                    // The picked colour comes from the event arguments and is written into the
                    // object before the text box is refreshed from the object's ToString.
                    brushTypeSettings.Color = args.Color;
                    TextBox.Text = brushTypeSettings.ToString();
                    TextBox.SelectionStart = 0;
                    TextBox.SelectionLength = 0;
                    TextBox.Modified = true;
                    TextBox.Focus();
                    Grid.InvalidateRange(GridRangeInfo.Cell(RowIndex, ColIndex));
                    NotifyCurrentCellChanged();
                    CurrentCell.ConfirmChanges(true);
                }
            }
        }

        protected override Color GetColor(int rowIndex, int colIndex, GridStyleInfo style)
        {
            // Replaces the base class's text parsing, so the swatch shows the object's colour and
            // not the parsed text.
            SolidBrushTypeSettings brushTypeSettings = Grid.Model[rowIndex, colIndex].CellValue as SolidBrushTypeSettings;
            if (brushTypeSettings != null)
            {
                return brushTypeSettings.Color;
            }
            return Color.Empty;

        }
    }
}
