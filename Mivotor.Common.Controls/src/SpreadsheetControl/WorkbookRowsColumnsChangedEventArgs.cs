namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Workbook-level RowsColumnsChanged event data: the sheet and the sheet's own event data.
    /// </summary>
    public class WorkbookRowsColumnsChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// WorkbookRowsColumnsChangedEventArgs Ctor
        /// </summary>
        public WorkbookRowsColumnsChangedEventArgs(ISheet sheet, SheetChangedEventArgs sheetChangedEventArgs)
        {
            Sheet = sheet;
            SheetChangedEventArgs = sheetChangedEventArgs;
        }

        /// <summary> The sheet whose rows or columns changed </summary>
        public ISheet Sheet { get; private set; }

        /// <summary> The sheet's event data </summary>
        public SheetChangedEventArgs SheetChangedEventArgs { get; private set; }
    }
}
