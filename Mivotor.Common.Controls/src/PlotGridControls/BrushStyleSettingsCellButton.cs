/*
 * Push button for the gradient settings cell that is always drawn in its inactive state. When
 * clicked, it first moves the grid's current cell to the clicked cell, so the click is handled for
 * that cell.
 */
using Syncfusion.Windows.Forms.Grid;
using System.Drawing;

namespace Mivotor.Common.Controls.PlotGridControls
{
    public class BrushStyleSettingsCellButton : GridCellButton
    {
        public BrushStyleSettingsCellButton(GridCellRendererBase renderer)
            : base(renderer)
        {
        }

        public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
        {
            bActive = false;
            base.Draw(g, rowIndex, colIndex, bActive, style);
        }

        protected override void OnClicked(GridCellEventArgs e)
        {
            if (this.Grid.CurrentCell.RowIndex != e.RowIndex ||
                this.Grid.CurrentCell.ColIndex != e.ColIndex)
            {
                this.Grid.CurrentCell.MoveTo(e.RowIndex, e.ColIndex);
            }
            base.OnClicked(e);
        }
    }
}
