/*
 * Cell model for brush-settings cells. It turns off floating, reserves a 24 by 24 button bar and
 * hands out a BrushTypeSettingsCellRenderer as its renderer.
 */
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;
using System.Runtime.Serialization;

namespace Mivotor.Common.Controls
{
    public class BrushTypeSettingsCellModel : GridStaticCellModel
    {
        protected BrushTypeSettingsCellModel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public BrushTypeSettingsCellModel(GridModel grid)
            : base(grid)
        {
            this.AllowFloating = false;
            this.ButtonBarSize = new Size(24, 24);
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new BrushTypeSettingsCellRenderer(control, this);
        }

        protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
        {
            var size = base.OnQueryPrefferedClientSize(g, rowIndex, colIndex, style, queryBounds);
            // The preferred width grows by the button bar's width so the button does not cover the
            // content; a base width of 80 becomes 104.
            size.Width = size.Width + this.ButtonBarSize.Width;
            return size;
        }
    }
}
