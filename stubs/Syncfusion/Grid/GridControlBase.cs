// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// A plain grid control over a <see cref="GridModel"/>: draws each cell with the renderer of
	/// its cell type, keeps a current cell, scrolls rows, and passes mouse and keys to the cells.
	/// Column 0 is the row header; rows below the frozen rows scroll.
	/// </summary>
	public class GridControlBase : Control
	{
		readonly Dictionary<GridCellModelBase, GridCellRendererBase> m_Renderers = new Dictionary<GridCellModelBase, GridCellRendererBase>();
		readonly VScrollBar m_VScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
		int m_TopRow;
		GridCellButton m_PressedButton;
		int m_PressedRow, m_PressedCol;
		int m_ResizeCol = -1;

		internal GridControlBase(GridModel model)
		{
			Model = model;
			CurrentCell = new GridCurrentCell(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			m_VScroll.ValueChanged += (sender, e) =>
			{
				m_TopRow = m_VScroll.Value;
				Invalidate();
			};
			Controls.Add(m_VScroll);
		}

		#region Public members
		/// <summary>The grid's model.</summary>
		public GridModel Model { get; }

		/// <summary>The current cell.</summary>
		public GridCurrentCell CurrentCell { get; }

		/// <summary>The range of all cells: rows 0 to RowCount, data columns 1 to ColCount.</summary>
		public GridRangeInfo GridCellsRange => GridRangeInfo.Cells(0, 1, Model.RowCount, Model.ColCount);

		/// <summary>The first row below the frozen (header) rows.</summary>
		public int GetMinimumTopRowIndex()
		{
			return FrozenRows;
		}

		/// <summary>Redraws the cells of a range.</summary>
		public void InvalidateRange(GridRangeInfo range)
		{
			if (range == null)
				return;
			var rect = Rectangle.Union(GetCellRectangle(range.Top, range.IsRows ? 0 : range.Left), GetCellRectangle(range.Bottom, range.IsRows ? Model.ColCount : range.Right));
			Invalidate(rect);
		}

		/// <summary>Reports that the current cell is showing its drop-down.</summary>
		public void RaiseCurrentCellShowingDropDown(GridCurrentCellShowingDropDownEventArgs e)
		{
			OnCurrentCellShowingDropDown(e);
		}

		/// <summary>Reports a click on a push button of a cell.</summary>
		public void RaisePushButtonClick(int rowIndex, int colIndex)
		{
			OnPushButtonClick(rowIndex, colIndex);
		}

		/// <summary>The text of a cell is about to be drawn.</summary>
		public event EventHandler<GridDrawCellDisplayTextEventArgs> DrawCellDisplayText;
		#endregion

		#region Hooks for the table control
		internal virtual int FrozenRows => 0;
		internal virtual void OnCurrentCellShowingDropDown(GridCurrentCellShowingDropDownEventArgs e) { }
		internal virtual void OnPushButtonClick(int rowIndex, int colIndex) { }
		internal virtual void OnCurrentCellChanged() { }
		internal virtual void OnCurrentCellConfirmChangesFailed() { }
		internal virtual void OnCurrentCellStartEditing(CancelEventArgs e) { }
		internal virtual void OnCurrentCellKeyDown(KeyEventArgs e) { }
		internal virtual void OnCurrentCellMoved(int oldRowIndex, int newRowIndex) { }
		internal virtual void OnCellClick(int rowIndex, int colIndex, MouseEventArgs e) { }
		internal virtual void OnCellDoubleClick(int rowIndex, int colIndex, MouseEventArgs e) { }
		internal virtual bool IsSelected(int rowIndex) { return false; }
		internal virtual GridStyleInfo GetViewStyle(int rowIndex, int colIndex) { return Model[rowIndex, colIndex]; }
		#endregion

		#region Internal
		internal void RaiseDrawCellDisplayText(GridDrawCellDisplayTextEventArgs e)
		{
			DrawCellDisplayText?.Invoke(this, e);
		}

		internal GridCellRendererBase GetCellRenderer(GridStyleInfo style)
		{
			var model = Model.CellModels.Find(style.CellType);
			GridCellRendererBase renderer;
			if (!m_Renderers.TryGetValue(model, out renderer))
				m_Renderers[model] = renderer = model.CreateRenderer(this);
			return renderer;
		}

		int ColLeft(int colIndex)
		{
			int x = 0;
			for (int c = 0; c < colIndex; c++)
				x += Model.GetColWidth(c);
			return x;
		}

		int RowTop(int rowIndex)
		{
			int y = 0;
			int frozen = Math.Min(FrozenRows, Model.RowCount + 1);
			if (rowIndex < frozen)
			{
				for (int r = 0; r < rowIndex; r++)
					y += Model.RowHeights[r];
				return y;
			}
			for (int r = 0; r < frozen; r++)
				y += Model.RowHeights[r];
			if (rowIndex < frozen + m_TopRow)
				return -1;
			for (int r = frozen + m_TopRow; r < rowIndex; r++)
				y += Model.RowHeights[r];
			return y;
		}

		/// <summary>Bounds of a cell; empty when scrolled out of view.</summary>
		internal Rectangle GetCellRectangle(int rowIndex, int colIndex)
		{
			if (rowIndex < 0 || rowIndex > Model.RowCount || colIndex < 0 || colIndex > Model.ColCount)
				return Rectangle.Empty;
			int top = RowTop(rowIndex);
			if (top < 0)
				return Rectangle.Empty;
			return new Rectangle(ColLeft(colIndex), top, Model.GetColWidth(colIndex), Model.RowHeights[rowIndex]);
		}

		/// <summary>The rows in view with their top and height: the frozen rows, then the scrolled rows.</summary>
		IEnumerable<KeyValuePair<int, Rectangle>> VisibleRows()
		{
			int y = 0;
			int frozen = Math.Min(FrozenRows, Model.RowCount + 1);
			for (int r = frozen == 0 ? m_TopRow : 0; r <= Model.RowCount && y < ClientSize.Height; r = r + 1 == frozen ? frozen + m_TopRow : r + 1)
			{
				int height = Model.RowHeights[r];
				yield return new KeyValuePair<int, Rectangle>(r, new Rectangle(0, y, 0, height));
				y += height;
			}
		}

		internal bool HitTest(Point point, out int rowIndex, out int colIndex)
		{
			rowIndex = colIndex = -1;
			foreach (var row in VisibleRows())
			{
				if (point.Y >= row.Value.Top && point.Y < row.Value.Bottom)
				{
					rowIndex = row.Key;
					break;
				}
			}
			int x = 0;
			for (int c = 0; c <= Model.ColCount; c++)
			{
				int width = Model.GetColWidth(c);
				if (point.X >= x && point.X < x + width)
				{
					colIndex = c;
					break;
				}
				x += width;
			}
			return rowIndex >= 0 && colIndex >= 0;
		}

		/// <summary>Whether some rows do not fit the client area.</summary>
		internal bool HasPartialVisibleRows
		{
			get
			{
				int height = 0;
				for (int r = 0; r <= Model.RowCount; r++)
					height += Model.RowHeights[r];
				return height > ClientSize.Height;
			}
		}

		/// <summary>Updates the scroll bar after rows changed.</summary>
		internal void RefreshLayout()
		{
			int scrollRows = Math.Max(0, Model.RowCount + 1 - FrozenRows);
			bool needed = HasPartialVisibleRows && scrollRows > 1;
			m_VScroll.Visible = needed;
			m_VScroll.Maximum = Math.Max(0, scrollRows - 1);
			m_VScroll.LargeChange = 1;
			m_TopRow = needed ? Math.Min(m_TopRow, m_VScroll.Maximum) : 0;
			if (m_VScroll.Value != m_TopRow)
				m_VScroll.Value = m_TopRow;
			Invalidate();
		}

		void ScrollInView(int rowIndex)
		{
			if (rowIndex < FrozenRows)
				return;
			int scrollIndex = rowIndex - FrozenRows;
			if (scrollIndex < m_TopRow)
				m_TopRow = scrollIndex;
			else
			{
				while (m_TopRow < scrollIndex)
				{
					var rect = GetCellRectangle(rowIndex, 0);
					if (rect.Height > 0 && rect.Bottom <= ClientSize.Height)
						break;
					m_TopRow++;
				}
			}
			if (m_VScroll.Visible && m_TopRow <= m_VScroll.Maximum)
				m_VScroll.Value = m_TopRow;
			Invalidate();
		}
		#endregion

		#region Painting
		/// <summary>Draws the visible cells, the grid lines, the selection and the current cell.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var g = e.Graphics;
			foreach (var row in VisibleRows())
			{
				int r = row.Key;
				int x = 0;
				for (int c = 0; c <= Model.ColCount; c++)
				{
					var cell = new Rectangle(x, row.Value.Top, Model.GetColWidth(c), row.Value.Height);
					x += cell.Width;
					if (cell.Width <= 0 || !cell.IntersectsWith(e.ClipRectangle))
						continue;
					var style = GetViewStyle(r, c);
					GetCellRenderer(style).Draw(g, cell, r, c, style);
					if (IsSelected(r) && c > 0)
					{
						using (var brush = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
							g.FillRectangle(brush, cell);
					}
					g.DrawRectangle(SystemPens.ControlLight, cell.Left, cell.Top, cell.Width - 1, cell.Height - 1);
				}
			}
			var current = GetCellRectangle(CurrentCell.RowIndex, CurrentCell.ColIndex);
			if (current.Width > 0 && current.Height > 0)
				g.DrawRectangle(SystemPens.Highlight, current.Left, current.Top, current.Width - 2, current.Height - 2);
		}

		/// <summary>Updates the scroll bar to the new size.</summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RefreshLayout();
		}
		#endregion

		#region Mouse and keys
		/// <summary>Makes the clicked cell current, presses its buttons, and starts column resizing on a header border.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			int row, col;
			if (!HitTest(e.Location, out row, out col))
				return;
			if (row < FrozenRows && col > 0)
			{
				var rect = GetCellRectangle(row, col);
				if (e.X >= rect.Right - 3)
				{
					m_ResizeCol = col;
					return;
				}
			}
			OnCellClick(row, col, e);
			if (row < FrozenRows || col == 0)
				return;
			var style = GetViewStyle(row, col);
			if (!style.AllowEnter)
				return;
			CurrentCell.MoveTo(row, col);
			if (CurrentCell.RowIndex != row || CurrentCell.ColIndex != col)
				return;
			var renderer = GetCellRenderer(style);
			foreach (var pair in renderer.LayoutButtons(GetCellRectangle(row, col), row, col, style))
			{
				if (pair.Value.Contains(e.Location))
				{
					if (pair.Key.FireClickOnMouseUp)
					{
						m_PressedButton = pair.Key;
						m_PressedRow = row;
						m_PressedCol = col;
					}
					else
						pair.Key.PerformClick(row, col);
					return;
				}
			}
			if (Model.Options.ActivateCurrentCellBehavior != GridCellActivateAction.None)
				CurrentCell.BeginEdit();
		}

		/// <summary>Resizes a column while its header border is dragged.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (m_ResizeCol > 0 && e.Button == MouseButtons.Left)
			{
				int width = e.X - GetCellRectangle(0, m_ResizeCol).Left;
				if (width > 0)
				{
					Model.SetColWidth(m_ResizeCol, width);
					RefreshLayout();
				}
			}
		}

		/// <summary>Fires a button clicked on mouse up; ends a column resize, asking before hiding a column.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_ResizeCol > 0)
			{
				int col = m_ResizeCol;
				m_ResizeCol = -1;
				if (e.X - GetCellRectangle(0, col).Left <= 0)
				{
					var args = new GridRowColHidingEventArgs(col, new[] { true });
					Model.RaiseColsHiding(args);
					if (!args.Cancel)
						Model.SetColWidth(col, 0);
					RefreshLayout();
				}
				return;
			}
			var button = m_PressedButton;
			m_PressedButton = null;
			if (button != null && button.DrawBounds.Contains(e.Location))
				button.PerformClick(m_PressedRow, m_PressedCol);
		}

		/// <summary>Reports a double click on a cell.</summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int row, col;
			if (HitTest(e.Location, out row, out col))
				OnCellDoubleClick(row, col, e);
		}

		/// <summary>Lets the current cell use the wheel, else scrolls.</summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (CurrentCell.Renderer != null && CurrentCell.Renderer.ProcessMouseWheel(e))
				return;
			if (m_VScroll.Visible)
				m_VScroll.Value = Math.Max(0, Math.Min(m_VScroll.Maximum, m_VScroll.Value - Math.Sign(e.Delta)));
		}

		/// <summary>Arrow and editing keys are handled by the grid.</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Return:
				case Keys.Escape:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Reports the key, lets the current cell handle it, then moves or copies.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
				return;
			OnCurrentCellKeyDown(e);
			if (e.Handled)
				return;
			CurrentCell.Renderer?.KeyDown(e);
			if (e.Handled)
				return;
			int row = CurrentCell.RowIndex, col = CurrentCell.ColIndex;
			if (row < 0)
			{
				if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right)
					CurrentCell.MoveTo(GetMinimumTopRowIndex(), GridCellsRange.Left);
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Up:
					if (row > GetMinimumTopRowIndex())
						CurrentCell.MoveTo(row - 1, col);
					break;
				case Keys.Down:
					CurrentCell.MoveTo(row + 1, col);
					break;
				case Keys.Left:
					CurrentCell.MoveTo(row, col - 1);
					break;
				case Keys.Right:
					CurrentCell.MoveTo(row, col + 1);
					break;
				case Keys.Return:
					CurrentCell.ConfirmChanges(true);
					break;
				case Keys.C:
				case Keys.X:
				case Keys.V:
					if (e.Control)
						DoClipboard(e.KeyCode);
					break;
				default:
					return;
			}
			ScrollInView(CurrentCell.RowIndex);
			e.Handled = true;
		}

		/// <summary>A key pressed in the current cell's edit part.</summary>
		internal void EditPartKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		void DoClipboard(Keys key)
		{
			var ask = new GridCutPasteEventArgs();
			if (key == Keys.C)
				Model.RaiseClipboardCanCopy(ask);
			else if (key == Keys.X)
				Model.RaiseClipboardCanCut(ask);
			else
				Model.RaiseClipboardCanPaste(ask);
			if (!ask.Result || key != Keys.C)
				return;
			var copy = new GridCutPasteEventArgs();
			Model.RaiseClipboardCopy(copy);
			if (!copy.Handled && CurrentCell.Renderer != null)
				System.Windows.Forms.Clipboard.SetDataObject(new DataObject(CurrentCell.Renderer.ControlText), true);
		}
		#endregion
	}
}
