using System;
using System.Globalization;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Extension methods for IWorkbook.
    /// </summary>
    public static class IWorkbook_Extensions
    {
        /// <summary>
        /// Checks sheet name.
        /// </summary>
        /// <param name="workbook">IWorkbook object.</param>
        /// <param name="sheetName">Sheet name.</param>
        /// <param name="sheetToIgnore">The sheet to ignore.</param>
        /// <param name="strErrorMessage">Out. Error message.</param>
        /// <returns>Returns true if the new sheet name is valid. Otherwise, false.</returns>
        public static bool CheckSheetName(this IWorkbook workbook, string sheetName, ISheet sheetToIgnore, out string strErrorMessage)
        {
            // Null is treated as empty.
            if (string.IsNullOrEmpty(sheetName))
            {
                strErrorMessage = "Empty sheet name is not allowed";
                return false;
            }
            else if (sheetName.Contains("!"))
            {
                strErrorMessage = String.Format(CultureInfo.CurrentCulture,
                                                    SpreadsheetControlResources.InvalidSheetNameCharacter, "!");
                return false;
            }
            else if (sheetName.Contains(":"))
            {
                strErrorMessage = String.Format(CultureInfo.CurrentCulture,
                                                    SpreadsheetControlResources.InvalidSheetNameCharacter, ":");
                return false;
            }
            else
            {
                // Names are compared case-insensitively under the current culture, so "Sheet1" and
                // "sheet1" collide.
                foreach (ISheet sheet in workbook.Sheets)
                {
                    // Reference comparison lets a sheet being renamed keep its own name.
                    if (sheet != sheetToIgnore)
                    {
                        if (sheet.Name.Equals(sheetName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            strErrorMessage = SpreadsheetControlResources.SheetNameIsAlreadyInUse;
                            return false;
                        }
                    }
                } 
            }

            strErrorMessage = string.Empty;

            return true;
        }

        /// <summary>
        /// Creates a unique sheet name based on a preferred sheet name (for instance a value submitted by 
        /// the user)
        /// </summary>
        /// <param name="workbook">The workbook the sheet belongs to.</param>
        /// <param name="preferredName">The preferred sheet name.</param>
        /// <returns>A sheet name that is unique within the workbook.</returns>
        public static string CreateUniqueSheetName(this IWorkbook workbook, string preferredName)
        {
            // Turns a preferred name into one not used by any sheet, appending " (n)" with the
            // first free n starting at 1.
            int posStartOfCounter;
            int posEndOfCounter;
            string oldCounter;

            // remove counter added from a previous name
            if (preferredName.EndsWith(")", StringComparison.Ordinal))
            {
                posStartOfCounter = preferredName.LastIndexOf("(", StringComparison.Ordinal);
                posEndOfCounter = preferredName.LastIndexOf(")", StringComparison.Ordinal);

                if (posStartOfCounter >= 0)
                {
                    oldCounter = preferredName.Substring(posStartOfCounter + 1,
                                                         posEndOfCounter - posStartOfCounter - 1);

                    int _counter;
                    // Non-numeric brackets such as "Run (a)" are kept as part of the name.
                    if (int.TryParse(oldCounter, out _counter))
                    {
                        // One space before the bracket is dropped, so "Data (3)" yields "Data".
                        int nameLength = posStartOfCounter > 0 && preferredName[posStartOfCounter - 1] == ' '
                                             ? posStartOfCounter - 1
                                             : posStartOfCounter;
                        preferredName = preferredName.Substring(0, nameLength);
                    }
                }
            }

            string uniqueSheetName = preferredName;
            bool unique = false;
            int counter = 0;

            // Each collision restarts the scan over all sheets with the next counter; with "Data"
            // and "Data (1)" taken the result is "Data (2)".
            while (!unique)
            {
                unique = true;

                foreach (ISheet sheet in workbook.Sheets)
                {
                    if (sheet.Name.Equals(uniqueSheetName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        unique = false;

                        counter++;
                        uniqueSheetName = preferredName + " (" + counter + ")";
                        break;
                    }
                }
            }

            return uniqueSheetName;
        }
    }
}
