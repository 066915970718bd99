/*
 * A grid cell button that always paints in its inactive look and, when clicked, makes its own cell
 * the grid's current cell before the base click handling runs.
 */
using System.Drawing;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
    public class BrushTypeSettingsCellButton : GridCellButton
    {
        public BrushTypeSettingsCellButton(GridCellRendererBase renderer) : base(renderer)
        {
        }

        public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            // hide image because it isn't very generic
            bActive = false;
            base.Draw(g, rowIndex, colIndex, bActive, style);
        }

        protected override void OnClicked(GridCellEventArgs e)
        {
            // Moving the current cell first means that anything the base click raises sees the
            // clicked cell as current.
            if (Grid.CurrentCell.RowIndex != e.RowIndex || Grid.CurrentCell.ColIndex != e.ColIndex)
                Grid.CurrentCell.MoveTo(e.RowIndex, e.ColIndex);

            base.OnClicked(e);
        }
    }
}
