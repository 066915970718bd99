using System;
using System.Drawing.Printing;
using System.Printing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// This class holds helper methods for the SpreadsheetControl printing.
    /// </summary>
    public class PrintEngineUtilities
    {
        #region Constants

        /// <summary>
        /// The identifying string of the Chromeleon 6.80 PDF export printer driver.
        /// </summary>
        private const string CM6PDFExporter = "Chromeleon PDF Export";

        /// <summary>
        /// The start string part of the 'Chromeleon 7 PDF Converter"
        /// </summary>
        private const string CM7PDFConverterStartPart = "Chromeleon 7";

        /// <summary>
        /// The end string part of the 'Chromeleon 7 PDF Converter"
        /// </summary>
        private const string CM7PDFConverterEndPart = "PDF Converter";

        #endregion

        /// <summary>
        /// Determines whether the printer interface is available.
        /// On a Windows 7 machine without a printer installed, the creation of an instance of PrintDocument.DefaultPageSetting can raise an exception that says that the interface is not avaliable.
        /// </summary>
        /// <returns>
        /// <c>true</c> if available; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPrinterInterfaceAvailable()
        {
            try
            {
                // Only the construction is tested; any exception is treated as an unavailable
                // print interface.
                new LocalPrintServer();
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// Determines whether the printer interface is available.
        /// On a Windows 7 machine without a printer installed, the creation of an instance of PrintDocument.DefaultPageSetting can raise an exception that says that the interface is not available.
        /// </summary>
        /// <param name="errorMessage">The error message when the interface is not available.</param>
        /// <returns>
        /// <c>true</c> if available; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPrinterInterfaceAvailable(out string errorMessage)
        {
            try
            {
                new LocalPrintServer();
                errorMessage = string.Empty;
                return true;
            }
            catch (Exception)
            {
                // Every failure reports the same message, whatever the exception.
                errorMessage = SpreadsheetControlResources.RPCServerUnavailableMessage;
                return false;
            }

        }

        /// <summary>
        /// Determines whether any printer is installed or not.
        /// </summary>
        /// <returns>
        /// Returns true if a printer is installed and the spooler accessible, otherwise false.
        /// </returns>
        public static bool IsAnyPrinterInstalled()
        {
            if(! IsPrinterInterfaceAvailable())
            {
                return false;
            }

            var settings = new PrinterSettings();
           
            // A valid default printer is enough; otherwise any installed printer counts.
            if (settings.IsValid)
                return true;
            if (PrinterSettings.InstalledPrinters.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether any printer is installed or not.
        /// </summary>
        /// <param name="errorMessage">Message of why the method returned false.</param>
        /// <returns>
        /// Returns true if a printer is installed and the spooler accessible, otherwise false.
        /// </returns>
        public static bool IsAnyPrinterInstalled(out string errorMessage)
        {
            if (!IsPrinterInterfaceAvailable(out errorMessage))
            {
                return false;
            }

            var settings = new PrinterSettings();

            if (settings.IsValid)
                return true;
            if (PrinterSettings.InstalledPrinters.Count > 0)
            {
                return true;
            }

            // Set only when the interface works but no printer was found.
            errorMessage = Mivotor.Common.Controls.Properties.Resources.NoPrinterInstalled;

            return false;
        }

        /// <summary>
        /// Checks whether a specified printer is installed or not.
        /// </summary>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>If the printer is installed returns true, otherwise false.</returns>
        public static bool IsPrinterInstalled(string printerName)
        {
            if (!IsPrinterInterfaceAvailable())
            {
                return false;
            }

            // IsValid is false when no printer by this name is installed.
            var printerSettings = new PrinterSettings {PrinterName = printerName};

            return printerSettings.IsValid;
        }

        /// <summary>
        /// Checks whether a specified printer is installed or not.
        /// </summary>
        /// <param name="printerName">The name of the printer.</param>
        /// <param name="errorMessage">Message of why the method returned false.</param>
        /// <returns>
        /// If the printer is installed returns true, otherwise false.
        /// </returns>
        public static bool IsPrinterAvailable(string printerName, out string errorMessage)
        {
            if (!IsPrinterInterfaceAvailable(out errorMessage))
            {
                return false;
            }

            var printerSettings = new PrinterSettings { PrinterName = printerName };

            if (!printerSettings.IsValid)
            {
                // The message is formatted with the printer name.
                errorMessage = String.Format(Mivotor.Common.Controls.Properties.Resources.PrinterNotAvailable, printerName);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks whether a specified printer is supported by printing within the sheet control or not.
        /// </summary>
        /// <param name="printerName">The name of the printer.</param>
        /// <returns>If the printer is supported returns true, otherwise false.</returns>
        public static bool IsPrinterSupported(string printerName)
        {
            // The CM6 and CM7 PDF exporter add custom text comments to the top and bottom of the page which
            // cannot be disabled. Therefore the result is unsatisfying since not all content on the sheet is
            // printed and also two new header footer lines are added. 
            if (printerName.StartsWith(CM6PDFExporter, StringComparison.Ordinal))
            {
                return false;
            }

            // Both parts must match with ordinal, case-sensitive comparison.
            if (printerName.StartsWith(CM7PDFConverterStartPart, StringComparison.Ordinal) && printerName.EndsWith(CM7PDFConverterEndPart, StringComparison.Ordinal))
            {
                return false;
            }

            return true;
        }

    }
}
