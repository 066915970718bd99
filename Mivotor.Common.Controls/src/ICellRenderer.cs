/*
 * Contract for reading and editing the cells of a sheet. It covers values, text, formulas, number
 * formats, alignment, fonts, colours, borders, backgrounds, protection, markers and selection, and
 * also range insert, delete, clear, move, copy and sort. Many editors come in pairs: a
 * parameterless property or method beside a version that takes a CellRange. Save methods return a
 * snapshot object, and matching Restore methods take it back. Sheet exposes the owning ISheet, and
 * events report structural changes, edit start and end, mouse buttons, recalculation and
 * number-format changes.
 */
using Mivotor.Common.Controls.SpreadsheetControl;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public interface ICellRenderer
	{
		ISheet Sheet { get; }

		/// <summary>
		/// fixupType defaults to Normal. As a C# optional parameter, that default is compiled into
		/// each caller, so changing it only affects callers that are recompiled.
		/// </summary>
		void InsertRange(ShiftType shiftType, CellRange range, FixupType fixupType = FixupType.Normal);
		void InsertAndFillRows(int firstRow, int rowCount, bool useInteriorHorizontalBorderForTopRow);
		void DeleteRange(ShiftType shiftType, CellRange range);
		void ClearRange(CellRange range, ClearOption clearOption);
		void MoveRange(CellRange startRange, CellRange endRange);
		void CopyRange(CellRange sourceRange, CellRange destinationRange);
		/// <summary>
		/// This overload also names the renderer that owns the source range, so ranges can be
		/// copied between renderers. The overload above has no such argument.
		/// </summary>
		void CopyRange(CellRange sourceRange, ICellRenderer sourceRenderer, CellRange destinationRange);

		void SetValue(int row, int column, object value);
		object GetValue(int row, int column);
		string GetText(int row, int column);
		string GetEntry(int row, int column);
		bool UseThousandsSeparator { get; set; }
		NumberFormatType NumberFormatType { get; set; }
		string NumberFormat { get; set; }
		void SetFormat(CellRange range, string format);
		string GetFormat(int row, int column);
		ValueType GetValueType(int row, int column);

		CellHorizontalAlign HorizontalCellAlign { get; set; }
		CellVerticalAlign VerticalCellAlign { get; set; }

		Font Font { get; set; }
		Color FontColor { get; set; }

		Color BackColor { get; set; }

		bool WordWrap { get; set; }

		/// <summary>
		/// Each Save/Restore pair returns a snapshot object and takes it back. The one-argument
		/// restore takes only the snapshot, and the two-argument restore also takes a range to
		/// restore into. The optimize flag is given only at save time.
		/// </summary>
		SavedCellFormats SaveCellFormat(CellRange range, bool optimize);
		void RestoreCellFormat(SavedCellFormats savedFormats);
		void RestoreCellFormat(SavedCellFormats savedFormats, CellRange range);

		SavedCellText SaveCellText(CellRange range, bool optimize);
		void RestoreCellText(SavedCellText savedText);
		void RestoreCellText(SavedCellText savedText, CellRange range);

		CellRangeContent SaveCellContents(CellRange range, ContentOption option, bool optimize);
		void RestoreCellContents(CellRangeContent content);
		void RestoreCellContents(CellRangeContent content, CellRange range);

		void SetFormula(int row, int column, string formula);
		string GetFormula(int row, int column);
		string GetFormulaLocalized(int row, int column);

		/// <summary>
		/// One overload has no range argument and the other takes the range explicitly;
		/// GetCellBorderFormat is split the same way.
		/// </summary>
		void SetCellBorderFormat(CellBorderFormat cellBorder, CellBorder border);

		CellBorders GetCellBorderFormat(CellBorder border);
		void SetCellBorderFormat(CellRange range, CellBorderFormat cellBorder, CellBorder border);

		CellBorders GetCellBorderFormat(CellRange range, CellBorder border);

		CellAlignment GetCellAlign(int row, int column);
		void SetCellAlign(CellRange range, CellAlignment align);

		SavedCellAlignments SaveCellAlignment(CellRange range, bool optimize);
		void RestoreCellAlignment(SavedCellAlignments savedAlignments);
		void RestoreCellAlignment(SavedCellAlignments savedAlignments, CellRange range);

		void SetCellProtection(bool protect);
		bool GetCellProtection();
		bool IsActiveCellProtected { get; }

		CellRangeAttributes SaveCellAttributes(CellRange range, bool optimize);
		void RestoreCellAttributes(CellRangeAttributes savedAttributes);
		void RestoreCellAttributes(CellRangeAttributes savedAttributes, CellRange range);
		void SetSelectionStyleCellAttributes(CellRange range);
		/// <summary>
		/// Returns a CellRangeAttributes, the type RestoreChartingRangeSelectionAttributes takes,
		/// so the caller keeps the result to pass back later.
		/// </summary>
		CellRangeAttributes StoreAndSetChartingRangeSelectionAttributes(ColoredCellRange range);
		void RestoreChartingRangeSelectionAttributes(CellRangeAttributes att);

		void IncreaseDecimals();
		void DecreaseDecimals();

		void IncreaseIndent();
		void DecreaseIndent();

		void SetMarkers(CellRange range, MarkerType markerType, Color color);

		CellRange Selection { get; set; }

		string Entry { get; set; }

		bool IsValidEntry(string entry);

		/// <summary>
		/// These pairs convert row and column indices between sheet numbering and renderer
		/// numbering, one method for each direction.
		/// </summary>
		int SheetRowToRendererRow(int rowAtSheet);
		int RendererRowToSheetRow(int rowAtRenderer);

		int SheetColumnToRendererColumn(int columnAtSheet);
		int RendererColumnToSheetColumn(int columnAtRenderer);

		void Sort(SortOrder order);

		CellBackground Background { get; set; }

		void SetCellBackground(CellRange range, CellBackground background);
		CellBackground GetCellBackground(CellRange range);

		void SetFont(CellRange range, Font font);
		Font GetFont(CellRange range);

		void SetFontColor(CellRange range, Color color);
		Color GetFontColor(CellRange range);
		void ShowActiveCell();
		void ShowRange(CellRange range);

		int GetLastColumnForRow(int row);
		int MinimumRow { get; }
		int MaximumRow { get; }
		int MinimumColumn { get; }
		int MaximumColumn { get; }

		event EventHandler<SheetChangedEventArgs> RowsColumnsChanged;
		event EventHandler<EditEventArgs> EndEdit;
		event EventHandler<EditEventArgs> StartEdit;
		/// <summary>
		/// The mouse events use the generic EventHandler with Windows Forms MouseEventArgs, so
		/// handlers have the signature (object, MouseEventArgs).
		/// </summary>
		event EventHandler<MouseEventArgs> MouseUp;
		event EventHandler<MouseEventArgs> MouseDown;
		/// <summary>
		/// Event raised after the sheet has been recalculated.
		/// </summary>
		event EventHandler EndRecalc;
		event EventHandler<CellRangeEventArgs> NumberFormatChanged;
	}
}
