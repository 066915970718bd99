using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// J51: the built-in sheet dialogs and the shift-direction dialog.
	/// </summary>
	public class FormulaOneSheetDialogsTests
	{
		[Fact]
		public void DialogsNotClosedWithOkReportFalseAndChangeNothing()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ISheetDialogs dialogs = host.Spreadsheet.SheetDialogs;
				bool formatChanged = false;
				host.Cells.NumberFormatChanged += (sender, e) => formatChanged = true;
				Assert.False(dialogs.ShowCellFormatDialog(FormatCellsDialogPages.Font | FormatCellsDialogPages.Number, FormatCellsDialogPages.Number));
				Assert.False(dialogs.ShowObjectFormatDialog(FormatObjectDialogPages.LineStyle, FormatObjectDialogPages.LineStyle));
				Assert.False(formatChanged);
				dialogs.ShowFindDialog();
				dialogs.ShowSortDialog();
			}
		}

		[Fact]
		public void InsertDeleteCellsReportsTheChosenShift()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				host.Cells.SetValue(0, 0, 1.0);
				host.Cells.SetValue(0, 1, 2.0);
				using (InsertDeleteCells dialog = new InsertDeleteCells(InsertDeleteCells.Mode.DeleteCells))
				{
					dialog.Show();
					Application.DoEvents();
					Assert.Equal(ShiftType.ShiftEntireRow, dialog.ShiftType);
					Syncfusion.Windows.Forms.Tools.RadioButtonAdv column = (Syncfusion.Windows.Forms.Tools.RadioButtonAdv)dialog.Controls.Find("radioButtonEntireColumn", true).Single();
					column.Checked = true;
					((Button)dialog.Controls.Find("buttonOkay", true).Single()).PerformClick();
					Assert.Equal(DialogResult.OK, dialog.DialogResult);
					Assert.Equal(ShiftType.ShiftEntireColumn, dialog.ShiftType);
					host.Cells.DeleteRange(dialog.ShiftType, new CellRange(0, 0));
				}
				Assert.Equal(2.0, host.Cells.GetValue(0, 0));
			}
		}
	}
}
