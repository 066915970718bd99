using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Represents a rectangle on the cell grid.
    /// An instance of this class is immutable and can be shared by multiple clients.
    /// </summary>
    [CmDataContract]
    public class CellRange
    {
        #region Constants

        /// <summary>The previously defined minimal value for (zero-based) top/left coordinates.</summary>
        public const int MinTop = -65535;

        /// <summary>The previously defined minimal value for (zero-based) top/left coordinates.</summary>
        public const int MinLeft = -65535;

        /// <summary>The previously defined maximum value for (zero-based) bottom coordinate.</summary>
        public const int MaxBottom = 65535;

        /// <summary>The previously defined maximum value for (zero-based) right coordinate.</summary>
        public const int MaxRight = 65535;

        #endregion  // Constants

        #region Construction

        /// <summary>
        /// Private default constructor needed by data contract deserializer.
        /// </summary>
        private CellRange()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CellRange class from the one-cell specification.
        /// </summary>
        /// <param name="left">The zero-based index of the column in the left-most border of the range.</param>
        /// <param name="top">The zero-based index of the row in the top-most border of the range.</param>
        public CellRange(int left, int top)
            : this(left, top, left, top)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CellRange class from its rectangle specification.
        /// </summary>
        /// <param name="left">The zero-based index of the column in the left-most border of the range.</param>
        /// <param name="top">The zero-based index of the row in the upper-most border of the range.</param>
        /// <param name="right">The zero-based index of the column in the right-most border of the range.</param>
        /// <param name="bottom">The zero-based index of the column in the bottom-most border of the range.</param>
        public CellRange(int left, int top, int right, int bottom)
        {
            // Only the lower bounds of left and top are checked against the minimum; right and
            // bottom are checked against the maximum further down, after the ordering checks.
            if (left < MinLeft)
            {
                throw new ArgumentException("The left column is lower than the minimum value.");
            }
            if (top < MinTop)
            {
                throw new ArgumentException("The top row is lower than the minimum value.");
            }
            // Equal bounds are allowed, so a single cell has right == left and bottom == top and a
            // width and height of 1.
            if (right < left)
            {
                throw new ArgumentException("The right column is lower than the left column");
            }
            if (bottom < top)
            {
                throw new ArgumentException("The bottom row is lower than the top row");
            }
            if (bottom > MaxBottom)
            {
                throw new ArgumentException("The bottom row pass the maximum value");
            }
            if (right > MaxRight)
            {
                throw new ArgumentException("The right column pass the maximum value");
            }
            m_Left = left;
            m_Top = top;
            m_Right = right;
            m_Bottom = bottom;
        }

        /// <summary>
        /// Constructs a CellRange instance from a non-empty list of cell ranges.
        /// </summary>
        /// <param name="ranges">The non-empty list of cell ranges.</param>
        public CellRange(IList<CellRange> ranges)
        {
            // Throws ArgumentException on an empty list; a list with one distinct range yields a
            // plain range with no subranges.
            InitializeCellRange(ranges);
        }

        /// <summary>
        /// Constructs a CellRange instance from a cell address specification.
        /// </summary>
        /// <param name="cellAdress">The address specification (e.g. "$F$3", or "$F$3:$G4").</param>
        /// <exception cref="FormatException">If cell adress has a wrong format.</exception>
        public CellRange(string cellAdress)
        {
            // Regions are separated by ';'. For "$A$1;$C$3:$D$4" the loop parses "$A$1" and then
            // "$C$3:$D$4", and the result holds two subranges.
            IList<CellRange> ranges = new List<CellRange>();
            // Upper-casing lets lower-case column letters parse, because the column conversion
            // counts letters from 'A'.
            cellAdress = cellAdress.ToUpper();
            var separatorIndex = 0;
            int newIndex;

            do
            {
                newIndex = cellAdress.IndexOf(";", separatorIndex, StringComparison.Ordinal);
                string region;
                // The test is "> 0", not ">= 0", so a ';' at index 0 is not treated as a separator
                // and the whole remaining text is parsed as one region.
                if (newIndex > 0)
                {
                    region = cellAdress.Substring(separatorIndex, newIndex - separatorIndex);
                    separatorIndex = newIndex + 1;
                }
                else
                {
                    region = cellAdress.Substring(separatorIndex);
                }

                // Parse errors propagate from here, so a malformed region throws instead of being
                // skipped.
                int[] res = ConvertCellRangeFromCellAdressFormat(region);
                ranges.Add(new CellRange(res[0], res[1], res[2], res[3]));

            } while (newIndex > 0);
            InitializeCellRange(ranges);
        }

        /// <summary>
        /// Clones another CellRange instance.
        /// </summary>
        /// <param name="cellRange">The CellRange instance to clone.</param>
        public CellRange(CellRange cellRange)
        {
            // The subrange list stays empty unless the source has more than one subrange, so a
            // one-subrange source is copied as a plain rectangle.
            Update(cellRange);
        }

        #endregion  // Construction

        #region Properties

        /// <summary>
        /// Gets the zero-based index of the column in the left-most border of the range.
        /// </summary>
        public int Left
        {
            get { return m_Left; }
        }

        /// <summary>
        /// Gets the zero-based index of the row in the top-most border of the range.
        /// </summary>
        public int Top
        {
            get { return m_Top; }
        }

        /// <summary>
        /// Gets the zero-based index of the column in the right-most border of the range.
        /// </summary>
        public int Right
        {
            get { return m_Right; }
        }

        /// <summary>
        /// Gets the zero-based index of the row in the bottom-most border of the range.
        /// </summary>
        public int Bottom
        {
            get { return m_Bottom; }
        }

        /// <summary>
        /// Gets the number of rows included in the cell range.
        /// </summary>
        public int Height
        {
            // Both bounds are inclusive: Top 2 and Bottom 4 give a height of 3.
            get { return Bottom - Top + 1; }
        }

        /// <summary>
        /// Gets the number of columns included in the cell range.
        /// </summary>
        public int Width
        {
            get { return Right - Left + 1; }
        }

        /// <summary>
        /// Gets the collection of subrages in the cell range.
        /// </summary>
        public IEnumerable<CellRange> SubRanges
        {
            get
            {
                return m_SubRanges;
            }
        }

        /// <summary>
        /// Gets the number of subranges of the cell range.
        /// </summary>
        public int NumberOfSubRanges
        {
            get
            {
                return m_SubRanges.Count;
            }
        }

        /// <summary>
        /// Gets the string representation of the cell range in the cell address format (e.g. "$F$3", or "$F$3:$G4").
        /// </summary>
        public string Adress
        {
            get
            {
                var buf = new StringBuilder();

                // A plain rectangle has no subranges and writes its own bounds; a multi-part range
                // writes only its parts, joined by ';'.
                if (NumberOfSubRanges > 0)
                {
                    int i = 0;
                    foreach (CellRange range in SubRanges)
                    {
                        if (i > 0)
                        {
                            buf.Append(";");
                        }
                        buf.Append(ConvertToCellAdressFormat(range.Left, range.Top, range.Right, range.Bottom));
                        i++;
                    }
                }
                else
                {
                    buf.Append(ConvertToCellAdressFormat(Left, Top, Right, Bottom));
                }
                return buf.ToString();
            }
        }

        #endregion  // Properties

        #region Methods

        /// <summary>
        /// Initializes a new cell range from a non-empty list of cell ranges.
        /// </summary>
        /// <param name="ranges">The non-empty list of cell ranges to use to initialize a new cell range.</param>
        private void InitializeCellRange(IList<CellRange> ranges)
        {
            // Callers rely on this check, since the constructors that take a list have no other
            // fallback for empty input.
            if (ranges.Count == 0)
            {
                throw new ArgumentException("List of cell ranges is empty");
            }

            // Duplicates are removed before counting, so two equal ranges collapse into one plain
            // range with no subranges.
            if (ranges.Count > 1)
            {
                // Remove duplicates in the list, and sort by Top coordinate.
                var sortedRanges = SortAndRemoveDuplicates(ranges);

                // With more than one distinct range, the outer bounds become the bounding box of
                // all subranges. For $A$1 and $C$3:$D$4 the box is left 0, top 0, right 3, bottom
                // 3.
                if (sortedRanges.Count > 1)
                {
                    // Save subranges.
                    m_SubRanges = sortedRanges;

                    // Compute left boundary.
                    int left = m_SubRanges[0].Left;
                    foreach (CellRange range in SubRanges)
                    {
                        if (range.Left < left)
                        {
                            left = range.Left;
                        }
                    }
                    // Single ranges may have negative coordinates down to MinLeft and MinTop, but
                    // a multi-part range must start at column 0 or later and row 0 or later.
                    if (left < 0)
                    {
                        throw new ArgumentException("The left column is lower than 0");
                    }
                    m_Left = left;

                    // Compute top boundary.
                    int top = m_SubRanges[0].Top;
                    foreach (CellRange range in SubRanges)
                    {
                        if (range.Top < top)
                        {
                            top = range.Top;
                        }
                    }
                    if (top < 0)
                    {
                        throw new ArgumentException("The top row is lower than 0");
                    }
                    m_Top = top;

                    // Compute right boundary.
                    int right = m_SubRanges[0].Right;
                    foreach (CellRange range in SubRanges)
                    {
                        if (range.Right > right)
                        {
                            right = range.Right;
                        }
                    }
                    if (right < left)
                    {
                        throw new ArgumentException("The right column is lower than the left column");
                    }
                    if (right > MaxRight)
                    {
                        throw new ArgumentException("The right column pass the maximum value");
                    }

                    m_Right = right;

                    // Compute bottom boundary.
                    int bottom = m_SubRanges[0].Bottom;
                    foreach (CellRange range in SubRanges)
                    {
                        if (range.Bottom > bottom)
                        {
                            bottom = range.Bottom;
                        }
                    }
                    if (bottom < 0)
                    {
                        throw new ArgumentException("The bottom row is lower than the top row");
                    }
                    if (bottom > MaxBottom)
                    {
                        throw new ArgumentException("The bottom row pass the maximum value");
                    }
                    m_Bottom = bottom;
                    return;
                }
                // Reached only when every entry was a duplicate of one range, so the list now
                // holds exactly one item.
                ranges = sortedRanges;
            }

            if (ranges.Count == 1)
            {
                CellRange range = ranges[0];
                m_Left = range.Left;
                m_Top = range.Top;
                m_Right = range.Right;
                m_Bottom = range.Bottom;
            }
        }

        /// <summary>
        /// Gets the cell range constituting the intersection between this range and the specified rectangle.
        /// </summary>
        /// <param name="otherRange">The cell range to intersect.</param>
        /// <returns>The intersection range.  If there's no overlap, null.</returns>
        public CellRange Intersect(CellRange otherRange)
        {
            return Intersect(otherRange.Left, otherRange.Top, otherRange.Right, otherRange.Bottom);
        }

        /// <summary>
        /// Gets the cell range constituting the intersection between this range and the specified rectangle.
        /// </summary>
        /// <param name="minLeft">The zero-based index of the column in the left-most border of the intersecting rectangle.</param>
        /// <param name="minTop">The zero-based index of the row in the top-most border of the intersecting rectangle.</param>
        /// <param name="maxRight">The zero-based index of the column in the right-most border of the intersecting rectangle.</param>
        /// <param name="maxBottom">The zero-based index of the column in the bottom-most border of the intersecting rectangle.</param>
        /// <returns>The intersection range.   If there's no overlap, null.</returns>
        public CellRange Intersect(int minLeft, int minTop, int maxRight, int maxBottom)
        {
            // An inverted rectangle never overlaps anything, so null is returned straight away.
            if ((maxRight < minLeft) || (maxBottom < minTop))
                return null;

            int subcount = NumberOfSubRanges;
            if (subcount < 1)
            {
                // Clamp each side to the tighter bound. For B2:D5 intersected with C1:F3 the
                // result is C2:D3.
                int left = Math.Max(Left, minLeft);
                int right = Math.Min(Right, maxRight);
                int top = Math.Max(Top, minTop);
                int bottom = Math.Min(Bottom, maxBottom);

                if ((right >= left) && (bottom >= top))
                    return new CellRange(left, top, right, bottom);
                else
                    return null;
            }

            // Each subrange is clipped on its own and the surviving pieces form a new multi-part
            // range, so parts are kept separate and gaps between them are not filled in.
            List<CellRange> cr = new List<CellRange>();
            foreach (var subR in SubRanges)
            {
                var newR = subR.Intersect(minLeft, minTop, maxRight, maxBottom);
                if (newR != null)
                    cr.Add(newR);
            }
            if (cr.Count < 1)
                return null;
            else
                return new CellRange(cr);
        }

        /// <summary>
        /// Determines whether the cell range is included in the otherRange.
        /// </summary>
        /// <param name="otherRange">The cell range to intersect.</param>
        /// <returns>True if the cell range is included in the otherRange, otherwise false.</returns>
        public bool IsIncludedBy(CellRange otherRange)
        {
            // This compares only the outer bounding boxes; the subranges of either side are not
            // looked at.
            if (otherRange.Left <= this.Left && otherRange.Top <= this.Top &&
                otherRange.Right >= this.Right && otherRange.Bottom >= this.Bottom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a new cell range shifted with the specified horizontal and vertical movements.
        /// </summary>
        /// <param name="shiftHorizontal">The number of columns to shift this range with.</param>
        /// <param name="shiftVertical">The number of rows to shift this range from its current position.</param>
        /// <returns>The shifted cell range.  If the shift causes the range to go beyond the top or left borders, the intersection between there and the new range is the rsult.  If the shift sends the range out of the valid range, null is the result.</returns>
        public CellRange Shift(int shiftHorizontal, int shiftVertical)
        {
            return Shift(shiftHorizontal, shiftVertical, MinLeft, MaxRight, MinTop, MaxBottom);
        }

        /// <summary>
        /// Gets a new cell range shifted with the specified horizontal and vertical movements.
        /// </summary>
        /// <param name="shiftHorizontal">The number of columns to shift this range with.</param>
        /// <param name="shiftVertical">The number of rows to shift this range from its current position.</param>
        /// <param name="minLeft">Minimal value for column margin.</param>
        /// <param name="minTop">Minimal value for row margin.</param>
        /// <param name="maxRight">Maximal value for column margin.</param>
        /// <param name="maxBottom">Maximal value for row margin.</param>
        /// <returns>The shifted cell range.  If the shift causes the range to go beyond the top or left borders, the intersection between there and the new range is the rsult.  If the shift sends the range out of the valid range, null is the result.</returns>
        public CellRange Shift(int shiftHorizontal, int shiftVertical, int minLeft, int maxRight, int minTop, int maxBottom)
        {
            // A zero shift returns this same instance rather than a copy.
            if (shiftHorizontal == 0 && shiftVertical == 0)
                return this;

            // A single rectangle is moved and then clipped to the given bounds. With a minimum of
            // 0, shifting rows 2..5 by -4 gives rows 0..1; shifting rows 2..5 by -10 drops out
            // entirely and returns null.
            if (m_SubRanges.Count < 1)
            {
                int left = m_Left + shiftHorizontal;
                int right = m_Right + shiftHorizontal;
                int top = m_Top + shiftVertical;
                int bottom = m_Bottom + shiftVertical;

                if (!Clip1DRange(ref left, ref right, minLeft, maxRight) || !Clip1DRange(ref top, ref bottom, minTop, maxBottom))
                    return null;

                return new CellRange(left, top, right, bottom);
            }

            List<CellRange> cr = new List<CellRange>();
            foreach (CellRange range in m_SubRanges)
            {
                // Each subrange is shifted with the default bounds; the passed-in bounds are
                // applied only by the filter below.
                var shifted = range.Shift(shiftHorizontal, shiftVertical);
                if (shifted != null)
                {
                    // A shifted subrange is kept only if it lies wholly inside the grid, so partly
                    // clipped parts are dropped rather than trimmed.
                    if ((shifted.Top >= 0 && shifted.Left >= 0 && shifted.Bottom <= maxBottom && shifted.Right <= maxRight))
                    cr.Add(range.Shift(shiftHorizontal, shiftVertical));
                }
            }

            if (cr.Count < 1)
                return null;

            return new CellRange(cr);
        }

        /// <summary>
        /// Sorts the specified list of cell ranges, and removes duplicate ranges, leaving just one item each.
        /// </summary>
        /// <param name="ranges">The non-empty list of cell ranges to preprocess.</param>
        /// <returns>The ranges sorted meaningfully.</returns>
        private IList<CellRange> SortAndRemoveDuplicates(IList<CellRange> ranges)
        {
            // The list is kept ordered by Top. A new range goes before the first entry with a
            // greater Top, so ranges with equal Top keep their input order.
            IList<CellRange> sortedRanges = new List<CellRange>();
            bool toSkip;
            foreach (CellRange range in ranges)
            {
                toSkip = false;
                foreach (CellRange sortedRange in sortedRanges)
                {
                    // Comparing with Equals returns false if an item is not a CellRange.
                    if (sortedRange.Equals(range))
                    {
                        toSkip = true;
                        break;
                    }
                }
                if (toSkip)
                {
                    continue;
                }
                foreach (CellRange sortedRange in sortedRanges)
                {
                    if (range.Top < sortedRange.Top)
                    {
                        sortedRanges.Insert(sortedRanges.IndexOf(sortedRange), range);
                        break;
                    }
                }
                // Contains also uses Equals, so a range that was not inserted above is appended at
                // the end.
                if (!sortedRanges.Contains(range))
                {
                    sortedRanges.Add(range);
                }
            }
            return sortedRanges;
        }

        /// <summary>
        /// Converts the cell range into a list of cell ranges.
        /// </summary>
        /// <returns>The subranges, or a list holding just this range if it has none.</returns>
        public IList<CellRange> ConvertToList()
        {
            IList<CellRange> res;
            if (NumberOfSubRanges > 0)
            {
                // The returned list is a new list, so changing it does not change this range.
                res = new List<CellRange>(SubRanges);
            }
            else
            {
                res = new List<CellRange>();
                res.Add(this);
            }
            return res;
        }

        /// <summary>
        /// Sets the boundaries of this cell range from the specified cell range.
        /// </summary>
        public void Update(CellRange cellRange)
        {
            int count = cellRange.NumberOfSubRanges;
            if (count > 1)
            {
                // The subranges are re-initialised from the source, so the outer bounds are
                // recomputed from them.
                InitializeCellRange(cellRange.m_SubRanges);
            }
            else if (count == 1)
            {
                CellRange range = cellRange.SubRanges.First();
                m_SubRanges = new List<CellRange>();
                m_Left = range.Left;
                m_Top = range.Top;
                m_Right = range.Right;
                m_Bottom = range.Bottom;
            }
            else
            {
                m_SubRanges = new List<CellRange>();
                m_Left = cellRange.Left;
                m_Top = cellRange.Top;
                m_Right = cellRange.Right;
                m_Bottom = cellRange.Bottom;
            }
        }

        /// <summary>
        /// Test whether this instance is the same as the specified cell range.
        /// </summary>
        /// <param name="obj">The throw-away object.  Should be another cell range.</param>
        /// <returns>True if the same as the other cell range.</returns>
        public override bool Equals(object obj)
        {
            // A null or non-CellRange argument is never equal.
            var otherRange = obj as CellRange;
            if (otherRange == null)
            {
                return false;
            }

            // Compare without subranges first.
            if (Left != otherRange.Left || Right != otherRange.Right || Top != otherRange.Top || Bottom != otherRange.Bottom)
            {
                return false;
            }
            if (NumberOfSubRanges != otherRange.NumberOfSubRanges)
            {
                return false;
            }

            // Subranges are compared in order, position by position; their sorted order makes
            // equal ranges line up.
            if (NumberOfSubRanges > 0)
            {
                var itThis = SubRanges.GetEnumerator();
                var itOther = otherRange.SubRanges.GetEnumerator();
                while (itThis.MoveNext() && itOther.MoveNext())
                {
                    if (itThis.Current.Left != itOther.Current.Left || itThis.Current.Top != itOther.Current.Top ||
                        itThis.Current.Right != itOther.Current.Right || itThis.Current.Bottom != itOther.Current.Bottom)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Implements the GetHashCode function.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash is derived from the outer bounds, so two equal ranges get the same hash
            // code.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + m_Left;
                hash = hash * 31 + m_Top;
                hash = hash * 31 + m_Right;
                hash = hash * 31 + m_Bottom;
                return hash;
            }
        }

        /// <summary>
        /// Returns the string representation of the cell range.
        /// </summary>
        /// <returns>The string representation of this cell range.</returns>
        public override string ToString()
        {
            return Adress;
        }

        /// <summary>
        /// Converts the cell address format into the range of cell addresses format.
        /// </summary>
        /// <param name="cellAdress">The cell address with format like "$F$3"</param>
        /// <returns>Array of zero based indexes.</returns>
        private static int[] ConvertCellRangeFromCellAdressFormat(string cellAdress)
        {
            // Only the first ':' is used; the text after it is read as a single cell.
            int index = cellAdress.IndexOf(':');
            if (index > 0)
            {
                string left = cellAdress.Substring(0, index);
                string right = cellAdress.Substring(index + 1);
                int[] leftRes = ConvertCellFromCellAdressFormat(left);
                int[] rightRes = ConvertCellFromCellAdressFormat(right);
                return new int[] {leftRes[0], leftRes[1], rightRes[0], rightRes[1]};
            }
            else
            {
                int[] res = ConvertCellFromCellAdressFormat(cellAdress);
                return new int[] { res[0], res[1], res[0], res[1] };
            }
        }

        /// <summary>
        /// Converts the cell address format into zero based coordinates of the cell
        /// </summary>
        /// <param name="cellAdress">The cell address with format like "$F$3"</param>
        /// <returns>Pair of zero based coordinates of the cell</returns>
        private static int[] ConvertCellFromCellAdressFormat(string cellAdress)
        {
            int left, top;
            int index = cellAdress.IndexOf('$');
            if (index < 0)
            {
                throw new ArgumentException("Wrong adress format");
            }
            int index2 = cellAdress.IndexOf('$', index + 1);
            if (index2 < 0)
            {
                throw new ArgumentException("Wrong adress format");
            }
            // The column part lies between the first and the second '$'.
            string columnAdress = cellAdress.Substring(index + 1, index2 - index - 1);
            string rowAdress = cellAdress.Substring(index2 + 1);
            left = ConvertColumnFromCellAdressFormat(columnAdress) - 1;
            // Convert.ToInt32 throws FormatException on a row part that is not a number, and an
            // OverflowException on one that is too large.
            top = Convert.ToInt32(rowAdress) - 1;
            // Parsed addresses must be on the grid: columns and rows start at 1 in the address and
            // at 0 in the result, so "$A$1" gives (0, 0).
            if (left >= 0 && left <= MaxRight && top >= 0 && top <= MaxBottom)
            {
                return new int[] { left, top };
            }
            throw new ArgumentOutOfRangeException("cellAdress");
        }

        /// <summary>
        /// Converts the cell address format into the index of the column.
        /// </summary>
        /// <param name="columnAdress">String column adress like 'A', 'B'</param>
        /// <returns>column index</returns>
        private static int ConvertColumnFromCellAdressFormat(string columnAdress)
        {
            int res = 0;
            foreach (char c in columnAdress.ToCharArray())
            {
                // The column is read as a base-26 number with digits 1..26. "AB" gives 1*26 + 2 =
                // 28, which becomes index 27 after the caller subtracts 1.
                res *= 26;
                res += (c - char.ConvertToUtf32("A", 0) + 1);
            }
            return res;
        }

        /// <summary>
        /// Converts the zero based coordinates into dollar coordinates of the cell address format.
        /// </summary>
        /// <param name="left">Left zero based coordinate of the cell</param>
        /// <param name="top">Top zero based coordinate of the cell</param>
        /// <param name="right">Right zero based coordinate of the cell</param>
        /// <param name="bottom">Bottom zero based coordinate of the cell</param>
        /// <returns>String representation of the cell in cell address format</returns>
        public static string ConvertToCellAdressFormat(double left, double top, double right, double bottom)
        {
            var res = new StringBuilder();

            res.Append("$");
            res.Append(ConvertColumnToCellAdressFormat((int)left));
            res.Append("$");
            // The row is written one-based, so zero-based row 2 appears as "3".
            res.Append((top + 1));

            // A single cell is written without the ":" part, for example "$F$3".
            if (left != right || top != bottom)
            {
                res.Append(":");
                res.Append("$");
                res.Append(ConvertColumnToCellAdressFormat((int)right));
                res.Append("$");
                res.Append((bottom + 1));
            }
            return res.ToString();
        }

        /// <summary>
        /// Converts the zero based index of the column into the string value of the column following the cell address format.
        /// </summary>
        /// <param name="column">Zero based index of the column.</param>
        /// <returns>Coresponding string value of the column</returns>
        public static string ConvertColumnToCellAdressFormat(int column)
        {
            var sb = new StringBuilder();
            // Negative columns are written as '-' followed by the letters of the absolute value,
            // without the +1 that non-negative indexes get.
            bool isNegative = column < 0;
            if (isNegative)
            {
                column = -column;
                sb.Append('-');
            }
            else
                column++;

            var list = new List<char>();
            while (column > 0)
            {
                // This is the bijective base-26 inverse of the parser. Index 27 becomes 28 after
                // the increment, and the loop yields 'B', then 'A', giving "AB".
                column--;
                int rest = column % 26;
                list.Add((char)(65 /*'A'*/ + rest));
                column = column / 26;
            }
            for (int i = list.Count - 1; i >=0; i--)
            {
                sb.Append(list[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Clips a 1D range to a certain bound.
        /// </summary>
        /// <param name="from">the range start.</param>
        /// <param name="to">the range end.</param>
        /// <param name="min">the bounding minimum.</param>
        /// <param name="max">the bounding maximum.</param>
        /// <returns>false, if the entire range is out of the valid bounds, true if some part or the entire range is in bounds.</returns>
        private static bool Clip1DRange(ref int from, ref int to, int min, int max)
        {
            // Returns false only when both ends lie on the same outside side; a range that spans
            // the bounds is clamped at both ends.
            if (from < min && to < min)
                return false;
            if (from > max && to > max)
                return false;

            if (from < min)
                from = min;
            if (to < min)
                to = min;
            if (from > max)
                from = max;
            if (to > max)
                to = max;

            return true;
        }

        /// <summary>
        /// Tests that we can possibly parse the specified cell address.
        /// </summary>
        /// <param name="cellAddress">The address specification (e.g. "$F$3", or "$F$3:$G4").</param>
        /// <returns>True if the address can be parsed, otherwise false.</returns>
        public static bool CanParse(string cellAddress)
        {
            // This repeats the parse done by the string constructor; any exception in it means the
            // address cannot be parsed.
            IList<CellRange> ranges = new List<CellRange>();
            cellAddress = cellAddress.ToUpper();
            try
            {
                var separatorIndex = 0;
                int newIndex;

                do
                {
                    newIndex = cellAddress.IndexOf(";", separatorIndex);
                    string region;
                    if (newIndex > 0)
                    {
                        region = cellAddress.Substring(separatorIndex, newIndex - separatorIndex);
                        separatorIndex = newIndex + 1;
                    }
                    else
                    {
                        region = cellAddress.Substring(separatorIndex);
                    }

                    int[] res = ConvertCellRangeFromCellAdressFormat(region);
                    ranges.Add(new CellRange(res[0], res[1], res[2], res[3]));

                } while (newIndex > 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion  // Methods

        #region Fields

        /// <summary>The left boundary of the range.</summary>
        [CmDataMember(MemberName = "Left")]
        private int m_Left;

        /// <summary>The top boundary of the range.</summary>
        [CmDataMember(MemberName = "Top")]
        private int m_Top;

        /// <summary>The right boundary of the range.</summary>
        [CmDataMember(MemberName = "Right")]
        private int m_Right;

        /// <summary>The bottom boundary of the range.</summary>
        [CmDataMember(MemberName = "Bottom")]
        private int m_Bottom;

        /// <summary>The subranges within the range.</summary>
        [CmDataMember(MemberName = "SubRanges", SerializationType = typeof(List<CellRange>))]
        private IList<CellRange> m_SubRanges = new List<CellRange>();

        #endregion  // Fields
    }
}
