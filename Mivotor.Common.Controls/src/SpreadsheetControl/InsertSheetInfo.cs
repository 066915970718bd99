namespace Mivotor.Common.Controls.SpreadsheetControl {
    /// <summary>
    /// A class representing Information about the newly inserted sheet.
    /// </summary>
    public class InsertSheetInfo {
        /// <summary>
        /// Gets the insert option.
        /// </summary>
        public InsertSheetOption InsertOption { get; private set; }

        /// <summary>
        /// Gets the existing sheet where the contents is copied from after the sheet has been inserted.
        /// </summary>
        public string ExistingSheet { get; private set; }

        /// <summary>
        /// Gets the name of the sheet to be inserted.
        /// </summary>
        public string SheetName { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="insertOption">Indicates what charsheet content to be inserted.</param>
        /// <param name="existingSheet">The name of existing sheet- only used when insertOption is InsertSheetOption.CopyOfExistingSheet.</param>
        /// <param name="sheetName">The name of the sheet to be inserted.</param>
        public InsertSheetInfo(InsertSheetOption insertOption, string existingSheet, string sheetName) {
            this.InsertOption = insertOption;
            // ExistingSheet is stored only for CopyOfExistingSheet; for any other option it stays
            // null even when a name is passed, so callers can test it for null instead of
            // rechecking the option.
            if (insertOption == InsertSheetOption.CopyOfExistingSheet) {
                this.ExistingSheet = existingSheet;
            }
            // SheetName is stored as given, with no check for null, empty or duplicate names.
            this.SheetName = sheetName;
        }
    }    
}
