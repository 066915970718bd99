/*
 * Grid cell model for dash-type combo boxes: it turns floating off for its cells and gives each
 * grid control a DashTypeComboBoxCellRenderer to show and edit the value.
 */
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls
{
	public class DashTypeComboBoxCellModel : GridComboBoxCellModel
    {
		protected DashTypeComboBoxCellModel( SerializationInfo info, StreamingContext context ) : 
			base ( info, context )
		{}

		public DashTypeComboBoxCellModel(GridModel grid) : base(grid)
		{
			this.AllowFloating = false;
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new DashTypeComboBoxCellRenderer(control, this);
        }
	}
}
