// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>A cell was acted on (a cell button was clicked).</summary>
	public class GridCellEventArgs : EventArgs
	{
		internal GridCellEventArgs(int rowIndex, int colIndex)
		{
			RowIndex = rowIndex;
			ColIndex = colIndex;
		}

		/// <summary>Row of the cell.</summary>
		public int RowIndex { get; }
		/// <summary>Column of the cell.</summary>
		public int ColIndex { get; }
	}

	/// <summary>The current cell is about to show its drop-down of the given size.</summary>
	public class GridCurrentCellShowingDropDownEventArgs : CancelEventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public GridCurrentCellShowingDropDownEventArgs(Size size)
		{
			Size = size;
		}

		internal Size Size { get; }
	}

	/// <summary>A clipboard operation is asked for or about to run.</summary>
	public class GridCutPasteEventArgs : EventArgs
	{
		/// <summary>Whether the handler dealt with it (the grid's own action is skipped).</summary>
		public bool Handled { get; set; }
		/// <summary>Whether the operation is allowed.</summary>
		public bool Result { get; set; } = true;
	}

	/// <summary>Handles a clipboard event.</summary>
	public delegate void GridCutPasteEventHandler(object sender, GridCutPasteEventArgs e);

	/// <summary>The text of a cell is about to be drawn.</summary>
	public class GridDrawCellDisplayTextEventArgs : EventArgs
	{
		internal GridDrawCellDisplayTextEventArgs(Graphics graphics, string displayText, Rectangle textRectangle, GridStyleInfo style, int rowIndex, int colIndex)
		{
			Graphics = graphics;
			DisplayText = displayText;
			TextRectangle = textRectangle;
			Style = style;
			RowIndex = rowIndex;
			ColIndex = colIndex;
		}

		/// <summary>Where to draw.</summary>
		public Graphics Graphics { get; }
		/// <summary>The text drawn.</summary>
		public string DisplayText { get; }
		/// <summary>The rectangle of the text.</summary>
		public Rectangle TextRectangle { get; }
		/// <summary>The style of the cell.</summary>
		public GridStyleInfo Style { get; }
		/// <summary>Row of the cell.</summary>
		public int RowIndex { get; }
		/// <summary>Column of the cell.</summary>
		public int ColIndex { get; }
	}

	/// <summary>A cell's style is being prepared for display.</summary>
	public class GridPrepareViewStyleInfoEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public GridPrepareViewStyleInfoEventArgs(GridStyleInfo style)
		{
			Style = style;
		}

		/// <summary>The style to adjust.</summary>
		public GridStyleInfo Style { get; }
	}

	/// <summary>Columns are about to be hidden.</summary>
	public class GridRowColHidingEventArgs : EventArgs
	{
		internal GridRowColHidingEventArgs(int from, bool[] values)
		{
			From = from;
			Values = values;
		}

		/// <summary>Set to keep the columns shown.</summary>
		public bool Cancel { get; set; }
		/// <summary>First column.</summary>
		public int From { get; }
		/// <summary>For each column from <see cref="From"/>, whether it is to be hidden.</summary>
		public bool[] Values { get; }
	}

	/// <summary>The selection is about to change.</summary>
	public class GridSelectionChangingEventArgs : EventArgs
	{
	}
}
