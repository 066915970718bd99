using System;
using Mivotor.Common.Controls;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Arguments used to notify that a range of cells have changed.
    /// </summary>
    public class CellRangeEventArgs : EventArgs
    {
        #region Cotr.

        /// <summary>
        /// Cotr.
        /// </summary>
        /// <param name="cellRange">The changed cell range.</param>
        public CellRangeEventArgs(CellRange cellRange)
        {
            // Handlers can rely on CellRange never being null.
            if (cellRange == null)
            {
                throw new ArgumentNullException("cellRange");
            }
            this.CellRange = cellRange;
        }
        #endregion
        #region Properties        

        /// <summary>
        /// The cell range.
        /// </summary>
        public CellRange CellRange { get; private set; }

        #endregion
    }
}
