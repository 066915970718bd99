// Stand-in for the Syncfusion grid, written from this library's calls only.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>Helpers of the grid.</summary>
	public static class GridUtil
	{
		/// <summary>Converts a vertical alignment to a string alignment.</summary>
		public static StringAlignment ConvertToStringAlignment(GridVerticalAlignment alignment)
		{
			return alignment == GridVerticalAlignment.Top ? StringAlignment.Near
				: alignment == GridVerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
		}

		/// <summary>Converts a horizontal alignment to a string alignment.</summary>
		public static StringAlignment ConvertToStringAlignment(GridHorizontalAlignment alignment)
		{
			return alignment == GridHorizontalAlignment.Left ? StringAlignment.Near
				: alignment == GridHorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Center;
		}
	}
}
