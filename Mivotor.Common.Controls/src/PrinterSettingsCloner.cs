using System;

namespace Mivotor.Common.Controls
{

    /// <summary>
    /// A utility class to help clone the printer settings
    /// </summary>
    public class PrinterSettingsCloner
    {
        /// <summary>
        /// Clone a printer settings
        /// </summary>
        public static System.Drawing.Printing.PrinterSettings ClonePrinterSettings(System.Drawing.Printing.PrinterSettings printerSettings)
        {
            //Get Pointer to Hdevmode of a PrinterSettings
            IntPtr hDevmode = printerSettings.GetHdevmode();

            // Copying Values of PrinterSettings.DefaultPageSettings into Hdevmode.
            printerSettings.DefaultPageSettings.CopyToHdevmode(hDevmode);

            //Get Pointer to Hdevname of a PrinterSettings
            IntPtr hDevname = printerSettings.GetHdevnames();

            //Create New PrinterSettings
            System.Drawing.Printing.PrinterSettings newPrinterSettings =
                new System.Drawing.Printing.PrinterSettings();

            //Assign Printer Name
            newPrinterSettings.PrinterName = printerSettings.PrinterName;

            //Set Hdevnames to New PrinterSettings
            newPrinterSettings.SetHdevnames(hDevname);

            //Set Hdevmode to New PrinterSettings
            newPrinterSettings.SetHdevmode(hDevmode);

            //Set Hdevmode to New PrinterSettings.DefaultPageSettings
            newPrinterSettings.DefaultPageSettings.SetHdevmode(hDevmode);

            // Free Pointer
            NativeMethods.GlobalFree(hDevmode);
            // GetHdevmode and GetHdevnames hand back global memory the caller must release; the
            // new settings keep their own copies made by the Set calls above.
            NativeMethods.GlobalFree(hDevname);

            //Return New PrinterSettings
            return newPrinterSettings;
        }
    }

}
