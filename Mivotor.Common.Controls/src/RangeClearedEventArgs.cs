using System;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Range Cleared Handle EventArgs
    /// </summary>
    public class RangeClearedEventArgs : EventArgs
    {
        /// <summary>
        /// These fields are set only by the constructor, so the event data cannot change after it
        /// is raised.
        /// </summary>
        CellRange m_ClearedRange;
        ClearOption m_ClearOption;
        SpreadsheetControl.CellRangeContent m_ClearedCellRangeContent;

        /// <summary>
        /// RangeClearedEventArgs Ctor
        /// </summary>
        public RangeClearedEventArgs(CellRange range,
            ClearOption clearOption, SpreadsheetControl.CellRangeContent clearedCellRangeContent)
        {
            // The arguments are stored as given, with no null check.
            this.m_ClearedRange = range;
            this.m_ClearOption = clearOption;
            // Holds the cell content from before the clear, so a handler can see what was removed.
            this.m_ClearedCellRangeContent = clearedCellRangeContent;
        }

        /// <summary>
        /// CellRange that has been cleared
        /// </summary>
        /// <remarks>Range is a 0-based index.</remarks>
        public CellRange ClearedRange
        {
            get { return m_ClearedRange; }
        }

        /// <summary>
        /// The clear type
        /// </summary>
        public ClearOption ClearOption
        {
            get { return m_ClearOption; }
        }

        /// <summary>
        /// ClearedCellRangeContent
        /// </summary>
        public SpreadsheetControl.CellRangeContent ClearedCellRangeContent
        {
            get { return m_ClearedCellRangeContent; }
        }
    }
}
