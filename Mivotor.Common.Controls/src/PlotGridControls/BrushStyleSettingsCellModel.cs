/*
 * Cell model for the gradient settings cell: a non-floating static cell with a 24 by 24 button
 * bar, drawn by BrushStyleSettingsCellRenderer.
 */
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;
using System.Drawing;

namespace Mivotor.Common.Controls.PlotGridControls
{
    public class BrushStyleSettingsCellModel : GridStaticCellModel
    {
        protected BrushStyleSettingsCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        public BrushStyleSettingsCellModel(GridModel grid)
            : base(grid)
        {
            this.AllowFloating = false;
            // Matches the 24 by 24 bounds the renderer gives its button.
            this.ButtonBarSize = new Size(24, 24);
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new BrushStyleSettingsCellRenderer(control, this);
        }

        protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
        {
            Size size = base.OnQueryPrefferedClientSize(g, rowIndex, colIndex, style, queryBounds);
            // Widens the preferred size by the button bar width so auto-sizing leaves room for the
            // button; a 60 pixel wide text becomes 84.
            size.Width += this.ButtonBarSize.Width;
            return size;
        }
    }
}
