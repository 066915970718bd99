/*
 * Drop-down grid cell whose value is a colour held as text. The renderer puts a colour picker
 * inside the drop-down container and presets it from the cell text when the drop-down opens. On a
 * pick it writes the colour's text back to the text box and commits the change at once. Drawing
 * puts a colour swatch at the left of the cell with the text after it, validation rejects empty or
 * unparseable text, and the Delete and Backspace keys are swallowed. Its protected members let
 * subclasses take the colour from another source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Common.Controls.PlotControls;
using Mivotor.Common.Controls.Properties;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    public class GridDropDownColorUIAdvCellRenderer : GridDropDownCellRenderer
    {
        private ChromeleonColorPicker m_ColorPicker;

        public GridDropDownColorUIAdvCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
        {
            DropDownButton = new GridCellComboBoxButton(this);
            DropDownImp.InitFocusEditPart = true;
        }

        protected ChromeleonColorPicker ColorPicker => m_ColorPicker;

        protected override void InitializeDropDownContainer()
        {
            base.InitializeDropDownContainer();

            // The picker is created only here, so ColorPicker stays null until the drop-down
            // container has been initialized.
            m_ColorPicker = new ChromeleonColorPicker();
            m_ColorPicker.Picked += ColorPicker_Picked;
            DropDownContainer.Controls.Add(m_ColorPicker);
        }

        public override void DropDownContainerShowingDropDown(object sender, CancelEventArgs e)
        {
            if (DropDownContainer == null)
                return;

            // Text that does not parse leaves the picker's previous selection in place.
            Color currentColor = Color.Empty;
            try
            {
                currentColor = LocalizedChromeleonColorConverter.ColorFromString(TextBox.Text);
                m_ColorPicker.SelectedColor = currentColor;
            }
            catch
            {
                // ignored
            }

            var size = m_ColorPicker.Size;
            // Handlers can cancel the drop-down through the grid event. The event carries the
            // picker's size, but the container is then sized from the picker itself.
            var args = new GridCurrentCellShowingDropDownEventArgs(size);
            Grid.RaiseCurrentCellShowingDropDown(args);
            if (args.Cancel)
            {
                e.Cancel = true;
                return;
            }
            DropDownContainer.Size = m_ColorPicker.Size;
        }

        public override void ChildClosing(IPopupChild childUI, PopupCloseType popupCloseType)
        {
            // When a completed close happens on an editable cell and NotifyCurrentCellChanging
            // refuses, the close is not passed on to the base.
            if (popupCloseType == PopupCloseType.Done && !IsReadOnly())
            {
                if (!NotifyCurrentCellChanging())
                    return;
            }

            base.ChildClosing(childUI, popupCloseType);
        }

        protected override void OnCloseDropDown(PopupCloseType reason)
        {
            base.OnCloseDropDown(reason);
        }

        protected virtual void ColorPicker_Picked(object sender,
            ColorPickerUIAdv.ColorPickedEventArgs args)
        {
            // Only change the color if something is really picked 
            // (otherwise we revert back when clicking in the color area)
            if (m_ColorPicker.SelectedItem != null)
            {
                // The chosen colour is written as text, then the cell is marked modified,
                // repainted, reported as changed and committed, so a pick takes effect without a
                // separate confirm step.
                TextBox.Text = LocalizedChromeleonColorConverter.ColorToString(m_ColorPicker.SelectedColor, true);
                TextBox.SelectionStart = 0;
                TextBox.SelectionLength = 0;
                TextBox.Modified = true;
                TextBox.Focus();
                Grid.InvalidateRange(GridRangeInfo.Cell(RowIndex, ColIndex));
                NotifyCurrentCellChanged();
                CurrentCell.ConfirmChanges(true);
            }
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle,
            int rowIndex, int colIndex, GridStyleInfo style)
        {
            // The text is shifted 22 pixels right to leave room for the swatch at Left + 3 with
            // width 19; its width is clamped at zero.
            var drawRectangle = new Rectangle(
                clientRectangle.Left + 22,
                clientRectangle.Top,
                Math.Max(0, clientRectangle.Width - 22),
                clientRectangle.Height);
            base.OnDraw(g, drawRectangle, rowIndex, colIndex, style);

            Color color = GetColor(rowIndex, colIndex, style);

            DrawFilledColorBoxElement(g, clientRectangle, color);
        }

        protected virtual Color GetColor(int rowIndex, int colIndex, GridStyleInfo style)
        {
            // A parse failure gives Color.Empty instead of an exception, so bad text draws an
            // empty swatch.
            var text = Model.GetFormattedOrActiveTextAt(rowIndex, colIndex, style);
            try
            {
                return LocalizedChromeleonColorConverter.ColorFromString(text);
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        /// <summary> Method draw a rectangle with the color of the chromeleon color </summary>
        protected void DrawFilledColorBoxElement(Graphics graphics, Rectangle clientRectangle, Color color)
        {
            Pen borderPen = Pens.Black;
            Brush chromeleonColorBrush = new SolidBrush(color);
            // In a 20-pixel-high cell the swatch is 19 by 17 at (Left + 3, Top + 1), and it is
            // drawn only when the cell is wider than 23 pixels.
            var elementSize = new Size(19, clientRectangle.Height - 3);
            var elementLocation = new Point(clientRectangle.Left + 3, clientRectangle.Top + 1);
            var chromeleonColorElementRectangle = new Rectangle(elementLocation, elementSize);

            if ((chromeleonColorElementRectangle.Width + 4) < clientRectangle.Width)
            {
                graphics.FillRectangle(chromeleonColorBrush, chromeleonColorElementRectangle);
                graphics.DrawRectangle(borderPen, chromeleonColorElementRectangle);
            }
        }

        protected override bool OnValidate()
        {
            // Empty text and unparseable text both throw. For unparseable text the message
            // includes the text, and the parse exception is kept as the inner exception.
            if (string.IsNullOrEmpty(ControlText))
                throw new Exception(Resources.ERR_ColorCellModel_EmptyColor);

            try
            {
                LocalizedChromeleonColorConverter.ColorFromString(ControlText);
                return true;
            }
            catch (Exception exception)
            {
                throw new Exception(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Resources.ERR_ColorCellModel_InvalidColor,
                        ControlText),
                    exception);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // avoid deleting text because the combo box doesn't have editing
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
            // Delete and Backspace still reach the base handler, already marked as handled.
            base.OnKeyDown(e);
        }
    }
}
