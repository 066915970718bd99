using System;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Row height changed event args.
    /// </summary>
    public class RowHeightChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the row range that has been changed.
        /// </summary>
        public CellRange Range
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RowHeightChangedEventArgs"/> class.
        /// </summary>
        /// <param name="range">The row range that has been changed.</param>
        public RowHeightChangedEventArgs(CellRange range)
        {
            // Holds the row range passed by the raiser, unchanged.
            Range = range;
        }
    }
}
