// Stand-in for the Syncfusion grid, written from this library's calls only.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>One border line of a cell.</summary>
	public class GridBorder
	{
		/// <summary>Creates a border.</summary>
		public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight)
		{
			Style = style;
			Color = color;
			Weight = weight;
		}

		internal GridBorderStyle Style { get; }
		internal Color Color { get; }
		internal GridBorderWeight Weight { get; }
	}

	/// <summary>The borders of a cell style.</summary>
	public class GridBordersInfo
	{
		/// <summary>The top border.</summary>
		public GridBorder Top { get; set; }
	}
}
