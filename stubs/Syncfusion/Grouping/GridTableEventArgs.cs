// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>A table cell's style is asked for.</summary>
	public class GridTableCellStyleInfoEventArgs : EventArgs
	{
		internal GridTableCellStyleInfoEventArgs(GridTableCellStyleInfo style)
		{
			Style = style;
		}

		/// <summary>The style to adjust.</summary>
		public GridTableCellStyleInfo Style { get; }
		/// <summary>Where the cell is.</summary>
		public GridTableCellIdentity TableCellIdentity => Style.TableCellIdentity;
	}

	/// <summary>Handles a style query.</summary>
	public delegate void GridTableCellStyleInfoEventHandler(object sender, GridTableCellStyleInfoEventArgs e);

	/// <summary>Something happened in the table control.</summary>
	public class GridTableControlEventArgs : EventArgs
	{
		internal GridTableControlEventArgs(GridTableControl tableControl)
		{
			TableControl = tableControl;
		}

		/// <summary>The table control.</summary>
		public GridTableControl TableControl { get; }
	}

	/// <summary>Handles a table control event.</summary>
	public delegate void GridTableControlEventHandler(object sender, GridTableControlEventArgs e);

	/// <summary>Something that can be cancelled happens in the table control.</summary>
	public class GridTableControlCancelEventArgs : GridTableControlEventArgs
	{
		internal GridTableControlCancelEventArgs(GridTableControl tableControl, CancelEventArgs inner) : base(tableControl)
		{
			Inner = inner;
		}

		/// <summary>The inner arguments; set Cancel to refuse.</summary>
		public CancelEventArgs Inner { get; }
	}

	/// <summary>Handles a cancellable table control event.</summary>
	public delegate void GridTableControlCancelEventHandler(object sender, GridTableControlCancelEventArgs e);

	/// <summary>A key was pressed in the current cell.</summary>
	public class GridTableControlKeyEventArgs : GridTableControlEventArgs
	{
		internal GridTableControlKeyEventArgs(GridTableControl tableControl, KeyEventArgs inner) : base(tableControl)
		{
			Inner = inner;
		}

		/// <summary>The key; set Handled to stop the grid's own handling.</summary>
		public KeyEventArgs Inner { get; }
	}

	/// <summary>Handles a key event of the current cell.</summary>
	public delegate void GridTableControlKeyEventHandler(object sender, GridTableControlKeyEventArgs e);

	/// <summary>A cell was clicked.</summary>
	public class GridTableControlCellClickEventArgs : GridTableControlEventArgs
	{
		internal GridTableControlCellClickEventArgs(GridTableControl tableControl, GridCellEventArgs inner) : base(tableControl)
		{
			Inner = inner;
		}

		/// <summary>The cell.</summary>
		public GridCellEventArgs Inner { get; }
	}

	/// <summary>Handles a cell click.</summary>
	public delegate void GridTableControlCellClickEventHandler(object sender, GridTableControlCellClickEventArgs e);

	/// <summary>A push button of a cell was clicked.</summary>
	public class GridTableControlCellPushButtonClickEventArgs : GridTableControlEventArgs
	{
		internal GridTableControlCellPushButtonClickEventArgs(GridTableControl tableControl, GridCellPushButtonClickEventArgs inner) : base(tableControl)
		{
			Inner = inner;
		}

		/// <summary>The cell of the button.</summary>
		public GridCellPushButtonClickEventArgs Inner { get; }
	}

	/// <summary>Handles a push button click.</summary>
	public delegate void GridTableControlCellPushButtonClickEventHandler(object sender, GridTableControlCellPushButtonClickEventArgs e);

	/// <summary>The cell of a clicked push button.</summary>
	public class GridCellPushButtonClickEventArgs : EventArgs
	{
		internal GridCellPushButtonClickEventArgs(int rowIndex, int colIndex)
		{
			RowIndex = rowIndex;
			ColIndex = colIndex;
		}

		/// <summary>Row of the cell.</summary>
		public int RowIndex { get; }
		/// <summary>Column of the cell.</summary>
		public int ColIndex { get; }
	}
}
