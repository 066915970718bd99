// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// The current cell of a grid: where it is, the renderer that edits it, and the editing,
	/// drop-down and saving of its value.
	/// </summary>
	public class GridCurrentCell
	{
		readonly GridControlBase m_Grid;
		GridCellRendererBase m_Renderer;
		bool m_IsEditing;

		internal GridCurrentCell(GridControlBase grid)
		{
			m_Grid = grid;
		}

		#region Public members
		/// <summary>Row of the current cell, -1 if none.</summary>
		public int RowIndex { get; private set; } = -1;
		/// <summary>Column of the current cell, -1 if none.</summary>
		public int ColIndex { get; private set; } = -1;
		/// <summary>The renderer editing the current cell.</summary>
		public GridCellRendererBase Renderer => m_Renderer;
		/// <summary>The current cell as a range.</summary>
		public GridRangeInfo RangeInfo => GridRangeInfo.Cell(RowIndex, ColIndex);
		/// <summary>Message of the last failed save.</summary>
		public string ErrorMessage { get; private set; }
		/// <summary>Exception of the last failed save.</summary>
		public Exception Exception { get; private set; }
		/// <summary>Whether an error icon is shown (kept as a flag).</summary>
		public bool ShowErrorIcon { get; set; }
		/// <summary>Whether a failed save shows a message box.</summary>
		public bool ShowErrorMessageBox { get; set; } = true;
		/// <summary>Whether the current cell's drop-down is open.</summary>
		public bool IsDroppedDown => (m_Renderer as GridDropDownCellRenderer)?.IsDroppedDown ?? false;

		/// <summary>Gets the current cell; false if there is none.</summary>
		public bool GetCurrentCell(out int rowIndex, out int colIndex)
		{
			rowIndex = RowIndex;
			colIndex = ColIndex;
			return RowIndex >= 0 && ColIndex >= 0;
		}

		/// <summary>Makes a cell current without starting to edit it.</summary>
		public void SetCurrentCellNoActivate(int rowIndex, int colIndex)
		{
			Move(rowIndex, colIndex);
		}

		/// <summary>Makes a cell current.</summary>
		public void MoveTo(int rowIndex, int colIndex)
		{
			Move(rowIndex, colIndex);
		}

		/// <summary>Makes a cell current.</summary>
		public void MoveTo(int rowIndex, int colIndex, GridSetCurrentCellOptions options)
		{
			Move(rowIndex, colIndex);
		}

		/// <summary>Moves one cell to the left, to the end of the row above at the row's start.</summary>
		public bool MoveLeft()
		{
			var range = m_Grid.GridCellsRange;
			if (ColIndex > range.Left)
				return Move(RowIndex, ColIndex - 1);
			return RowIndex > m_Grid.GetMinimumTopRowIndex() && Move(RowIndex - 1, range.Right);
		}

		/// <summary>Moves one cell to the right, to the start of the next row at the row's end.</summary>
		public bool MoveRight()
		{
			var range = m_Grid.GridCellsRange;
			if (ColIndex < range.Right)
				return Move(RowIndex, ColIndex + 1);
			return RowIndex < range.Bottom && Move(RowIndex + 1, range.Left);
		}

		/// <summary>Redraws the current cell.</summary>
		public void Refresh()
		{
			Invalidate();
		}

		/// <summary>Redraws the current cell.</summary>
		public void Invalidate()
		{
			if (RowIndex >= 0)
				m_Grid.InvalidateRange(RangeInfo);
		}

		/// <summary>Closes the drop-down of the current cell.</summary>
		public void CloseDropDown(PopupCloseType reason)
		{
			var renderer = m_Renderer as GridDropDownCellRenderer;
			if (renderer != null && renderer.IsDroppedDown)
				renderer.ChildClosing(renderer.DropDownContainer, reason);
		}

		/// <summary>Validates and saves the edited value; false if that failed.</summary>
		public bool ConfirmChanges(bool closeDropDown)
		{
			var renderer = m_Renderer;
			if (renderer == null)
				return false;
			if (closeDropDown)
				(renderer as GridDropDownCellRenderer)?.HideDropDown(PopupCloseType.Done);
			if (!renderer.IsModified)
				return true;
			try
			{
				if (!renderer.Validate() || !renderer.SaveChanges())
					return Fail(null);
			}
			catch (Exception exception)
			{
				return Fail(exception);
			}
			ErrorMessage = null;
			Exception = null;
			renderer.AcceptSavedValue(m_Grid.GetViewStyle(RowIndex, ColIndex));
			m_IsEditing = false;
			(renderer as GridDropDownCellRenderer)?.ShowEditPart(false);
			Invalidate();
			return true;
		}

		/// <summary>The value is about to change: starts editing; false if refused.</summary>
		public bool NotifyChanging()
		{
			return m_IsEditing || BeginEdit();
		}

		/// <summary>The value changed: marks it edited and raises CurrentCellChanged.</summary>
		public void NotifyChanged()
		{
			if (m_Renderer == null)
				return;
			m_Renderer.IsModified = true;
			Invalidate();
			m_Grid.OnCurrentCellChanged();
		}
		#endregion

		#region Internal
		bool Fail(Exception exception)
		{
			Exception = exception;
			ErrorMessage = exception?.Message ?? string.Empty;
			m_Grid.OnCurrentCellConfirmChangesFailed();
			if (ShowErrorMessageBox && !string.IsNullOrEmpty(ErrorMessage))
				MessageBox.Show(m_Grid, ErrorMessage);
			return false;
		}

		bool Move(int rowIndex, int colIndex)
		{
			if (rowIndex == RowIndex && colIndex == ColIndex)
				return true;
			var range = m_Grid.GridCellsRange;
			if (rowIndex < 0 || colIndex < range.Left || rowIndex > range.Bottom || colIndex > range.Right)
				return false;
			int oldRow = RowIndex;
			Deactivate(true);
			RowIndex = rowIndex;
			ColIndex = colIndex;
			var style = m_Grid.GetViewStyle(rowIndex, colIndex);
			m_Renderer = m_Grid.GetCellRenderer(style);
			m_Renderer.Initialize(rowIndex, colIndex, style);
			m_Grid.OnCurrentCellMoved(oldRow, rowIndex);
			Invalidate();
			return true;
		}

		/// <summary>Leaves the current cell, saving its edits if asked; the cell becomes none.</summary>
		internal void Deactivate(bool save)
		{
			if (m_Renderer == null)
				return;
			if (save && m_Renderer.IsModified)
				ConfirmChanges(true);
			m_Renderer.Deactivate();
			m_Renderer = null;
			m_IsEditing = false;
			Invalidate();
			RowIndex = -1;
			ColIndex = -1;
		}

		internal bool BeginEdit()
		{
			if (m_IsEditing)
				return true;
			if (m_Renderer == null)
				return false;
			var e = new CancelEventArgs();
			m_Grid.OnCurrentCellStartEditing(e);
			if (e.Cancel || !m_Renderer.StartEditing())
				return false;
			m_IsEditing = true;
			(m_Renderer as GridDropDownCellRenderer)?.ShowEditPart(true);
			return true;
		}

		internal void ShowDropDown()
		{
			var renderer = m_Renderer as GridDropDownCellRenderer;
			if (renderer != null && !renderer.IsDroppedDown && BeginEdit())
				renderer.ShowDropDown();
		}
		#endregion
	}
}
