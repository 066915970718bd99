using System;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// This class holds a copy of the cell values or formulas (in contrast to display value)
    /// and their original format code.
    /// </summary>
    internal class SavedCellValue
    {
        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <value>The range.</value>
        public CellRange Range
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the cell values or formulas together with their format code Id.
        /// </summary>
        /// <value>The cell values or formulas together with their format code Id.</value>
        public Tuple<object, Int16>[] Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SavedCellValue"/> class.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="data">The data (value or formula + format code Id).</param>
        public SavedCellValue(CellRange range, Tuple<object, Int16>[] data)
        {
            // Each Data entry pairs a raw value or formula with its format code Id; the array is
            // stored as given.
            Range = range;
            Data = data;
        }
    }
}
