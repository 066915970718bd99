/*
 * Tests the sheet dialogs by letting a WinForms timer press OK or Cancel on each modal dialog
 * while the show call blocks. Each test then checks the returned result and side effects such as
 * NumberFormatChanged. The insert/delete dialog is shown modeless and driven through its named
 * controls, and the shift it reports is then used to delete a cell.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The built-in sheet dialogs and the shift-direction dialog.
	/// </summary>
	public class FormulaOneSheetDialogsTests
	{
		[Fact]
		public void DialogsReportTrueOnlyWhenClosedWithOk()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ISheetDialogs dialogs = host.Spreadsheet.SheetDialogs;
				int formatChanged = 0;
				host.Cells.NumberFormatChanged += (sender, e) => formatChanged++;
				FormatCellsDialogPages pages = FormatCellsDialogPages.Font | FormatCellsDialogPages.Number;
				// Cancel leaves the number format untouched, OK with the number page raises one
				// change, and OK on a font-only dialog raises none.
				Assert.False(CloseWith(false, () => dialogs.ShowCellFormatDialog(pages, FormatCellsDialogPages.Number)));
				Assert.Equal(0, formatChanged);
				Assert.True(CloseWith(true, () => dialogs.ShowCellFormatDialog(pages, FormatCellsDialogPages.Number)));
				Assert.Equal(1, formatChanged);
				Assert.True(CloseWith(true, () => dialogs.ShowCellFormatDialog(FormatCellsDialogPages.Font, FormatCellsDialogPages.Font)));
				Assert.Equal(1, formatChanged);
				Assert.False(CloseWith(false, () => dialogs.ShowObjectFormatDialog(FormatObjectDialogPages.LineStyle, FormatObjectDialogPages.LineStyle)));
				Assert.True(CloseWith(true, () => dialogs.ShowObjectFormatDialog(FormatObjectDialogPages.LineStyle, FormatObjectDialogPages.LineStyle)));
				// Find and sort return nothing to check, so the lambda returns true and only their
				// opening and closing is exercised.
				Assert.True(CloseWith(false, () => { dialogs.ShowFindDialog(); dialogs.ShowSortDialog(); return true; }));
			}
		}

		/// <summary>Runs show while a timer closes each dialog it opens with OK or Cancel, as the user would.</summary>
		private static bool CloseWith(bool ok, Func<bool> show)
		{
			// The Forms timer ticks on the UI thread. A modal dialog runs its own message loop, so
			// ticks still arrive while show() is blocked.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					// The last open form is taken as the newest dialog. The Modal check skips
					// ticks that fire while only a modeless form is on top.
					Form dialog = Application.OpenForms.Cast<Form>().Last();
					if (dialog.Modal) (ok ? dialog.AcceptButton : dialog.CancelButton).PerformClick();
				};
				timer.Start();
				// show runs inside the using block, so the timer is disposed as soon as the call
				// returns.
				return show();
			}
		}

		[Fact]
		public void InsertDeleteCellsReportsTheChosenShift()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				host.Cells.SetValue(0, 0, 1.0);
				host.Cells.SetValue(0, 1, 2.0);
				// In DeleteCells mode the dialog starts with entire-row shift selected.
				using (InsertDeleteCells dialog = new InsertDeleteCells(InsertDeleteCells.Mode.DeleteCells))
				{
					// DoEvents processes queued window messages so the shown form's controls are
					// ready before they are read.
					dialog.Show();
					Application.DoEvents();
					Assert.Equal(ShiftType.ShiftEntireRow, dialog.ShiftType);
					Syncfusion.Windows.Forms.Tools.RadioButtonAdv column = (Syncfusion.Windows.Forms.Tools.RadioButtonAdv)dialog.Controls.Find("radioButtonEntireColumn", true).Single();
					column.Checked = true;
					((Button)dialog.Controls.Find("buttonOkay", true).Single()).PerformClick();
					Assert.Equal(DialogResult.OK, dialog.DialogResult);
					Assert.Equal(ShiftType.ShiftEntireColumn, dialog.ShiftType);
					// Deleting A1 with entire-column shift removes column A, so B1's value 2.0
					// moves into A1.
					host.Cells.DeleteRange(dialog.ShiftType, new CellRange(0, 0));
				}
				Assert.Equal(2.0, host.Cells.GetValue(0, 0));
			}
		}
	}
}
