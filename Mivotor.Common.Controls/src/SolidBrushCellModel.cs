/*
 * Grid cell model that keeps the base drop-down color cell's behavior and only swaps in
 * SolidBrushCellRenderer as its renderer.
 */
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using System.Runtime.Serialization;

namespace Mivotor.Common.Controls
{
    internal class SolidBrushCellModel : GridDropDownColorUIAdvCellModel
    {
        /// <summary>
        /// Used during deserialization; all saved state is restored by the base model.
        /// </summary>
        protected SolidBrushCellModel(SerializationInfo info, StreamingContext context) : base(info, context)

        {

        }

        public SolidBrushCellModel(GridModel grid) : base(grid)

        {

        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)

        {

            // Each call builds a new renderer tied to the given control and back to this model.
            return new SolidBrushCellRenderer(control, this);

        }
    }
}
