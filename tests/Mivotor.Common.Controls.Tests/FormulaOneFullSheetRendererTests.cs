/*
 * Tests for the spreadsheet wrapper through SpreadsheetHost. The host exposes the sheet, the cell
 * renderer, the workbook, and helpers that type into cells or drag between mouse points. The
 * renderer's value calls take row then column, zero-based, so (1, 2) is C2. CellRange(column, row)
 * takes column first. Addresses come back in absolute A1 form, such as $A$4. Events are checked
 * for both firing and veto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Cell contents, clipboard, rows and columns, and the edit, fill and move events with veto.
	/// </summary>
	public class FormulaOneFullSheetRendererTests
	{
		[Fact]
		public void EntersValuesCopiesClearsInsertsAndHidesRows()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ISheet sheet = host.Sheet;
				ICellRenderer r = host.Cells;
				r.SetValue(0, 0, 12.0);
				r.SetValue(0, 1, "Peak");
				// A2 doubles A1: 12 * 2 = 24.
				r.SetFormula(1, 0, "A1*2");
				Assert.Equal(12.0, r.GetValue(0, 0));
				Assert.Equal("Peak", r.GetText(0, 1));
				Assert.Equal("A1*2", r.GetFormula(1, 0));
				Assert.Equal(24.0, r.GetValue(1, 0));
				Assert.Equal(ValueType.Number, r.GetValueType(0, 0));
				Assert.Equal(ValueType.Text, r.GetValueType(0, 1));
				Assert.Equal(ValueType.Empty, r.GetValueType(5, 5));

				// CellRange takes column then row, so this selects A2, the formula cell.
				r.Selection = new CellRange(0, 1);
				sheet.Copy();
				r.Selection = new CellRange(0, 3);
				// Pasting values into A4 gives 24 with no formula.
				sheet.Paste(PasteOption.Values);
				Assert.Equal(24.0, r.GetValue(3, 0));
				Assert.Empty(r.GetFormula(3, 0));

				List<RangeClearedEventArgs> cleared = new List<RangeClearedEventArgs>();
				sheet.RangeCleared += (sender, e) => cleared.Add(e);
				// Clearing the A4 selection raises one RangeCleared for $A$4.
				sheet.Clear(ClearOption.All);
				Assert.Equal(ValueType.Empty, r.GetValueType(3, 0));
				Assert.Single(cleared);
				Assert.Equal("$A$4", cleared[0].ClearedRange.Adress);

				List<SheetChangedEventArgs> changed = new List<SheetChangedEventArgs>();
				r.RowsColumnsChanged += (sender, e) => changed.Add(e);
				// Inserting a whole row at A1 moves 12 to A2 and the formula to A3.
				r.InsertRange(ShiftType.ShiftEntireRow, new CellRange(0, 0, 0, 0));
				Assert.Single(changed);
				Assert.Equal(SheetChangedType.RowAdded, changed[0].ChangedType);
				Assert.Equal(12.0, r.GetValue(1, 0));
				Assert.NotEmpty(r.GetFormula(2, 0));

				List<RowsVisibilityChangedEventArgs> hidden = new List<RowsVisibilityChangedEventArgs>();
				sheet.RowsVisibilityChanged += (sender, e) => hidden.Add(e);
				// Rows 3 and 4 are hidden and row 5 is not. Repeating the call returns false, and
				// the two calls raise two events between them.
				Assert.True(sheet.HideRows(3, 2));
				Assert.True(sheet.IsHiddenRow(4));
				Assert.False(sheet.IsHiddenRow(5));
				Assert.False(sheet.HideRows(3, 2));
				Assert.Equal(2, hidden.Count);
				// A count of 0 returns false and raises no event.
				Assert.False(sheet.HideRows(7, 0));
				Assert.False(sheet.UnhideRows(3, 0));
				Assert.Equal(2, hidden.Count);

				sheet.SetColumnWidth(new CellRange(0, 0), 80, false);
				// The width reads back as 80 to zero decimal places.
				Assert.Equal(80, sheet.GetColumnWidth(0), 0);
			}
		}

		[Fact]
		public void FormulasFollowTheirCellsAndResolveToTheirValues()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ICellRenderer r = host.Cells;
				r.SetValue(0, 0, 12.5);
				r.SetValue(1, 0, 4.25);
				r.SetValue(2, 0, "x");
				// SUM skips the text in A3: 12.5 + 4.25 = 16.75.
				r.SetFormula(3, 0, "SUM(A1:A3)");
				// -12.5 + 8 * (4.25 - 1) = 13.5, then "!" is appended.
				r.SetFormula(0, 1, "-$A$1+2^3*(A2-1)&\"!\"");
				// AVERAGE 8.375 is less than MAX 12.5, so the result is FALSE.
				r.SetFormula(1, 1, "AVERAGE(A1,A2)>=MAX(A1:A2)");
				// COUNT skips the text, giving 2, and 2 - 2 = 0 divides by zero.
				r.SetFormula(2, 1, "A1/(COUNT(A1:A3)-2)");
				r.SetFormula(3, 1, "ROUND(A1)");
				Assert.Equal(16.75, r.GetValue(3, 0));
				Assert.Equal("13.5!", r.GetText(0, 1));
				Assert.Equal("FALSE", r.GetText(1, 1));
				Assert.Equal("#DIV/0!", r.GetText(2, 1));
				Assert.Equal("#NAME?", r.GetText(3, 1));

				// With A3 = 1, SUM becomes 17.75, COUNT becomes 3, and C3 becomes 12.5 / 1.
				r.SetValue(2, 0, 1.0);
				Assert.Equal(17.75, r.GetValue(3, 0));
				Assert.Equal(12.5, r.GetValue(2, 1));
				r.Selection = new CellRange(0, 3);
				// One more decimal on A4 shows three places.
				r.IncreaseDecimals();
				Assert.Equal("17.750", r.GetText(3, 0));

				int recalcs = 0;
				r.EndRecalc += (sender, e) => recalcs++;
				// One recalculation raises EndRecalc twice.
				host.Workbook.RecalculateExcelFormulas();
				Assert.Equal(2, recalcs);
				// Resolving replaces each formula with its value.
				host.Sheet.ResolveExcelFormulas();
				Assert.Empty(r.GetFormula(3, 0));
				Assert.Equal(17.75, r.GetValue(3, 0));
			}
		}

		[Fact]
		public void EditHandlersVetoTypedTextAndReadOnlyRefusesIt()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ICellRenderer r = host.Cells;
				EditEventArgs ended = null;
				r.EndEdit += (sender, e) =>
				{
					ended = e;
					if (e.EditString == "bad") e.Cancel = EditCancelOption.CancelEditMode;
				};
				// The edit is accepted and reported for $C$2, which is row 1, column 2.
				Assert.True(host.TypeIn(1, 2, "good"));
				Assert.Equal("good", r.GetText(1, 2));
				Assert.Equal("$C$2", ended.ActiveCell.Adress);

				// The edit still takes place, but the handler's cancel keeps the old text.
				Assert.True(host.TypeIn(1, 2, "bad"));
				Assert.Equal("good", r.GetText(1, 2));

				// In a read-only workbook, typing is refused before EndEdit is raised.
				host.Workbook.ReadOnly = true;
				ended = null;
				Assert.False(host.TypeIn(0, 0, "x"));
				Assert.Null(ended);
				Assert.Equal(ValueType.Empty, r.GetValueType(0, 0));
			}
		}

		[Fact]
		public void MoveVetoRestoresTheSourceAndFillReportsItsRanges()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ISheet sheet = host.Sheet;
				ICellRenderer r = host.Cells;
				r.SetValue(0, 0, 5.0);
				RangeFilledEventArgs filled = null;
				sheet.RangeFilled += (sender, e) => filled = e;
				// Dragging from A1 to A3 fills the range, so A3 gets 5.
				host.Drag(host.Mouse(0, 0, 1, 1), host.Mouse(2, 0));
				Assert.Equal("$A$1", filled.StartRange.Adress);
				Assert.Equal("$A$1:$A$3", filled.EndRange.Adress);
				Assert.Equal(5.0, r.GetValue(2, 0));

				RangeMovedEventArgs moved = null;
				// The handler records the move and cancels it.
				sheet.RangeMoved += (sender, e) => { moved = e; e.Cancel = true; };
				host.Drag(host.Mouse(0, 0), host.Mouse(0, 0));
				// Moving A1 to C1 is vetoed, so 5 stays in A1 and the move is not a copy.
				host.Drag(host.Mouse(0, 0, 0), host.Mouse(0, 2));
				Assert.False(moved.CopyFlag);
				Assert.Equal("$C$1", moved.EndRange.Adress);
				Assert.Equal(5.0, r.GetValue(0, 0));
			}
		}

		[Fact]
		public void InsertAndFillRowsRejectsRowsOutsideTheSheet()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ICellRenderer r = host.Cells;
				// A negative count, a negative start, or a range ending past MaximumRow throws.
				Assert.Throws<ArgumentException>(() => r.InsertAndFillRows(0, -1, false));
				Assert.Throws<ArgumentException>(() => r.InsertAndFillRows(-1, 1, false));
				Assert.Throws<ArgumentException>(() => r.InsertAndFillRows(r.MaximumRow - 1, 2, false));

				r.SetValue(0, 0, 3.0);
				r.SetValue(1, 0, 4.0);
				// Two rows inserted at row 1 are filled from the row above with 3, and the old 4
				// moves to row 3.
				r.InsertAndFillRows(1, 2, false);
				Assert.Equal(3.0, r.GetValue(1, 0));
				Assert.Equal(3.0, r.GetValue(2, 0));
				Assert.Equal(4.0, r.GetValue(3, 0));
			}
		}
	}
}
