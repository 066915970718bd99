/*
 * Exercises the workbook behind the spreadsheet control: sheet count and names, switching sheets
 * by tab click or index with the CurrentSheetChanged event, name checks and unique names. It saves
 * and reloads the book through a byte blob, the SpreadSheetData string and XML. It then covers
 * refusals for the last sheet, read-only mode, export paths and reserved characters, and checks
 * the colour table and a watermark, measured by counting dark pixels. The last test drives the
 * insert-sheet dialog through its named controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The spreadsheet control's workbook and its sheets.
	/// </summary>
	public class FormulaOneSpreadsheetTests
	{
		[Fact]
		public void CreatesInsertsSwitchesAndReloadsSheets()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IWorkbook wb = host.Workbook;
				Assert.Equal(1, wb.NumberOfSheets);
				Assert.Equal("Sheet 1", wb.CurrentSheet.Name);

				ISheet second = wb.InsertSheet(1);
				second.Name = "Data";
				Assert.Equal(2, wb.NumberOfSheets);
				List<SheetIndexEventArgs> changes = new List<SheetIndexEventArgs>();
				wb.CurrentSheetChanged += (sender, e) => changes.Add(e);
				// Tab i spans 4 + 80i to 82 + 80i, so x = 124 hits tab 1, and y is 10 pixels above
				// the bottom edge. The click must make sheet 1 current and raise exactly one
				// event.
				wb.ShowSheetTabs = true;
				// The stand-in draws 78-pixel tabs every 80 pixels from x = 4 along its bottom 20 pixels.
				host.Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 124, host.Book.ClientSize.Height - 10, 0));
				Assert.Equal(1, wb.CurrentSheetIndex);
				Assert.Same(second, wb.CurrentSheet);
				Assert.Single(changes);
				Assert.Equal(1, changes[0].CurrentSheetIndex);
				// Setting the index in code raises the event too, so a second entry appears. The
				// index is then set back to 1.
				wb.CurrentSheetIndex = 0;
				Assert.Equal(0, changes[1].CurrentSheetIndex);
				wb.CurrentSheetIndex = 1;

				string message;
				// The name check ignores case, so "sheet 1" clashes with Sheet 1. A sheet passed
				// with its own name is accepted.
				Assert.False(wb.CheckSheetName("sheet 1", null, out message));
				Assert.NotEmpty(message);
				Assert.True(wb.CheckSheetName("Data", second, out message));
				// A suffix " (n)" is added, and an existing trailing " (4)" is dropped, so
				// numbering starts again at 1.
				Assert.Equal("Sheet 1 (1)", wb.CreateUniqueSheetName("Sheet 1"));
				Assert.Equal("Data (1)", wb.CreateUniqueSheetName("Data (4)"));

				wb.CurrentSheet.CellRenderer.SetValue(0, 0, 7.0);
				// The blob and the data string are both taken while the two sheets exist.
				// CreateNew then resets the book to one default sheet.
				byte[] blob = wb.WriteToBlob();
				string data = wb.SpreadSheetData;
				wb.CreateNew();
				Assert.Equal(1, wb.NumberOfSheets);
				Assert.Equal("Sheet 1", wb.CurrentSheet.Name);

				wb.Initialize(blob);
				Assert.Equal(new[] { "Sheet 1", "Data" }, wb.Sheets.Select(s => s.Name).ToArray());
				// After loading, the first sheet is current, although Data was current when the
				// blob was written.
				Assert.Equal(0, wb.CurrentSheetIndex);
				Assert.Equal(7.0, wb.GetSheetByName("Data").CellRenderer.GetValue(0, 0));

				wb.CreateNew();
				wb.SpreadSheetData = data;
				Assert.Equal(2, wb.NumberOfSheets);

				wb.CreateNew();
				XmlDocument document = new XmlDocument();
				// ReadFromXml takes an element whose inner text is the SpreadSheetData string. The
				// node from WriteToXml reads back the same way.
				XmlElement element = document.CreateElement("F1BLOB");
				element.InnerText = data;
				wb.ReadFromXml(element);
				Assert.Equal(7.0, wb.GetSheetByName("Data").CellRenderer.GetValue(0, 0));
				XmlNode saved = wb.WriteToXml();
				wb.CreateNew();
				wb.ReadFromXml(saved);
				Assert.Equal(7.0, wb.GetSheetByName("Data").CellRenderer.GetValue(0, 0));

				// Writing a blob of chosen sheets leaves the open book unchanged, and loading that
				// blob gives a book with only those sheets.
				byte[] partial = wb.WriteToBlob(new[] { wb.GetSheetByName("Data") });
				Assert.Equal(2, wb.NumberOfSheets);
				wb.Initialize(partial);
				Assert.Equal("Data", wb.Sheets.Single().Name);

				KeyEventArgs forwarded = null;
				host.Spreadsheet.KeyDown += (sender, e) => forwarded = e;
				// A key press sent to the inner book reaches the control's KeyDown with all
				// modifiers kept.
				host.Input("OnKeyDown", new KeyEventArgs(Keys.C | Keys.Control | Keys.Shift));
				Assert.Equal(Keys.C | Keys.Control | Keys.Shift, forwarded.KeyData);
			}
		}

		[Fact]
		public void RefusesLastSheetReadOnlyChangesAndUnknownFormats()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IWorkbook wb = host.Workbook;
				// The only sheet cannot be deleted.
				Assert.False(wb.DeleteSheet(0));
				wb.InsertSheet(1);
				List<SheetIndexEventArgs> removed = new List<SheetIndexEventArgs>();
				wb.SheetRemoved += (sender, e) => removed.Add(e);

				// In read-only mode InsertSheet returns null and DeleteSheet false, and the count
				// stays at 2.
				wb.ReadOnly = true;
				Assert.Null(wb.InsertSheet(0));
				Assert.False(wb.DeleteSheet(1));
				Assert.Equal(2, wb.NumberOfSheets);
				wb.ReadOnly = false;

				Assert.True(wb.DeleteSheet(1));
				Assert.Single(removed);
				Assert.Equal(1, wb.NumberOfSheets);

				// Exporting to a path in a temp subfolder throws ArgumentException, both for the
				// book as Excel5 and for the sheet as text. A plain file name with the Excel
				// format is written to the working directory.
				string path = Path.Combine(Path.GetTempPath(), "export", "book.xls");
				Assert.Throws<ArgumentException>(() => wb.Export(path, WorkbookFileFormat.Excel5, null));
				Assert.Throws<ArgumentException>(() => wb.CurrentSheet.Export(path, SheetFileFormat.Text));
				string plain = "export-book.xls";
				wb.CurrentSheet.Export(plain, SheetFileFormat.Excel);
				Assert.True(File.Exists(plain));
				File.Delete(plain);

				string message;
				// Names with ':' or '!' are refused. True for "Other" leaves the sheet still named
				// Sheet 1.
				Assert.False(wb.CurrentSheet.TryRenaming("a:b", out message));
				Assert.False(wb.CurrentSheet.TryRenaming("a!b", out message));
				Assert.True(wb.CurrentSheet.TryRenaming("Other", out message));
				Assert.Equal("Sheet 1", wb.CurrentSheet.Name);
			}
		}

		[Fact]
		public void HasTheStandardPaletteAndDrawsTheWatermark()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IWorkbook wb = host.Workbook;
				// Two sample entries of the colour table are compared by ARGB with fixed RGB
				// values.
				Assert.Equal(Color.FromArgb(0x80, 0, 0).ToArgb(), wb.ColorTable[8].ToArgb());
				Assert.Equal(Color.FromArgb(0x33, 0x33, 0x99).ToArgb(), wb.ColorTable[54].ToArgb());

				// The watermark is detected as more dark pixels in the snapshot after it is drawn
				// than before.
				int before = Ink(host.Snap());
				wb.DrawWatermark = true;
				wb.SetWatermarkText("DRAFT", WatermarkTextOrientation.Diagonal);
				Assert.True(Ink(host.Snap()) > before);
			}
		}

		private static int Ink(Bitmap bitmap)
		{
			// Counts pixels with brightness below 0.9, so white and light backgrounds are not
			// counted.
			int ink = 0;
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < bitmap.Height; y++) if (bitmap.GetPixel(x, y).GetBrightness() < 0.9f) ink++;
			}
			return ink;
		}

		[Fact]
		public void InsertSheetDialogRejectsTakenNamesAndReportsTheChoice()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (InsertSheetDialog dialog = new InsertSheetDialog(host.Workbook, false))
			{
				dialog.Show();
				Application.DoEvents();
				TextBox name = (TextBox)dialog.Controls.Find("textBoxSheetName", true).Single();
				Button ok = (Button)dialog.Controls.Find("buttonOK", true).Single();
				// The name box opens with a unique name derived from the existing sheet.
				Assert.Equal("Sheet 1 (1)", name.Text);

				// A name that differs from an existing sheet only in case is refused: OK leaves
				// InsertSheetInfo null.
				name.Text = "SHEET 1";
				ok.PerformClick();
				Assert.Null(dialog.InsertSheetInfo);

				name.Text = "Copy";
				ok.PerformClick();
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
				// Without other changes, the dialog reports a copy of the existing Sheet 1 under
				// the typed name.
				Assert.Equal(InsertSheetOption.CopyOfExistingSheet, dialog.InsertSheetInfo.InsertOption);
				Assert.Equal("Sheet 1", dialog.InsertSheetInfo.ExistingSheet);
				Assert.Equal("Copy", dialog.InsertSheetInfo.SheetName);
			}
		}
	}
}
