using System;
using Mivotor.Common.Controls;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Represents the cell range clipboard content.
    /// </summary>
    public class CellRangeContent
    {
        #region Fields

        private CellRange m_CellRange;
        private CellRangeAttributes m_CellAttributes;
        private SavedCellAlignments m_CellAlignments;
        private SavedCellFormats m_CellFormats;
        private SavedCellValue m_CellValue;

        #endregion
        #region Construction
        /// <summary>
        /// Cotr.
        /// </summary>
        /// <param name="range">The block of cells.</param>
        /// <param name="cellAttributes">The cell range attributes.</param>
        /// <param name="cellAlignments">The cell range alignments.</param>
        /// <param name="cellFormats">The cell range formats.</param>
        /// <param name="cellValue">The cell range values.</param>
        internal CellRangeContent(CellRange range, CellRangeAttributes cellAttributes,
                                  SavedCellAlignments cellAlignments, SavedCellFormats cellFormats,
                                  SavedCellValue cellValue)
        {
            // The content keeps references to the objects passed in; none of them is copied.
            m_CellRange = range;
            m_CellAttributes = cellAttributes;
            m_CellAlignments = cellAlignments;
            m_CellFormats = cellFormats;
            m_CellValue = cellValue;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Block of cells.
        /// </summary>
        public CellRange Range
        {
            get { return m_CellRange; }
        }

        /// <summary>
        /// The cell range attributes.
        /// </summary>
        internal CellRangeAttributes CellAttributes
        {
            get { return m_CellAttributes; }
        }

        /// <summary>
        /// The cell range alignments.
        /// </summary>
        internal SavedCellAlignments CellAlignments
        {
            get { return m_CellAlignments; }
        }

        /// <summary>
        /// The cell range formats.
        /// </summary>
        internal SavedCellFormats CellFormats
        {
            get { return m_CellFormats; }
        }

        /// <summary>
        /// The cell range values.
        /// </summary>
        internal SavedCellValue CellValue
        {
            get { return m_CellValue; }
        }

        #endregion
    }
}
