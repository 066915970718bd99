using System;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Row visible changed event args.
    /// </summary>
    public class RowsVisibilityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the first row index that has been changed.
        /// </summary>
        public Int32 FirstRow
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the number of rows that have been changed, starting from 
        /// <see cref="FirstRow"/>.
        /// </summary>
        public Int32 NumberOfRows
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets a value indicating whether the rows are visible.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if rows are visible; otherwise, <c>false</c>.
        /// </value>
        public Boolean RowsVisible
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RowsVisibilityChangedEventArgs"/> class.
        /// </summary>
        /// <param name="firstRow">The first row.</param>
        /// <param name="numberOfRows">The number of rows.</param>
        /// <param name="rowsVisible">if set to <c>true</c> the changed rows are visible.</param>
        public RowsVisibilityChangedEventArgs(Int32 firstRow, Int32 numberOfRows, Boolean rowsVisible)
        {
            // FirstRow and NumberOfRows describe one contiguous block, and RowsVisible applies to
            // every row in it.
            FirstRow = firstRow;
            NumberOfRows = numberOfRows;
            RowsVisible = rowsVisible;
        }
    }
}
