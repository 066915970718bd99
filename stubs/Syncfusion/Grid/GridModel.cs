// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// The data side of a grid: its cell models by cell type name, its rows and columns, and the
	/// style of each cell.
	/// </summary>
	public abstract class GridModel
	{
		internal GridModel()
		{
			CellModels = new GridCellModelCollection();
			var staticModel = new GridStaticCellModel(this);
			CellModels.Add("TextBox", staticModel);
			CellModels.Add("Static", staticModel);
			CellModels.Add("Header", staticModel);
		}

		/// <summary>The cell models by cell type name.</summary>
		public GridCellModelCollection CellModels { get; }

		/// <summary>Column settings.</summary>
		public GridModelColsInfo Cols { get; } = new GridModelColsInfo();

		/// <summary>Behaviour options.</summary>
		public GridModelOptions Options { get; } = new GridModelOptions();

		/// <summary>Row heights.</summary>
		public GridModelRowHeights RowHeights => m_RowHeights ?? (m_RowHeights = new GridModelRowHeights(this));
		GridModelRowHeights m_RowHeights;

		/// <summary>Index of the last row.</summary>
		public abstract int RowCount { get; }

		/// <summary>Index of the last column.</summary>
		internal abstract int ColCount { get; }

		/// <summary>The style of a cell; setting its CellValue writes the value back.</summary>
		public GridStyleInfo this[int rowIndex, int colIndex] => QueryCellStyle(rowIndex, colIndex);

		internal virtual GridStyleInfo QueryCellStyle(int rowIndex, int colIndex)
		{
			return new GridStyleInfo { CellIdentity = new GridStyleInfoIdentity(rowIndex, colIndex) };
		}

		internal abstract int DefaultRowHeight(int rowIndex);

		internal abstract int GetColWidth(int colIndex);

		internal abstract void SetColWidth(int colIndex, int width);

		/// <summary>Asks whether copying is allowed.</summary>
		public event GridCutPasteEventHandler ClipboardCanCopy;
		/// <summary>Asks whether cutting is allowed.</summary>
		public event GridCutPasteEventHandler ClipboardCanCut;
		/// <summary>Asks whether pasting is allowed.</summary>
		public event GridCutPasteEventHandler ClipboardCanPaste;
		/// <summary>A copy is about to run.</summary>
		public event GridCutPasteEventHandler ClipboardCopy;
		/// <summary>Columns are about to be hidden.</summary>
		public event EventHandler<GridRowColHidingEventArgs> ColsHiding;
		/// <summary>The selection is about to change.</summary>
		public event EventHandler<GridSelectionChangingEventArgs> SelectionChanging;

		internal void RaiseClipboardCanCopy(GridCutPasteEventArgs e) { ClipboardCanCopy?.Invoke(this, e); }
		internal void RaiseClipboardCanCut(GridCutPasteEventArgs e) { ClipboardCanCut?.Invoke(this, e); }
		internal void RaiseClipboardCanPaste(GridCutPasteEventArgs e) { ClipboardCanPaste?.Invoke(this, e); }
		internal void RaiseClipboardCopy(GridCutPasteEventArgs e) { ClipboardCopy?.Invoke(this, e); }
		internal void RaiseColsHiding(GridRowColHidingEventArgs e) { ColsHiding?.Invoke(this, e); }
		internal void RaiseSelectionChanging() { SelectionChanging?.Invoke(this, new GridSelectionChangingEventArgs()); }
	}

	/// <summary>The cell models of a grid by cell type name.</summary>
	public class GridCellModelCollection
	{
		readonly Dictionary<string, GridCellModelBase> m_Models = new Dictionary<string, GridCellModelBase>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Registers (or replaces) the model of a cell type.</summary>
		public void Add(string name, GridCellModelBase model)
		{
			m_Models[name] = model;
		}

		internal GridCellModelBase Find(string name)
		{
			GridCellModelBase model;
			return name != null && m_Models.TryGetValue(name, out model) ? model : m_Models["TextBox"];
		}
	}

	/// <summary>Column settings of a grid model.</summary>
	public class GridModelColsInfo
	{
		/// <summary>Number of frozen columns.</summary>
		public int FrozenCount { get; private set; }

		/// <summary>Freezes the columns from <paramref name="from"/> to <paramref name="to"/>.</summary>
		public bool FreezeRange(int from, int to)
		{
			FrozenCount = Math.Max(0, to - from + 1);
			return true;
		}
	}

	/// <summary>Behaviour options of a grid model.</summary>
	public class GridModelOptions
	{
		/// <summary>What a click does to the current cell.</summary>
		public GridCellActivateAction ActivateCurrentCellBehavior { get; set; } = GridCellActivateAction.ClickOnCell;
	}

	/// <summary>Row heights of a grid model; rows not set have the model's default height.</summary>
	public class GridModelRowHeights
	{
		readonly GridModel m_Model;
		readonly Dictionary<int, int> m_Heights = new Dictionary<int, int>();

		internal GridModelRowHeights(GridModel model)
		{
			m_Model = model;
		}

		/// <summary>Height of a row.</summary>
		public int this[int rowIndex]
		{
			get
			{
				int height;
				return m_Heights.TryGetValue(rowIndex, out height) ? height : m_Model.DefaultRowHeight(rowIndex);
			}
			set { m_Heights[rowIndex] = value; }
		}
	}
}
