/*
 * Contract for the printer a workbook uses: printer name and validity, resolution and an unmanaged
 * HDevMode handle. It reads and writes PrinterSettings, runs print jobs over the selected or given
 * sheets, counts pages, and previews the current sheet and its page breaks.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    public interface IPrintEngine
	{
		string PrinterName { get; set; }
		bool IsPrinterValid { get; }
		PrinterResolution PrinterResolution { get; }
		IntPtr HDevMode { get; }

		PrinterSettings ReadPrinterSettings();

		bool WritePrinterSettings(PrinterSettings printerSettings, OverwritePageSettings options);

		//
		// Printing and Print-Preview
		//
		void StartPrintJob();

		void PrintSelectedSheets();

		void PrintSheets(IEnumerable<ISheet> sheetsToPrint);

		void CancelPrintJob();

		void EndPrintJob();

		int ComputeNumberOfPagesToPrint();

		/// <param name="errorMessage">Error message to show if the return value is -1.</param>
		int PrintPreviewOfCurrentSheet(Control control, int pageNumber, out string errorMessage);

		PageBreakInfo GetPageBreaksOfCurrentSheet(bool considerLastRowColumn);
	}
}
