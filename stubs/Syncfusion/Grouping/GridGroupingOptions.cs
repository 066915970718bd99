// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>Options of a group level. Column headers are shown or not; the rest are kept as flags.</summary>
	public class GridGroupOptions
	{
		readonly Action m_Changed;
		bool m_ShowColumnHeaders = true;

		internal GridGroupOptions(Action changed)
		{
			m_Changed = changed;
		}

		/// <summary>Whether values are cached.</summary>
		public bool CacheValues { get; set; } = true;
		/// <summary>Whether the add-new row follows the records.</summary>
		public bool ShowAddNewRecordAfterDetails { get; set; }
		/// <summary>Whether the add-new row precedes the records.</summary>
		public bool ShowAddNewRecordBeforeDetails { get; set; }
		/// <summary>Whether a caption row is shown.</summary>
		public bool ShowCaption { get; set; }
		/// <summary>Whether empty groups are shown.</summary>
		public bool ShowEmptyGroups { get; set; }
		/// <summary>Whether the filter bar is shown.</summary>
		public bool ShowFilterBar { get; set; }
		/// <summary>Whether group footers are shown.</summary>
		public bool ShowGroupFooter { get; set; }
		/// <summary>Whether stacked headers are shown.</summary>
		public bool ShowStackedHeaders { get; set; }
		/// <summary>Whether summaries are shown.</summary>
		public bool ShowSummaries { get; set; }

		/// <summary>Whether the column header row is shown.</summary>
		public bool ShowColumnHeaders
		{
			get { return m_ShowColumnHeaders; }
			set
			{
				m_ShowColumnHeaders = value;
				m_Changed?.Invoke();
			}
		}
	}

	/// <summary>How list box selection treats the current cell.</summary>
	public enum GridListBoxSelectionCurrentCellOptions
	{
		None,
	}

	/// <summary>Options of the table.</summary>
	public class GridTableOptions
	{
		readonly Action m_Changed;
		bool m_ShowRowHeader = true;

		internal GridTableOptions(Action changed)
		{
			m_Changed = changed;
		}

		/// <summary>Whether columns can be dragged (kept as a flag).</summary>
		public bool AllowDragColumns { get; set; } = true;
		/// <summary>What can be selected; rows are selected through the row header.</summary>
		public GridSelectionFlags AllowSelection { get; set; } = GridSelectionFlags.Row | GridSelectionFlags.AlphaBlend;
		/// <summary>Whether columns can be sorted (kept as a flag).</summary>
		public bool AllowSortColumns { get; set; } = true;
		/// <summary>Whether values are cached (kept as a flag).</summary>
		public bool CacheValues { get; set; } = true;
		/// <summary>Default height of the column header row.</summary>
		public int ColumnHeaderRowHeight { get; set; } = 22;
		/// <summary>Default width of a column.</summary>
		public int DefaultColumnWidth { get; set; } = 100;
		/// <summary>How record selection treats the current cell (kept as a flag).</summary>
		public GridListBoxSelectionCurrentCellOptions ListBoxSelectionCurrentCellOptions { get; set; }
		/// <summary>How clicks select records.</summary>
		public SelectionMode ListBoxSelectionMode { get; set; } = SelectionMode.None;
		/// <summary>Default height of a record row.</summary>
		public int RecordRowHeight { get; set; } = 21;
		/// <summary>Whether a preview row is shown (kept as a flag).</summary>
		public bool ShowRecordPreviewRow { get; set; }

		/// <summary>Whether the row header column is shown.</summary>
		public bool ShowRowHeader
		{
			get { return m_ShowRowHeader; }
			set
			{
				m_ShowRowHeader = value;
				m_Changed?.Invoke();
			}
		}
	}

	/// <summary>The area above the table where columns are dropped to group by them.</summary>
	public class GridGroupDropArea : Label
	{
		/// <summary>Text shown in the area.</summary>
		public string DragColumnHeaderText
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
