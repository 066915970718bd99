using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// This class holds page break infos.
    /// </summary>
    public class PageBreakInfo
    {
        /// <summary>
        /// Gets the row page breaks. (index starts at 0)
        /// </summary>
        /// <value>The row page breaks.</value>
        public IEnumerable<int> RowPageBreaks
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the column page breaks. (index starts at 0)
        /// </summary>
        /// <value>The column page breaks.</value>
        public IEnumerable<int> ColumnPageBreaks
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageBreakInfo"/> class.
        /// </summary>
        /// <param name="rowPageBreaks">The row page breaks (index starting at 0).</param>
        /// <param name="columnPageBreaks">The column page breaks (index starting at 0).</param>
        public PageBreakInfo(IEnumerable<int> rowPageBreaks, IEnumerable<int> columnPageBreaks)
        {
            // The sequences are stored as given, so later changes to them show through these
            // properties.
            RowPageBreaks = rowPageBreaks;
            ColumnPageBreaks = columnPageBreaks;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageBreakInfo"/> class.
        /// </summary>
        /// <param name="xml">The XML of the page breaks.</param>
        /// <exception cref="FormatException">At least one of the elements was recognized as not being 
        /// in the correct format for the XML to deserialize correctly.</exception>
        internal PageBreakInfo(string xml)
        {
            // Expects comma-separated 1-based numbers inside PageBreaks/Rows and PageBreaks/Cols;
            // "3,7" gives indexes 2 and 6.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            var rowPageBreaks = new List<int>();
            var pageBreaksRows = doc.SelectSingleNode("PageBreaks/Rows");
            if (pageBreaksRows != null)
            {
                var childRows = pageBreaksRows.FirstChild;
                // A missing element or empty text leaves the list empty instead of failing.
                if (childRows != null && !string.IsNullOrEmpty(childRows.Value))
                {
                    string rows = childRows.Value;
                    string[] rowList = rows.Split(',');
                    foreach (string row in rowList)
                    {
                        // Subtract 1 from the row number to get a 0-based index.
                        rowPageBreaks.Add(Convert.ToInt32(row) - 1);
                    }
                }
            }

            var columnPageBreaks = new List<int>();
            var pageBreaksCols = doc.SelectSingleNode("PageBreaks/Cols");
            if (pageBreaksCols != null)
            {
                var childColumns = pageBreaksCols.FirstChild;
                if (childColumns != null && !string.IsNullOrEmpty(childColumns.Value))
                {
                    string columns = childColumns.Value;
                    string[] columnList = columns.Split(',');
                    foreach (string column in columnList)
                    {
                        // Subtract 1 from the column number to get a 0-based index.
                        columnPageBreaks.Add(Convert.ToInt32(column) - 1);
                    }
                }
            }

            // Both lists are set only after both parsed, so a failure leaves no partly built
            // instance.
            RowPageBreaks = rowPageBreaks;
            ColumnPageBreaks = columnPageBreaks;
        }
    }
}
