// Stand-in for the Syncfusion grid, written from this library's calls only.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>One border line of a cell (the stand-in draws no cell borders, so nothing of it is read).</summary>
	public class GridBorder
	{
		/// <summary>Creates a border.</summary>
		public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight)
		{
		}
	}

	/// <summary>The borders of a cell style.</summary>
	public class GridBordersInfo
	{
		/// <summary>The top border.</summary>
		public GridBorder Top { get; set; }
	}
}
