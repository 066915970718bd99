using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Mivotor.Common.Controls.PlotGridControls
{
    /// <summary>
    /// Colour drop-down cell model whose only change is the renderer it creates.
    /// </summary>
    internal class SolidBrushStyleSettingsCellModel : GridDropDownColorUIAdvCellModel
    {
        /// <summary>
        /// Serialization constructor that passes the saved state to the base model.
        /// </summary>
        protected SolidBrushStyleSettingsCellModel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public SolidBrushStyleSettingsCellModel(GridModel grid) : base(grid)
        {
        }

        /// <summary>
        /// Creates and returns the cell renderer for topmost <see cref="GridModel"/> and grid with which it associates with.
        /// </summary>
        /// <param name="control">It represents the control.</param>
        /// <returns>A value of type <see cref="GridCellRendererBase"/> returns renderer object.</returns>
        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            // One renderer is created for each grid control that uses this model.
            return new SolidBrushStyleSettingsCellRenderer(control, this);
        }
    }
}
