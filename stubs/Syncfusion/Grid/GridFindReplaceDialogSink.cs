// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>What to find and how.</summary>
	public class GridFindReplaceEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public GridFindReplaceEventArgs(string text, string replaceText, GridFindTextOptions options, object target)
		{
			Text = text;
			Options = options;
		}

		internal string Text { get; }
		internal GridFindTextOptions Options { get; }
	}

	/// <summary>
	/// Finds text in a grid's cells: searches from the cell after the current one (before it
	/// with SearchUp) through the whole table, wrapping round to the current cell last, and makes
	/// the first cell whose text contains the search text (ignoring case) current.
	/// </summary>
	public class GridFindReplaceDialogSink : IDisposable
	{
		GridControlBase m_Grid;

		/// <summary>Creates the sink for a grid.</summary>
		public GridFindReplaceDialogSink(GridControlBase grid)
		{
			m_Grid = grid;
		}

		/// <summary>Finds the next match; returns its range, or null if there is none.</summary>
		public object Find(GridFindReplaceEventArgs e)
		{
			if (m_Grid == null || string.IsNullOrEmpty(e.Text))
				return null;
			var range = m_Grid.GridCellsRange;
			int top = m_Grid.GetMinimumTopRowIndex();
			var cells = new List<KeyValuePair<int, int>>();
			for (int r = top; r <= range.Bottom; r++)
				for (int c = range.Left; c <= range.Right; c++)
					cells.Add(new KeyValuePair<int, int>(r, c));
			if (cells.Count == 0)
				return null;
			bool up = (e.Options & GridFindTextOptions.SearchUp) != 0;
			int start = cells.FindIndex(p => p.Key == m_Grid.CurrentCell.RowIndex && p.Value == m_Grid.CurrentCell.ColIndex);
			if (start < 0)
				start = up ? cells.Count : -1;
			for (int i = 1; i <= cells.Count; i++)
			{
				int index = ((up ? start - i : start + i) % cells.Count + cells.Count) % cells.Count;
				var cell = cells[index];
				var style = m_Grid.GetViewStyle(cell.Key, cell.Value);
				var text = m_Grid.GetCellRenderer(style).Model.GetFormattedText(style, style.CellValue, 0);
				if (text != null && text.IndexOf(e.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					m_Grid.CurrentCell.MoveTo(cell.Key, cell.Value);
					return GridRangeInfo.Cell(cell.Key, cell.Value);
				}
			}
			return null;
		}

		/// <summary>Releases the grid.</summary>
		public void Dispose()
		{
			m_Grid = null;
		}
	}
}
