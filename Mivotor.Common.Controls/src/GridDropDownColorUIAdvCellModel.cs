/*
 * Cell model for colour drop-down cells: floating is turned off, and each cell is drawn and edited
 * by a GridDropDownColorUIAdvCellRenderer.
 */
using Syncfusion.Windows.Forms.Grid;
using System.Runtime.Serialization;

namespace Mivotor.Common.Controls
{
    public class GridDropDownColorUIAdvCellModel : GridDropDownCellModel
    {
        protected GridDropDownColorUIAdvCellModel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public GridDropDownColorUIAdvCellModel(GridModel grid)
               : base(grid)
        {
            this.AllowFloating = false;
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridDropDownColorUIAdvCellRenderer(control, this);
        }
    }
}
