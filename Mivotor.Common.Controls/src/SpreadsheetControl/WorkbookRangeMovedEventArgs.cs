namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Workbook-level RangeMoved event data: the sheet and the sheet's own event data, shared so
    /// that a Cancel set by a workbook subscriber is read back through the same instance.
    /// </summary>
    public class WorkbookRangeMovedEventArgs : System.EventArgs
    {
        /// <summary>
        /// WorkbookRangeMovedEventArgs Ctor
        /// </summary>
        public WorkbookRangeMovedEventArgs(ISheet sheet, RangeMovedEventArgs rangeMovedEventArgs)
        {
            Sheet = sheet;
            RangeMovedEventArgs = rangeMovedEventArgs;
        }

        /// <summary> The sheet whose range was moved </summary>
        public ISheet Sheet { get; private set; }

        /// <summary> The sheet's event data </summary>
        public RangeMovedEventArgs RangeMovedEventArgs { get; private set; }
    }
}
