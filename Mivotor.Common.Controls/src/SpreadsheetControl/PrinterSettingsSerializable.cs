/*
 * Holds the printer-level values and the default page values of a PrinterSettings in private
 * fields, so the whole object can go through binary serialization. The constructor reads them from
 * a live PrinterSettings and reads page values only when a printer is installed.
 * GetPrinterSettings builds a fresh PrinterSettings and picks the printer first. It then writes
 * the stored values back, so one snapshot can be restored on a machine with different printers.
 */
using System;
using System.Drawing.Printing;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Serializable version of PrinterSettings
    /// </summary>
    [Serializable()]
    internal class PrinterSettingsSerializable
    {
        //Pinter Settings
        private bool m_Collate;
        private short m_Copies;
        private Duplex m_Duplex;
        private int m_FromPage;
        private int m_MaximumPage;
        private int m_MinimumPage;
        private String m_PrinterName;
        private PrintRange m_PrintRange;
        private bool m_PrintToFile;
        private int m_ToPage;
        
        //PageSetting
        private bool m_Landscape;
        /// <summary>
        /// Page-level values come from the printer's DefaultPageSettings; the last three stay null
        /// when no printer is installed.
        /// </summary>
        private Margins m_Margin;
        private PaperSize m_PaperSize;
        private PaperSource m_PaperSource;
        private PrinterResolution m_PrinterResolution;

        /// <summary>
        /// A parameterless constructor that only this class can call.
        /// </summary>
        private PrinterSettingsSerializable() { }

        /// <summary>
        /// Ctor
        /// </summary>
        public PrinterSettingsSerializable(PrinterSettings printerSettings)
        {
            // Printer-level values are read straight from the settings object and don't depend on
            // an installed printer.
            this.m_Collate = printerSettings.Collate;
            this.m_Copies = printerSettings.Copies;
            this.m_Duplex = printerSettings.Duplex;
            this.m_FromPage = printerSettings.FromPage;
            this.m_MaximumPage = printerSettings.MaximumPage;
            this.m_MinimumPage = printerSettings.MinimumPage;
            this.m_PrinterName = printerSettings.PrinterName;
            this.m_PrintToFile = printerSettings.PrintToFile;
            this.m_PrintRange = printerSettings.PrintRange;
            this.m_ToPage = printerSettings.ToPage;

            // With no printer: portrait and default margins, as .NET answers (Mono would throw).
            bool installed = FormulaOnePrintEngine.IsPrinterInstalled(printerSettings);
            // The && short-circuits, so DefaultPageSettings is never read without a printer; for
            // example, installed false gives m_Landscape false.
            this.m_Landscape = installed && printerSettings.DefaultPageSettings.Landscape;
            // new Margins() gives the library default of 100 hundredths of an inch, one inch, on
            // every side.
            this.m_Margin = installed ? printerSettings.DefaultPageSettings.Margins : new Margins();
            if (installed)
            {
                this.m_PaperSize = printerSettings.DefaultPageSettings.PaperSize;
                this.m_PaperSource = printerSettings.DefaultPageSettings.PaperSource;
                this.m_PrinterResolution = printerSettings.DefaultPageSettings.PrinterResolution;
            }
        }

        /// <summary>
        /// Convert back to PrinterSettings
        /// </summary>
        public PrinterSettings GetPrinterSettings(bool initWithDefaultPrinter)
        {
            PrinterSettings printerSettings = new PrinterSettings();
            // When initWithDefaultPrinter is true, the name is left as the new object's default,
            // so the stored m_PrinterName is ignored.
            if (!initWithDefaultPrinter)
            {
                printerSettings.PrinterName = this.m_PrinterName;
            }
            // A stored name that is unknown on this machine leaves the settings invalid; the first
            // installed printer is then used instead.
            if (!printerSettings.IsValid && PrintEngineUtilities.IsAnyPrinterInstalled())
            {
                printerSettings.PrinterName = PrinterSettings.InstalledPrinters[0];
            }
            // The stored printer-level values are applied after the printer has been chosen.
            printerSettings.Collate = this.m_Collate;
            printerSettings.Copies = this.m_Copies;
            printerSettings.Duplex = this.m_Duplex;
            printerSettings.FromPage = this.m_FromPage;
            printerSettings.MaximumPage = this.m_MaximumPage;
            printerSettings.MinimumPage = this.m_MinimumPage;
            printerSettings.PrintToFile = this.m_PrintToFile;
            printerSettings.PrintRange = this.m_PrintRange;
            printerSettings.ToPage = this.m_ToPage;

            // Colour is not part of the snapshot, so every restore sets it to true.
            printerSettings.DefaultPageSettings.Color = true;
            printerSettings.DefaultPageSettings.Landscape = this.m_Landscape;
            printerSettings.DefaultPageSettings.Margins = this.m_Margin;
            printerSettings.DefaultPageSettings.PaperSize = this.m_PaperSize;
            printerSettings.DefaultPageSettings.PaperSource = this.m_PaperSource;
            printerSettings.DefaultPageSettings.PrinterResolution = this.m_PrinterResolution;

            return printerSettings;
        }
    }
}
