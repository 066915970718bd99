/*
 * Drives printing and print preview of a FormulaOneWorkbook by forwarding calls to its F1Book,
 * while keeping the chosen printer as a PrinterSettings object plus a native DEVMODE handle.
 * Setting PrinterName or calling WritePrinterSettings refreshes that handle through
 * ReadDevModeFromPrinterSettings, commits the change only if the read succeeds, and then has every
 * sheet's page setup rewrite its DEVMODE. ReadPrinterSettings falls back to the system default
 * printer when the stored one is gone, and returns a separate copy carrying the current sheet's
 * margins. Page counting and page-break queries borrow a device context from the workbook's
 * Graphics and release it in finally blocks. The settings persist as a Base64 string, can be
 * listed as display properties, and disposal frees the handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Drawing.Printing;
using System.Printing;
using Mivotor.Common.Serialization;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.Controls.Properties;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    [CmDataContract]    
    internal class FormulaOnePrintEngine : IPrintEngine, ICmSerializable, ICmFormattedSerializable, IDisposable
    {
        #region Private fields
        private FormulaOneWorkbook m_Workbook;
        private PrinterSettings m_PrinterSettings;
        private string m_PrinterName;
        /// <summary>
        /// Global memory handle holding a DEVMODE for the current settings, owned by this object;
        /// it is freed before every re-read and on Dispose, and zero means not yet read or the last
        /// read failed.
        /// </summary>
        private IntPtr m_hDevMode;
        #endregion Private fields

        #region Constructor
        public FormulaOnePrintEngine(FormulaOneWorkbook workbook)
        {
            m_Workbook = workbook;
            // The fresh PrinterSettings targets the system default printer, while m_PrinterName
            // stays null until a printer is set or ReadPrinterSettings falls back to the default.
            m_PrinterSettings = new PrinterSettings();
        }
        #endregion Constructor

        #region IPrintEngine Members

        public void StartPrintJob()
        {
            m_Workbook.F1Book.StartPrintJob();
        }

        public void PrintSelectedSheets()
        {
            m_Workbook.F1Book.FilePrint(false);
        }

        public void PrintSheets(IEnumerable<ISheet> sheetsToPrint)
        {
            IList<int> sheetsToPrintAsIntegers = new List<int>();

            foreach (ISheet sheet in sheetsToPrint)
            {
                // Converts the zero-based SheetIndex to F1Book numbering, e.g. SheetIndex 2
                // selects F1Book sheet 3.
                sheetsToPrintAsIntegers.Add(sheet.SheetIndex +1);
            }

            //Starting index of the F1Book is one
            for (int index = 1; index <= m_Workbook.F1Book.NumSheets; index++)
            {                
                // Every sheet gets an explicit state, so selections left over from an earlier call
                // are cleared; duplicates in the input select a sheet only once.
                if (sheetsToPrintAsIntegers.Contains(index))
                {                    
                    m_Workbook.F1Book.set_SheetSelected(index, true);
                }
                else
                {                    
                    m_Workbook.F1Book.set_SheetSelected(index, false);
                }
            }

            PrintSelectedSheets();
        }

        /// <summary>
        /// Cancels the print job that was started with StartPrintJob()
        /// </summary>
        public void CancelPrintJob()
        {
            m_Workbook.F1Book.EndPrintJob(true);        
        }

        /// <summary>
        /// Ends the print job that was started with StartPrintJob()
        /// </summary>
        public void EndPrintJob()
        {
            m_Workbook.F1Book.EndPrintJob(false);
        }

        public int ComputeNumberOfPagesToPrint()
        {
            // Graphics cannot be drawn on while an HDC is held, so the finally block must release
            // it even if F1Book throws.
            IntPtr hdc = m_Workbook.ComputeNumberOfPagesGraphics.GetHdc();

            try
            {
                return m_Workbook.F1Book.PrintPreviewDCEx(hdc.ToInt32(), 1);
            }
            finally
            {
                m_Workbook.ComputeNumberOfPagesGraphics.ReleaseHdc(hdc);
            }                        
        }


        /// <summary>
        /// Returns the F1Book result, or 0 on any failure, and always assigns errorMessage: the
        /// installed-printer check text, PrinterNotAvailable with the name, NoDataToPrint when the
        /// preview returns 0, empty on success, or the message of a caught exception.
        /// </summary>
        public int PrintPreviewOfCurrentSheet(Control control, int pageNumber, out string errorMessage)
        {
            try
            {
                int result;
                // IsAnyPrinterInstalled fills errorMessage itself on this path.
                if (!PrintEngineUtilities.IsAnyPrinterInstalled(out errorMessage))
                {
                    return 0;
                }
                if (!IsPrinterValid)
                {
                    errorMessage = string.Format(Resources.PrinterNotAvailable, PrinterName);
                    return 0;
                }

                // Renders the page into the control's window from 0,0 across the control's width
                // and height.
                result = m_Workbook.F1Book.PrintPreviewEx(control.Handle.ToInt32(), 0, 0, control.Width, control.Height, (short)pageNumber);
                if (result == 0)
                {
                    errorMessage = Resources.NoDataToPrint;
                }
                else
                {
                    errorMessage = String.Empty;
                }
                return result;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return 0;
            }
        }

        public PageBreakInfo GetPageBreaksOfCurrentSheet(Boolean considerLastRowColumn)
        {
            IntPtr hdc = m_Workbook.ComputeNumberOfPagesGraphics.GetHdc();

            try
            {
                // The F1Book reports breaks as XML that PageBreakInfo parses; the HDC is borrowed
                // and released as in ComputeNumberOfPagesToPrint.
                string xmlString = m_Workbook.F1Book.GetPageBreaks(hdc.ToInt32(), considerLastRowColumn);
                return new PageBreakInfo(xmlString);
            }
            finally
            {
                m_Workbook.ComputeNumberOfPagesGraphics.ReleaseHdc(hdc);
            }  
            
        }


        public string PrinterName
        {
            get
            {
                return m_PrinterName;
            }
            set
            {
                // The name goes into the shared settings first so the DEVMODE can be read for it;
                // on failure the else branch restores the previous name, which is null if none was
                // ever set.
                m_PrinterSettings.PrinterName = value;
                if (ReadDevModeFromPrinterSettings(m_PrinterSettings))
                {
                    m_PrinterName = value;
                    // Each sheet's page setup rewrites its DEVMODE with false, whereas
                    // WritePrinterSettings may pass true for some sheets.
                    foreach (ISheet sheet in m_Workbook.SheetList)
                    {
                        (sheet.PageSetup as FormulaOnePageSetup).WriteDevMode(false);
                    }
                }
                else // reset the m_PrintSettings
                {
                    m_PrinterSettings.PrinterName = m_PrinterName;
                }
            }
        }

        public IntPtr HDevMode
        {
            get
            {
                // Reads the handle lazily when none is held; if that read fails the property still
                // returns zero.
                if (m_hDevMode == IntPtr.Zero && m_PrinterSettings != null)
                {
                    this.ReadDevModeFromPrinterSettings(m_PrinterSettings);
                }

                return m_hDevMode;
            }
        }

        public PrinterResolution PrinterResolution
        {
            get
            {
                return m_PrinterSettings.DefaultPageSettings.PrinterResolution;
            }
        }

        public bool IsPrinterValid
        {
            get
            {
                // Validity is judged by name through PrintEngineUtilities, not by
                // PrinterSettings.IsValid as in IsPrinterInstalled.
                return PrintEngineUtilities.IsPrinterInstalled(PrinterName);
            }
        }

        public PrinterSettings ReadPrinterSettings()
        {
            if (!IsPrinterValid)
            {
                // Switches both the name and the shared settings to the default printer, which a
                // new PrinterSettings selects.
                m_PrinterName = new PrinterSettings().PrinterName;
                m_PrinterSettings.PrinterName = m_PrinterName;
            }
            // If even the default printer is not installed, blank settings are returned and no
            // margins are applied.
            if (!IsPrinterValid)
            {
                return new PrinterSettings();
            }
            IntPtr pDevMode = m_PrinterSettings.GetHdevmode();
            // Page-level defaults are folded into the DEVMODE copy so the returned settings carry
            // them.
            m_PrinterSettings.DefaultPageSettings.CopyToHdevmode(pDevMode);

            IntPtr pDevNames = m_PrinterSettings.GetHdevnames();

            // A new object is built from the DEVNAMES and DEVMODE copies so callers can change it
            // without altering m_PrinterSettings.
            PrinterSettings settings = new PrinterSettings();
            settings.PrinterName = PrinterName;
            settings.SetHdevnames(pDevNames);
            settings.SetHdevmode(pDevMode);
            settings.DefaultPageSettings.SetHdevmode(pDevMode);

            // Both global blocks were allocated by the Get calls above and are freed once the new
            // settings are built from them.
            NativeMethods.GlobalFree(pDevMode);
            NativeMethods.GlobalFree(pDevNames);



            //Setting the page margins
            FormulaOnePageSetup pageSetup = (m_Workbook.CurrentSheet.PageSetup as FormulaOnePageSetup);
            // Margins come from the current sheet's page setup, not from the printer.
            pageSetup.UpdatePageSettingsWithCurrentSettings(settings.DefaultPageSettings);
            return settings;
        }

        /// <summary>
        /// Commits only when a DEVMODE can be read for the supplied settings: the object is then
        /// adopted as given and the override flag is true for every sheet under AllSheets, only the
        /// current sheet under CurrentSheet, and no sheet otherwise. On false the old settings and
        /// name stay, but m_hDevMode is zero until HDevMode reads it again.
        /// </summary>
        public bool WritePrinterSettings(PrinterSettings printerSettings, OverwritePageSettings options)
        {
            if (ReadDevModeFromPrinterSettings(printerSettings))
            {
                m_PrinterSettings = printerSettings;
                m_PrinterName = printerSettings.PrinterName;
                foreach (ISheet sheet in m_Workbook.SheetList)
                {
                    Boolean overrideCurrentForSheet = false;
                    if (options == OverwritePageSettings.AllSheets)
                    {
                        overrideCurrentForSheet = true;
                    }
                    if (options == OverwritePageSettings.CurrentSheet && sheet == m_Workbook.CurrentSheet)
                    {
                        overrideCurrentForSheet = true;
                    }
                    (sheet.PageSetup as FormulaOnePageSetup).WriteDevMode(overrideCurrentForSheet);
                }
                return true;
            }
            return false;
        }

        internal PrinterSettings PrinterSettings
        {
            get
            {
                return m_PrinterSettings;
            }
        }

        #endregion IPrintEngine Members

        #region private methods

        private bool ReadDevModeFromPrinterSettings(PrinterSettings printerSettings)
        {
            // The previous handle is always freed first, so any false result leaves m_hDevMode at
            // zero.
            if (m_hDevMode != IntPtr.Zero)
            {
                NativeMethods.GlobalFree(m_hDevMode);
                m_hDevMode = IntPtr.Zero;
            }
            bool result;
            if (IsPrinterInstalled(printerSettings))
            {
                try
                {
                    // If CopyToHdevmode throws after GetHdevmode succeeded, the new handle stays
                    // in m_hDevMode and is freed on the next call or on Dispose.
                    m_hDevMode = printerSettings.GetHdevmode();
                    printerSettings.DefaultPageSettings.CopyToHdevmode(m_hDevMode);
                    result = true;
                }
                catch (InvalidPrinterException)
                {
                    result = false;
                }
            }
            else
            {
                return false;
            }

            return result;
        }

        internal static bool IsPrinterInstalled(PrinterSettings printerSettings)
        {
            // The printing interface must be available before PrinterSettings.IsValid is
            // consulted.
            if (!PrintEngineUtilities.IsPrinterInterfaceAvailable())
            {
                return false;
            }

            return (printerSettings.IsValid);
        }
        #endregion private methods

        #region ICmSerializable Members

        public void ReadFrom(ICmSerializationSource source)
        {
            string printerSettingsString;
            // Reads the Base64 string under the same key WriteTo uses.
            source.ReadString("PrinterSettings", out printerSettingsString, true);
            PrinterSettings printerSettings = PrinterSettingsSerializer.ConvertFromBase64(printerSettingsString, true);
            // Applies the loaded settings without overriding any sheet's page settings; a false
            // result is ignored, leaving the previous settings in place.
            WritePrinterSettings(printerSettings, OverwritePageSettings.None);
        }

        public void WriteTo(ICmSerializationTarget target)
        {
            // Only m_PrinterSettings is saved; the printer name is restored from it on load.
            string printerSettings = PrinterSettingsSerializer.ConvertToBase64(m_PrinterSettings);
            target.WriteString("PrinterSettings", printerSettings);           
        }

        #endregion  ICmSerializable Members

        #region ICmFormattedSerializable Members

        /// <summary>
        /// Lists the settings as localized display names with culture-formatted values for property
        /// views; none of this is read back.
        /// </summary>
        public void WriteTo(ICmFormattedSerializationTarget target)
        {
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PrinterName_DisplayName, this.PrinterName);
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_Collate_DisplayName, this.m_PrinterSettings.Collate.ToString(System.Globalization.CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_Copies_DisplayName, this.m_PrinterSettings.Copies.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_Duplex_DisplayName, this.m_PrinterSettings.Duplex.ToString());
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_FromPage_DisplayName, this.m_PrinterSettings.FromPage.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_ToPage_DisplayName, this.m_PrinterSettings.ToPage.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PrintToFile_DisplayName, this.m_PrinterSettings.PrintToFile.ToString(CultureInfo.CurrentCulture));
            string printFileName = string.Empty;
            // The file name is shown only when printing to file, otherwise an empty value is
            // written.
            if (m_PrinterSettings.PrintToFile)
            {
                printFileName = this.m_PrinterSettings.PrintFileName;
            }
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PrintFileName_DisplayName, printFileName);
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_Color_DisplayName, this.m_PrinterSettings.DefaultPageSettings.Color.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PaperSize_DisplayName, this.m_PrinterSettings.DefaultPageSettings.PaperSize.PaperName);
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PaperSource_DisplayName, this.m_PrinterSettings.DefaultPageSettings.PaperSource.SourceName);
            // Shown as "(X,Y)", e.g. a 600 by 600 dpi resolution becomes "(600,600)".
            target.WriteProperty(SpreadsheetControlResources.PrinterSettings_PrinterResolution_DisplayName, "(" + this.m_PrinterSettings.DefaultPageSettings.PrinterResolution.X + "," + this.m_PrinterSettings.DefaultPageSettings.PrinterResolution.Y + ")");       
        }                

        #endregion ICmFormattedSerializable Members

        #region IDisposable Members

        /// <summary>
        /// Implemented explicitly, so callers must go through IDisposable; later calls do nothing
        /// because the handle is zeroed after freeing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (m_hDevMode != IntPtr.Zero)
            {
                NativeMethods.GlobalFree(m_hDevMode);
                m_hDevMode = IntPtr.Zero;
            }
        }
        #endregion IDisposable Members
    }
}
