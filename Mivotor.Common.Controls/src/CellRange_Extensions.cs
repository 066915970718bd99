/*
 * Adjusts a CellRange after rows or columns are inserted into or deleted from a sheet, and merges
 * side-by-side subranges into one rectangle. UpdateRange tests the event in a fixed order. First,
 * a range lying wholly inside a deleted block is dropped. Next, a range starting at or after the
 * change is moved or trimmed. Last, a range that starts before the change but overlaps it has its
 * far edge grown or shrunk. The result is null, a new CellRange or the input itself, which is
 * never modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.Controls;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls
{
    public static class CellRange_Extensions
    {
        #region Methods

        /// <summary>
        /// Despite the name, this is true only when the range, or one of its subranges, spans every
        /// row from top to bottom; partial row overlap does not count.
        /// </summary>
        private static bool Intersects(this CellRange cellRange, int top, int bottom)
        {
            IList<CellRange> list = new List<CellRange>();
            if (cellRange.NumberOfSubRanges == 0)
            {
                list.Add(cellRange);
            }
            else
            {
                foreach (CellRange subRange in cellRange.SubRanges)
                {
                    list.Add(subRange);
                }
            }
            foreach (CellRange subRange in list)
            {
                if (top >= subRange.Top && bottom <= subRange.Bottom)
                {
                    return true;
                }
            }
            return false;
        }

        /// Modifies the cell range as being affected by some event.
        public static CellRange UpdateRange(this CellRange cellRange, SheetChangedEventArgs e)
        {
            return UpdateRange(cellRange, e, CellRange.MinLeft, CellRange.MaxRight, CellRange.MinTop, CellRange.MaxBottom);
        }

        /// Modifies the cell range as being affected by some event.
        public static CellRange UpdateRange(this CellRange cellRange, SheetChangedEventArgs e, int minLeft, int maxRight, int minTop, int maxBottom)
        {
            #region Rows deletion/insertion above
            // A range wholly covered by the deleted block disappears, so null is returned before
            // any shifting is tried.
            if (e.ChangedType == SheetChangedType.RowDeleted || e.ChangedType == SheetChangedType.ColumnDeleted)
            {
                if (cellRange.IsIncludedBy(e.Range))
                {
                    return null;
                }
            }
            if (e.ChangedType == SheetChangedType.RowAdded || e.ChangedType == SheetChangedType.RowDeleted)
            {
                // Bottom - Height equals Top - 1, so this holds when the range starts at or below
                // the first changed row, whatever its columns.
                if (cellRange.Top > e.Range.Bottom - e.Range.Height)
                {
                    if (e.ChangedType == SheetChangedType.RowDeleted && cellRange.Top <= e.Range.Bottom)
                    {
                        // The range starts inside the deleted rows, so its top snaps to the first
                        // deleted row and its bottom moves up by the deleted count. Example:
                        // deleting rows 4..6 from rows 5..10 gives 4..7.
                        return new CellRange(cellRange.Left, e.Range.Top, cellRange.Right, cellRange.Bottom - e.Range.Height);
                    }
                    // Inserted rows push the range down by the block height and deleted rows pull
                    // it up; the move is skipped if the top would go above row 0.
                    int sign = e.ChangedType == SheetChangedType.RowAdded ? e.Range.Height : -e.Range.Height;
                    if (cellRange.Top + sign >= 0)
                    {
                        return new CellRange(cellRange.Shift(0, sign));
                    }
                    return cellRange;
                }
            }
            #endregion

            #region Columns deletion/insertion above
            if (e.ChangedType == SheetChangedType.ColumnAdded || e.ChangedType == SheetChangedType.ColumnDeleted)
            {
                // Unlike rows, columns move only when the changed column block, or one of its
                // pieces, covers every row of the range.
                if (cellRange.Left > e.Range.Right - e.Range.Width && e.Range.Intersects(cellRange.Top, cellRange.Bottom))
                {
                    if (e.ChangedType == SheetChangedType.ColumnDeleted && cellRange.Left <= e.Range.Right)
                    {
                        return new CellRange(e.Range.Left, cellRange.Top, cellRange.Right - e.Range.Width, cellRange.Bottom);
                    }
                    int sign = e.ChangedType == SheetChangedType.ColumnAdded ? e.Range.Width : -e.Range.Width;
                    if (cellRange.Left + sign >= 0)
                    {
                        return new CellRange(cellRange.Shift(sign, 0));
                    }
                    return cellRange;
                }
            }
            #endregion

            #region Rows/columns deletion/insertion within the range
            // Reached when the range starts before the change yet overlaps it. Inserts extend the
            // far edge by the block size, while deletes cut it by the removed count inside the
            // range, never past the near edge. Example: range rows 1..5 with rows 4..8 deleted
            // gives -(5 - 4 + 1) = -2, so the bottom becomes 3.
            if (cellRange.Intersect(e.Range) != null)
            {
                if (e.ChangedType == SheetChangedType.RowAdded || e.ChangedType == SheetChangedType.RowDeleted)
                {
                    int sign = e.ChangedType == SheetChangedType.RowAdded ? e.Range.Height : -(Math.Min(cellRange.Bottom, e.Range.Bottom) - e.Range.Top + 1);
                    return new CellRange(cellRange.Left, cellRange.Top, cellRange.Right, Math.Max(cellRange.Top, cellRange.Bottom + sign));
                }
                if (e.ChangedType == SheetChangedType.ColumnAdded || e.ChangedType == SheetChangedType.ColumnDeleted)
                {
                    int sign = e.ChangedType == SheetChangedType.ColumnAdded ? e.Range.Width : -(Math.Min(cellRange.Right, e.Range.Right) - e.Range.Left + 1);
                    return new CellRange(cellRange.Left, cellRange.Top, Math.Max(cellRange.Left, cellRange.Right + sign), cellRange.Bottom);
                }
            }
            #endregion

            return cellRange;
        }

        /// Reduce the subranges into a single range, if possible.
        public static CellRange SummarizeSubRanges(this CellRange cellRange)
        {
            if (cellRange.SubRanges.Count() <= 1)
            {
                return cellRange;
            }
            var subranges = new List<CellRange>(cellRange.SubRanges);
            for (int i = 1; i < subranges.Count; i++)
            {
                CellRange a = subranges[i - 1];
                CellRange b = subranges[i];
                // Merging needs the subranges, in stored order, to sit edge to edge from left to
                // right with equal Top and Bottom. Example: $A$1:$B$3 then $C$1:$D$3 pass (1 + 1 =
                // 2) and become $A$1:$D$3.
                if (a.Right + 1 != b.Left || a.Top != b.Top || a.Bottom != b.Bottom)
                {
                    return cellRange;
                }
            }
            return new CellRange(subranges[0].Left, subranges[0].Top, subranges[subranges.Count - 1].Right, subranges[0].Bottom);
        }

        #endregion
    }
}
