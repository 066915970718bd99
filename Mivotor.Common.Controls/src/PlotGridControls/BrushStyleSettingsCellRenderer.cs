/*
 * Draws the brush settings cell and its "..." button. OnDraw first paints the cell back color over
 * the base drawing. It then shows a linear gradient as a framed swatch and any other settings
 * object as its text. When the cell holds no settings, it fills the cell with a light gray
 * instead. The button is shown only when the cell value is a settings object. A press is re-raised
 * as the grid's push-button click so that the host grid can open its editor.
 */
using Syncfusion.Windows.Forms.Grid;
using System.Drawing;
using Mivotor.Common.Plotting.Geometry;
using Mivotor.Common.Plotting.Views.Gdi;

namespace Mivotor.Common.Controls.PlotGridControls
{
    public class BrushStyleSettingsCellRenderer : GridStaticCellRenderer
    {
        private readonly Color ReadOnlyColor = Color.FromArgb(245, 245, 245);
        private BrushStyleSettingsCellButton m_Button;

        public BrushStyleSettingsCellRenderer(GridControlBase grid, BrushStyleSettingsCellModel cellModel)
            : base(grid, cellModel)
        {
            // With editing disabled, the cell value changes only through the button.
            this.SupportsFocusControl = true;
            this.SupportsEditing = false;
            this.AlwaysRaiseCellClick = true;

            m_Button = new BrushStyleSettingsCellButton(this);
            m_Button.Bounds = new Rectangle(0, 0, 24, 24);
            this.AddButton(m_Button);
            m_Button.Text = "...";
            m_Button.FireClickOnMouseUp = true;
        }

        public new GridDropDownContainer DropDownContainer
        {
            get { return (GridDropDownContainer)base.DropDownContainer; }
        }

        protected override void OnButtonClicked(int rowIndex, int colIndex, int button)
        {
            // Re-raising the press as a push-button click lets grid-level handlers react to it for
            // this row and column.
            base.Grid.RaisePushButtonClick(rowIndex, colIndex);
            base.OnButtonClicked(rowIndex, colIndex, button);
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);
            IBrushStyleSettings settings = base.Grid.Model[rowIndex, colIndex].CellValue as IBrushStyleSettings;
            if (settings != null)
            {
                // Painting the back color over the whole client area covers whatever the base draw
                // left there.
                using (SolidBrush solid = new SolidBrush(style.BackColor))
                {
                    g.FillRectangle(solid, clientRectangle);
                }

                LinearGradientBrushStyleSettings gradientSettings = settings as LinearGradientBrushStyleSettings;
                if (gradientSettings != null)
                {
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = GdiObjectFactory.CreateBrush(gradientSettings.ConvertToBrushStyle()) as System.Drawing.Drawing2D.LinearGradientBrush)
                    {
                        // Swatch inset: 1 pixel from the left and top, 4 pixels narrower and 2
                        // shorter, so a 100 by 20 client area at (0,0) gives a 96 by 18 swatch at
                        // (1,1) inside a black frame.
                        Rectangle2D rect = new Rectangle2D(clientRectangle.Left + 1, clientRectangle.Top + 1, clientRectangle.Width - 2 - 2, clientRectangle.Height - 2);
                        using (new BrushTransformScope(brush, rect))
                        {
                            g.FillRectangle(brush, rect.ToRectangleF());
                        }

                        g.DrawRectangle(Pens.Black, new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height));
                    }
                }
                else
                {
                    Syncfusion.Windows.Forms.Grid.GridStaticCellRenderer.DrawText(g, settings.ToString(), style.GdipFont, clientRectangle, style, style.TextColor);
                }
            }
            else
            {
                // Without a settings object, the cell is filled with the fixed light gray
                // ReadOnlyColor.
                using (SolidBrush brush = new SolidBrush(ReadOnlyColor))
                {
                    g.FillRectangle(brush, clientRectangle);
                }
            }
        }

        protected override bool OnQueryShowButtons(int rowIndex, int colIndex, GridStyleInfo style)
        {
            IBrushStyleSettings settings = base.Grid.Model[rowIndex, colIndex].CellValue as IBrushStyleSettings;
            // No settings means no button, matching the gray fill OnDraw paints in that case.
            if (settings == null)
            {
                return false;
            }
            return base.OnQueryShowButtons(rowIndex, colIndex, style);
        }
    }
}
