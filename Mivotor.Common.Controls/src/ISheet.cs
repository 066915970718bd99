/*
 * Contract for one sheet of a workbook. It links the sheet to its IWorkbook and to the objects
 * that handle its page setup, view options, cells and graphical objects. A sheet has a changeable
 * Name, a get-only Id and a SheetIndex, plus scroll position, protection and header visibility. It
 * covers clipboard and clear actions, row heights and column widths, hiding rows and columns,
 * export, external-reference checks and renaming. Events report cleared, moved and filled ranges,
 * structural and row changes, cell clicks and tab double-clicks.
 */
using System;
using System.Collections.Generic;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls
{
	public interface ISheet
	{
		IWorkbook Workbook { get; }

		IPageSetup PageSetup { get; }

		ISheetViewOptions ViewOptions { get; }

		ICellRenderer CellRenderer { get; }

		IGraphicalObjectRenderer GraphicalObjectRenderer { get; }

		string Name { get; set; }
		string Id { get; }
		int SheetIndex { get; }

		bool RowHeaderVisible { get; set; }
		bool ColumnHeaderVisible { get; set; }

		int TopRow { get; set; }
		int LeftColumn { get; set; }

		int LastRow { get; }
		int LastColumn { get; }

		bool Protected { get; set; }
		bool ShowFormulas { get; set; }

		event EventHandler<RangeClearedEventArgs> RangeCleared;
		event EventHandler<RangeMovedEventArgs> RangeMoved;
		event EventHandler<RangeFilledEventArgs> RangeFilled;
		event EventHandler<SheetChangedEventArgs> RowsColumnsChanged;
		event EventHandler<RowHeightChangedEventArgs> RowHeightChanged;
		event EventHandler<RowsVisibilityChangedEventArgs> RowsVisibilityChanged;
		event EventHandler<RowColumnEventArgs> Click;
		event EventHandler<RowColumnEventArgs> DoubleClick;
		event EventHandler<RowColumnEventArgs> RightClick;
		event EventHandler<RowColumnEventArgs> RightDoubleClick;
		event EventHandler SheetTabDblClick;

		void Paste(PasteOption pasteOption);
		void Copy();
		void Cut();
		void Clear(ClearOption clearOption);
		/// <summary>
		/// Unlike Clear, this takes an explicit range and a flag about raising RangeCleared.
		/// </summary>
		void ClearRange(CellRange range, ClearOption clearOption, bool fireRangeClearedEvent);

		void SetRowHeight(CellRange range, double rowHeight);

		void AutoFitRowHeight(CellRange range);

		void SetColumnWidth(CellRange range, double columnWidth, bool setAsDefault);

		void AutoFitColumnWidth(CellRange range);

		double GetRowHeight(int row);

		double GetColumnWidth(int column);

		double GetDefaultColumnWidth(int column);

		/// <summary>
		/// The returned renderer is IDisposable through ICellRangeRenderer, so the caller disposes
		/// it when finished with it.
		/// </summary>
		ICellRangeRenderer CreateRangeRenderer(CellRange cellRange);

		/// <summary>
		/// Returns a bool and gives a message through the out parameter, which the caller reads
		/// when the result is false.
		/// </summary>
		bool TryRenaming(string newName, out string strErrorMessage);

		void Export(string path, SheetFileFormat fileFormat);

		bool HasExternalReferences();
		bool HasExternalReferencesExcludingRange(CellRange excludingRange);
		bool IsExternalReference(string formula);
		void ReplaceExternalReferences();
		IEnumerable<ISheet> GetReferencedSheets();

		void ResolveExcelFormulas();

		bool HideRows(int firstHiddenRow, int countOfRows);
		bool UnhideRows(int firstHiddenRow, int countOfRows);

		bool HideColumns(int firstHiddenColumn, int countOfColumns);
		bool UnhideColumns(int firstHiddenColumn, int countOfColumns);

		bool IsHiddenRow(int row);
		bool IsHiddenColumn(int column);

		void GetLastRowIncludingGraphicalObjects(out int lastRow, out int lastColumn);
	}
}
