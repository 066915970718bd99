using System;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls.PlotGridControls.BrushDescription
{
	/// <summary>
	/// A model used by Syncfusion to display HatchTypeComboBoxCellRenderers within a GridControl
	/// </summary>
	[Serializable]
	public class HatchTypeComboBoxCellModel : GridComboBoxCellModel
	{
		/// <summary>
		/// A constructor needed due to serialization technicalities and should NOT be called directly.
		/// </summary>
		/// <param name="info">Serialization data.</param>
		/// <param name="context">Streaming context.</param>
		protected HatchTypeComboBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Instantiates a new HatchTypeComboBoxCellModel
		/// </summary>
		/// <param name="grid">Grid model.</param>
		public HatchTypeComboBoxCellModel(GridModel grid) : base(grid) { AllowFloating = false; }

		/// <summary>
		/// Instantiates and returns a new HatchTypeComboBoxRenderer.
		/// </summary>
		/// <param name="control">A GridControlBase.</param>
		/// <returns>A new HatchTypeComboBoxRenderer.</returns>
		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			// Each grid control gets its own renderer, while the model is shared per grid.
			return new HatchTypeComboBoxCellRenderer(control, this);
		}
	}
}
