/*
 * Exposes the palette of the wrapped AxF1Book as a fixed table of 56 colors addressed by
 * zero-based index. The indexer maps each index to the workbook's one-based palette entry,
 * reversing red and blue on writes, and the Palette property reads or writes the whole table by
 * looping over that indexer.
 */
using System;
using System.Drawing;
using AxCM7RE;

namespace Mivotor.Common.Controls.SpreadsheetControl {
    class FormulaOneColorTable : ISpreadSheetColorTable {
        #region constants
        /// <summary>
        /// Bounds the indexer and fixes the exact length the Palette setter accepts.
        /// </summary>
        private const int FORMULA_ONE_COLOR_TABLE_SIZE = 56;
        #endregion constants

        #region data members
        private AxF1Book m_WorkBook;
        #endregion data members

        #region constructor
        public FormulaOneColorTable(AxF1Book workBook) {
            if (workBook == null) {
                throw new ArgumentNullException("workBook");
            }
            this.m_WorkBook = workBook;
        }
        #endregion constructor

        #region ISpreadSheetColorTable Members
        /// <summary>
        /// The spreadshee supports at most 56 custom colors for datapoints.
        /// </summary>
        public int Count {
            get { return FORMULA_ONE_COLOR_TABLE_SIZE; }
        }

        public Color this[int colorIndex] {
            get {
                if (this.Count < 1) {
                    throw new NotSupportedException();
                }
                if ((colorIndex < 0) || (colorIndex >= this.Count)) {
                    throw new IndexOutOfRangeException();
                }
                // Zero-based index 0 reads workbook entry 1, and index 55 reads entry 56.
                return this.m_WorkBook.get_PaletteEntry(colorIndex + 1);
            }
            set {
                if (this.Count < 1) {
                    throw new NotSupportedException();
                }
                if ((colorIndex < 0) || (colorIndex >= this.Count)) {
                    throw new IndexOutOfRangeException();
                }
                // Red and blue trade places and alpha becomes 255, so pure red (255,0,0) is packed
                // as 0xFF0000FF, with red in the lowest byte.
                uint packedColor = (uint)Color.FromArgb(value.B, value.G, value.R).ToArgb();
                this.m_WorkBook.set_PaletteEntry(colorIndex + 1, packedColor);
            }
        }

        public Color[] Palette {
            get {
                int size = this.Count;
                if (size < 1) {
                    throw new NotSupportedException();
                }
                Color[] palette = new Color[size];
                for (int i = 0; i < size; i++) {
                    // Going through the indexer gives every slot the same bounds check and
                    // one-based shift.
                    palette[i] = this[i];
                }
                return palette;
            }
            set {
                int size = this.Count;
                if (size < 1) {
                    throw new NotSupportedException();
                }
                if (value.Rank != 1) {
                    throw new ArgumentException();
                }
                // Only a full replacement is accepted: an array of any length other than 56 is
                // rejected before any entry is written.
                if (value.GetLength(0) != size) {
                    throw new ArgumentException();
                }
                for (int i = 0; i < size; i++) {
                    this[i] = value[i];
                }
            }
        }
        #endregion ISpreadSheetColorTable Members


    }
}
