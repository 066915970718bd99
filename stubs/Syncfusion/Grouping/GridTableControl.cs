// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>
	/// The control that shows a grouping grid's table; raises the grid's table control events
	/// and keeps the row and record selections.
	/// </summary>
	public class GridTableControl : GridControlBase
	{
		readonly GridGroupingControl m_Owner;
		readonly List<GridRangeInfo> m_Selections = new List<GridRangeInfo>();
		int m_AnchorRow = -1;

		internal GridTableControl(GridGroupingControl owner) : base(owner.TableModel)
		{
			m_Owner = owner;
			Selections = new GridTableSelections(this);
			ViewLayout = new GridTableViewLayout(this);
		}

		/// <summary>The table shown.</summary>
		public GridTable Table => m_Owner.Table;

		/// <summary>The selected ranges.</summary>
		public GridTableSelections Selections { get; }

		/// <summary>Layout information.</summary>
		public GridTableViewLayout ViewLayout { get; }

		/// <summary>The value of the current cell changed.</summary>
		public event EventHandler CurrentCellChanged;

		/// <summary>The style of a cell as shown.</summary>
		public GridStyleInfo GetViewStyleInfo(int rowIndex, int colIndex)
		{
			return GetViewStyle(rowIndex, colIndex);
		}

		/// <summary>The style of a cell as shown, as a table view style.</summary>
		public GridTableViewStyleInfo GetTableViewStyleInfo(int rowIndex, int colIndex)
		{
			var style = new GridTableViewStyleInfo();
			var cell = GetViewStyle(rowIndex, colIndex);
			style.MergeFrom(cell);
			style.CellIdentity = cell.CellIdentity;
			style.CellValueType = cell.CellValueType;
			style.ValueSink = cell.ValueSink;
			return style;
		}

		internal List<GridRangeInfo> SelectedRanges => m_Selections;

		internal override int FrozenRows => m_Owner.TopLevelGroupOptions.ShowColumnHeaders ? 1 : 0;

		internal override void OnCurrentCellChanged()
		{
			CurrentCellChanged?.Invoke(this, EventArgs.Empty);
			m_Owner.RaiseTableControlCurrentCellChanged(new GridTableControlEventArgs(this));
		}

		internal override void OnCurrentCellConfirmChangesFailed()
		{
			m_Owner.RaiseTableControlCurrentCellConfirmChangesFailed(new GridTableControlEventArgs(this));
		}

		internal override void OnCurrentCellStartEditing(CancelEventArgs e)
		{
			m_Owner.RaiseTableControlCurrentCellStartEditing(new GridTableControlCancelEventArgs(this, e));
		}

		internal override void OnCurrentCellKeyDown(KeyEventArgs e)
		{
			m_Owner.RaiseTableControlCurrentCellKeyDown(new GridTableControlKeyEventArgs(this, e));
		}

		internal override void OnPushButtonClick(int rowIndex, int colIndex)
		{
			m_Owner.RaiseTableControlPushButtonClick(new GridTableControlCellPushButtonClickEventArgs(this, new GridCellPushButtonClickEventArgs(rowIndex, colIndex)));
		}

		internal override void OnCellDoubleClick(int rowIndex, int colIndex, MouseEventArgs e)
		{
			m_Owner.RaiseTableControlCellDoubleClick(new GridTableControlCellClickEventArgs(this, new GridCellEventArgs(rowIndex, colIndex)));
		}

		internal override void OnCurrentCellMoved(int oldRowIndex, int newRowIndex)
		{
			var oldRecord = RecordAt(oldRowIndex);
			var newRecord = RecordAt(newRowIndex);
			if (oldRecord == newRecord)
				return;
			if (oldRecord != null)
				m_Owner.TableModel.RaiseCurrentRecordContextChange(CurrentRecordAction.LeaveRecord, oldRecord);
			if (newRecord != null)
				m_Owner.TableModel.RaiseCurrentRecordContextChange(CurrentRecordAction.MovedToRecord, newRecord);
		}

		internal override bool IsSelected(int rowIndex)
		{
			var record = RecordAt(rowIndex);
			return m_Selections.Any(r => r.IsRows && rowIndex >= r.Top && rowIndex <= r.Bottom)
				|| (record != null && Table.IsSelected(record));
		}

		/// <summary>A row header click selects rows; a cell click selects records as the selection mode says.</summary>
		internal override void OnCellClick(int rowIndex, int colIndex, MouseEventArgs e)
		{
			var record = RecordAt(rowIndex);
			if (record == null)
				return;
			bool shift = (ModifierKeys & Keys.Shift) != 0, control = (ModifierKeys & Keys.Control) != 0;
			Model.RaiseSelectionChanging();
			if (colIndex == 0 && (m_Owner.TableOptions.AllowSelection & GridSelectionFlags.Row) != 0)
			{
				if (!shift || m_AnchorRow < 0)
					m_AnchorRow = rowIndex;
				if (!control)
					m_Selections.Clear();
				m_Selections.Add(GridRangeInfo.Rows(m_AnchorRow, rowIndex));
				Invalidate();
				return;
			}
			m_Selections.Clear();
			var mode = m_Owner.TableOptions.ListBoxSelectionMode;
			if (mode == SelectionMode.None)
			{
				Invalidate();
				return;
			}
			if (mode == SelectionMode.MultiSimple || (mode == SelectionMode.MultiExtended && control))
				record.SetSelected(!Table.IsSelected(record));
			else if (mode == SelectionMode.MultiExtended && shift && m_AnchorRow >= 0)
			{
				Table.ClearSelectedRecords();
				for (int r = Math.Min(m_AnchorRow, rowIndex); r <= Math.Max(m_AnchorRow, rowIndex); r++)
					RecordAt(r)?.SetSelected(true);
			}
			else
			{
				Table.ClearSelectedRecords();
				record.SetSelected(true);
			}
			if (!shift)
				m_AnchorRow = rowIndex;
			Invalidate();
		}

		Record RecordAt(int rowIndex)
		{
			return rowIndex >= 0 && rowIndex < Table.DisplayElements.Count ? Table.DisplayElements[rowIndex].GetRecord() : null;
		}
	}

	/// <summary>The selected ranges of a table control.</summary>
	public class GridTableSelections
	{
		readonly GridTableControl m_Control;

		internal GridTableSelections(GridTableControl control)
		{
			m_Control = control;
		}

		/// <summary>The selected ranges; with none, the current cell if asked for.</summary>
		public void GetSelectedRanges(out GridRangeInfoList ranges, bool considerCurrentCell)
		{
			ranges = new GridRangeInfoList();
			ranges.Items.AddRange(m_Control.SelectedRanges);
			int row, col;
			if (ranges.Items.Count == 0 && considerCurrentCell && m_Control.CurrentCell.GetCurrentCell(out row, out col))
				ranges.Items.Add(GridRangeInfo.Cell(row, col));
		}
	}

	/// <summary>Layout information of a table control.</summary>
	public class GridTableViewLayout
	{
		readonly GridTableControl m_Control;

		internal GridTableViewLayout(GridTableControl control)
		{
			m_Control = control;
		}

		/// <summary>Whether some rows do not fit the visible area.</summary>
		public bool HasPartialVisibleRows => m_Control.HasPartialVisibleRows;
	}
}
