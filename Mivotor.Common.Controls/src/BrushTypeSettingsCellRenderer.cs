/*
 * Paints and drives a grid cell whose value is a brush-settings object. A cell with such a value
 * shows a "..." button, and clicking it raises the grid's push-button click; editing has to be
 * hooked there, because the renderer itself does not edit. Gradient settings are drawn as a
 * preview filled with their brush stretched over the cell, and other settings as their ToString
 * text. A cell whose value is not a brush-settings object is painted flat light grey and gets no
 * button.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mivotor.Common.Plotting.Geometry;
using Matrix = Mivotor.Common.Plotting.Geometry.Matrix2D;
using Rectangle = System.Drawing.Rectangle;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
    public class BrushTypeSettingsCellRenderer : GridStaticCellRenderer
    {
        private readonly BrushTypeSettingsCellButton m_Button;
        private readonly Color ReadOnlyColor = Color.FromArgb(245, 245, 245);

        public BrushTypeSettingsCellRenderer(GridControlBase grid, BrushTypeSettingsCellModel cellModel)
            : base(grid, cellModel)
        {
            SupportsFocusControl = true;
            SupportsEditing = false;
            AlwaysRaiseCellClick = true;

            // These bounds match the 24 by 24 button bar set by the cell model.
            m_Button = new BrushTypeSettingsCellButton(this) {Bounds = new Rectangle(0, 0, 24, 24)};
            AddButton(m_Button);
            m_Button.Text = "...";
            m_Button.FireClickOnMouseUp = true;
        }

        /// <summary>
        /// Hides the base property behind a cast to the grid drop-down container type; a container
        /// of any other type makes the cast throw.
        /// </summary>
        public new GridDropDownContainer DropDownContainer => (GridDropDownContainer)base.DropDownContainer;

        protected override void OnButtonClicked(int rowIndex, int colIndex, int button)
        {
            Grid.RaisePushButtonClick(rowIndex, colIndex);
            base.OnButtonClicked(rowIndex, colIndex, button);
        }

        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);

            var brushTypeSettings = Grid.Model[rowIndex, colIndex].CellValue as IBrushTypeSettings;
            if (brushTypeSettings != null)
            {
                // The base drawing is covered with the style's back colour, so only the preview or
                // text drawn below it shows.
                using (var solid = new SolidBrush(style.BackColor))
                {
                    g.FillRectangle(solid, clientRectangle);
                }

                var gradient = brushTypeSettings as GradientBrushTypeSettings;
                if (gradient != null)
                {
                    using (var linGrad = gradient.CreateBrush() as LinearGradientBrush)
                    {
                        // The preview leaves a one-pixel margin at the left and top: a 100 by 20
                        // cell at (0,0) gets a 96 by 18 preview at (1,1).
                        var brushRectangle = new Rectangle(
                            clientRectangle.Left + 1,
                            clientRectangle.Top + 1,
                            clientRectangle.Width - 4,
                            clientRectangle.Height - 2);

                        var transform = linGrad.Transform.Clone();
                        // CreateBrush lays its gradient out between unit-square corners, so
                        // appending the unit-square-to-rectangle mapping after the brush's own
                        // transform stretches the gradient across the preview. A non-finite
                        // mapping is skipped, and the brush then keeps its own transform.
                        var unitToBrushTransform = Matrix.CreateMapping(
                            Rectangle2D.UnitSquare,
                            new Rectangle2D(brushRectangle.Left, brushRectangle.Top,
                                brushRectangle.Width, brushRectangle.Height));
                        if(unitToBrushTransform.IsFinite)
                            transform.Multiply(unitToBrushTransform.ToMatrix(), MatrixOrder.Append);
                        linGrad.Transform = transform;
                        g.FillRectangle(linGrad, brushRectangle);
                        g.DrawRectangle(Pens.Black, brushRectangle);
                    }
                }
                else
                {
                    DrawText(g, brushTypeSettings.ToString(), style.GdipFont, clientRectangle, style,
                        style.TextColor, false);
                }
            }
            else // brush type settings is null --> readonly
            {
                using (var solid = new SolidBrush(ReadOnlyColor))
                {
                    g.FillRectangle(solid, clientRectangle);
                }
            }
        }

        protected override bool OnQueryShowButtons(int rowIndex, int colIndex, GridStyleInfo style)
        {
            var brushTypeSettings = Grid.Model[rowIndex, colIndex].CellValue as IBrushTypeSettings;
            // Without brush settings the cell is treated as read-only, so no button is offered.
            if (brushTypeSettings == null)
                return false;
            return base.OnQueryShowButtons(rowIndex, colIndex, style);
        }
    }
}
