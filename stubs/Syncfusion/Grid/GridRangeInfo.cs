// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>A range of cells or of whole rows.</summary>
	public class GridRangeInfo : ICloneable
	{
		internal GridRangeInfo(int top, int left, int bottom, int right, bool rows)
		{
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
			IsRows = rows;
		}

		/// <summary>A range of one cell.</summary>
		public static GridRangeInfo Cell(int rowIndex, int colIndex)
		{
			return new GridRangeInfo(rowIndex, colIndex, rowIndex, colIndex, false);
		}

		internal static GridRangeInfo Cells(int top, int left, int bottom, int right)
		{
			return new GridRangeInfo(top, left, bottom, right, false);
		}

		internal static GridRangeInfo Rows(int top, int bottom)
		{
			return new GridRangeInfo(Math.Min(top, bottom), 0, Math.Max(top, bottom), 0, true);
		}

		/// <summary>First row.</summary>
		public int Top { get; }
		/// <summary>Last row.</summary>
		public int Bottom { get; }
		/// <summary>First column.</summary>
		public int Left { get; }
		/// <summary>Last column.</summary>
		public int Right { get; }
		/// <summary>Number of rows.</summary>
		public int Height => Bottom - Top + 1;
		/// <summary>Whether the range is whole rows.</summary>
		public bool IsRows { get; }
		/// <summary>Whether the range is a block of cells.</summary>
		public bool IsCells => !IsRows;

		/// <summary>Copies the range.</summary>
		public object Clone()
		{
			return new GridRangeInfo(Top, Left, Bottom, Right, IsRows);
		}
	}

	/// <summary>A list of ranges; the last one added is the active one.</summary>
	public class GridRangeInfoList
	{
		internal readonly List<GridRangeInfo> Items = new List<GridRangeInfo>();

		/// <summary>The range selected last, or null.</summary>
		public GridRangeInfo ActiveRange => Items.Count == 0 ? null : Items[Items.Count - 1];
	}
}
