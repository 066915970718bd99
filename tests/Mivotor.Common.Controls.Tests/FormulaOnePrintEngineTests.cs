/*
 * Drives the workbook's print engine and the printer helpers on a host with no printer. Page
 * counts follow the used cells, manual breaks, the print area and fit-to-pages, and printing given
 * sheets leaves them as the selection. Without a valid printer, preview and writing settings fail
 * and the printer name stays as it was. The static helpers filter printer names and refuse
 * settings text that is not base64 or that holds a type the serializer does not allow.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The print engine and the printer settings text, as far as this host allows: it has no
	/// printer (Mono then throws when a printer name is set or page settings are read) and Mono has no DEVMODE.
	/// </summary>
	public class FormulaOnePrintEngineTests
	{
		[Fact]
		public void CountsPagesReportsBreaksAndPrintsGivenSheets()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IWorkbook wb = host.Workbook;
				IPrintEngine pe = wb.PrintEngine;
				// An empty sheet has nothing to print, so the count is 0.
				Assert.Equal(0, pe.ComputeNumberOfPagesToPrint());
				host.Cells.SetValue(0, 0, 1.0);
				// Values in rows 0 and 30, with a break at row 10, need at least two pages.
				host.Cells.SetValue(30, 0, 2.0);
				host.Sheet.PageSetup.AddRowPageBreak(10);
				Assert.True(pe.ComputeNumberOfPagesToPrint() >= 2);
				Assert.Contains(10, pe.GetPageBreaksOfCurrentSheet(true).RowPageBreaks);
				// A print area of A1:A5 holds only the first value, so one page. It is reset to
				// null before the fit-to-pages check.
				host.Sheet.PageSetup.PrintArea = new CellRange("$A$1:$A$5");
				Assert.Equal(1, pe.ComputeNumberOfPagesToPrint());
				host.Sheet.PageSetup.PrintArea = null;
				host.Cells.SetValue(99, 0, 3.0);
				// With fit-to-pages on, data down to row 99 still counts as one page.
				host.Sheet.PageSetup.FitToPages = true;
				Assert.Equal(1, pe.ComputeNumberOfPagesToPrint());

				ISheet second = wb.InsertSheet(1);
				// PrintSheets runs between StartPrintJob and EndPrintJob, and afterwards the
				// printed sheet is the only selected one.
				pe.StartPrintJob();
				pe.PrintSheets(new[] { second });
				pe.EndPrintJob();
				Assert.Same(second, wb.SelectedSheets.Single());
			}
		}

		[Fact]
		public void RefusesMissingPrintersWithoutChangingSettings()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Panel panel = new Panel { Width = 200, Height = 200 })
			{
				IPrintEngine pe = host.Workbook.PrintEngine;
				// The name is read first so the failed write can be shown to leave it unchanged.
				string before = pe.PrinterName;
				Assert.False(pe.IsPrinterValid);

				host.Cells.SetValue(0, 0, 1.0);
				string message;
				// Preview without a printer reports 0 pages and fills in a message.
				Assert.Equal(0, pe.PrintPreviewOfCurrentSheet(panel, 1, out message));
				Assert.False(string.IsNullOrEmpty(message));

				Assert.False(pe.WritePrinterSettings(new PrinterSettings(), OverwritePageSettings.AllSheets));
				Assert.Equal(before, pe.PrinterName);
			}
		}

		[Fact]
		public void RejectsPdfExportersAndForeignSettingsText()
		{
			// Names matching the PDF export and PDF converter patterns are refused. A laser name
			// with the same prefix and an unrelated printer name pass.
			Assert.False(PrintEngineUtilities.IsPrinterSupported("Chromeleon PDF Export"));
			Assert.False(PrintEngineUtilities.IsPrinterSupported("Chromeleon 7 PDF Converter"));
			Assert.True(PrintEngineUtilities.IsPrinterSupported("Chromeleon 7 Laser"));
			Assert.True(PrintEngineUtilities.IsPrinterSupported("HP LaserJet"));

			Assert.Throws<FormatException>(() => PrinterSettingsSerializer.ConvertFromBase64("not base64!", false));
			string foreign;
			using (MemoryStream stream = new MemoryStream())
			{
				// A System.Version serialized with BinaryFormatter is valid base64 and valid
				// serialized data. The refusal must therefore come from the type check, and its
				// message names the type.
				new BinaryFormatter().Serialize(stream, new Version(1, 2));
				foreign = Convert.ToBase64String(stream.ToArray());
			}
			SerializationException refused = Assert.Throws<SerializationException>(() => PrinterSettingsSerializer.ConvertFromBase64(foreign, false));
			Assert.Contains("System.Version is not allowed", refused.Message);
		}
	}
}
