#region Using directives

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Mivotor.Common.Serialization;
using Mivotor.Common.Serialization.Implementation;
using Mivotor.Common.Utilities;
using Mivotor.Common.Configuration;
using Mivotor.Common.Controls.SpreadsheetControl;
using CM7RE;

#endregion

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// This class renders FormulaOneFullSheet based on FormulOne control.
    /// </summary>
    internal class FormulaOneFullSheetRenderer : ICellRenderer, ICmFormattedSerializable
    {
        #region Inner Class
        /// <summary>
        /// Scope guard for temporary selection changes. On construction it records the sheet
        /// selection and switches off selection-changed handling on the workbook. Dispose puts the
        /// selection back and restores the earlier handling flag, so a nested scope hands the outer
        /// scope's value back unchanged.
        /// </summary>
        internal class SaveSelection : IDisposable
        {
            private FormulaOneFullSheetRenderer m_Renderer;
            private CellRange m_SavedSelection;
            private FormulaOneWorkbook m_WorkBook;
            private bool m_HandleSelectionChangeEvent;

            public SaveSelection(FormulaOneFullSheetRenderer renderer)
            {
                m_Renderer = renderer;
                // The selection is read before events are disabled. A null selection means Dispose
                // will not try to restore one.
                m_SavedSelection = m_Renderer.Selection;
                m_WorkBook = m_Renderer.FormulaOneWorkbook;
                if (m_WorkBook != null)
                {
                    m_WorkBook.DisableSelectionChangedEvent();
                    // The previous flag value is kept rather than assuming true, so an inner scope
                    // does not re-enable handling that an outer scope switched off.
                    m_HandleSelectionChangeEvent = m_WorkBook.HandleSelectionChangeEvent;
                    m_WorkBook.HandleSelectionChangeEvent = false;
                }
            }

            public void Dispose()
            {
                if (m_SavedSelection != null)
                {
                    // The selection is restored while change events are still disabled, so putting
                    // it back happens with events off.
                    m_Renderer.Selection = m_SavedSelection;
                }
                if (m_WorkBook != null)
                {
                    // Events are re-enabled only after the selection is back in place.
                    m_WorkBook.EnableSelectionChangedEvent();
                    m_WorkBook.HandleSelectionChangeEvent = m_HandleSelectionChangeEvent;
                }
            }
        }
        #endregion // Inner Class


        private FormulaOneSheet m_Sheet;
        private AxCM7RE.AxF1Book m_F1Book;


        #region Declare Events

        private event EventHandler<SheetChangedEventArgs> m_RowsColumnsChanged;
        #endregion


        #region Fields
        private Dictionary<string, CellRange> m_ModifiedCellCollection;
        private bool m_EndEditInProgress;

        #endregion

        #region Public Properties
        public AxCM7RE.AxF1Book F1Book
        {
            get { return m_F1Book; }
        }

        internal FormulaOneWorkbook FormulaOneWorkbook
        {
            get
            {
                // Null when Sheet is not a FormulaOneSheet; SaveSelection then handles only the
                // selection.
                FormulaOneSheet sheet = Sheet as FormulaOneSheet;
                if (sheet == null)
                    return null;
                else
                    return sheet.FormulaOneWorkbook;
            }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor for renderer
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="f1Book"></param>
        public FormulaOneFullSheetRenderer(FormulaOneSheet sheet, AxCM7RE.AxF1Book f1Book)
        {
            m_Sheet = sheet;
            m_F1Book = f1Book;
            m_ModifiedCellCollection = new Dictionary<string, CellRange>();
        }


        #endregion

        #region Move Page breaks and print titels

        /// <summary>
        /// Move page breakes and print titels
        /// </summary>
        /// <param name="down"></param>
        /// <param name="range"></param>
        private void MoveRowPageBreaksAndPrintTitles(bool down, CellRange range)
        {
            // The count is positive to move breaks and titles down and negative to move them up,
            // starting at range.Top. For example, rows 5 to 7 moved down call MoveRowPageBreaks(5,
            // 3).
            IPageSetup pageSetup = this.Sheet.PageSetup;
            int rows;
            if (down)
                rows = range.Height;
            else
                rows = -range.Height;
            pageSetup.MoveRowPageBreaks(range.Top, rows);
            pageSetup.MovePrintTitles(range.Top, rows);
        }


        /// <summary>
        /// Move column page breaks
        /// </summary>
        /// <param name="right"></param>
        /// <param name="range"></param>
        private void MoveColumnPageBreaks(bool right, CellRange range)
        {
            // Same for columns, starting at range.Left; removing columns 2 to 4 passes -3.
            IPageSetup pageSetup = this.Sheet.PageSetup;
            int columns;
            if (right)
                columns = range.Width;
            else
                columns = -range.Width;
            pageSetup.MoveColumnPageBreaks(range.Left, columns);
        }
        #endregion

        #region Helper functions

        /// <summary>
        /// Get active cell
        /// </summary>
        /// <returns></returns>
        private CellRange GetActiveCell()
        {
            int row, col;
            // The book reports a one-based row and column. The result is zero-based and, as
            // CellRange expects, column first.
            this.F1Book.GetActiveCell(out row, out col);
            return new CellRange((col - 1), (row - 1));
        }

        /// <summary>
        /// Inserts the range in the formulaone sheet
        /// </summary>
        /// <param name="range"></param>
        /// <param name="f1ShiftType"></param>
        private void InsertRange(CellRange range, F1ShiftTypeConstants f1ShiftType)
        {
            // Rows can only be pushed down if there is room below the used area. When LastRow plus
            // the inserted height would pass MaxRow, rows at the bottom of the book are deleted
            // first, and their content is lost. Column shifts get no such check.
            if (f1ShiftType == F1ShiftTypeConstants.F1ShiftEntireRow ||
                f1ShiftType == F1ShiftTypeConstants.F1ShiftDown)
            {
                // Example: with MaxRow 100, LastRow 95 and a 10-row range, 105 > 100, so one-based
                // rows 90 to 100 are deleted over all columns up to MaximumColumn + 1 before the
                // insert.
                if ((range.Height + this.F1Book.LastRow) > this.F1Book.MaxRow)
                    this.F1Book.DeleteRange(this.F1Book.MaxRow - range.Height, 1,this.F1Book.MaxRow,
                                            this.MaximumColumn+1, F1ShiftTypeConstants.F1ShiftEntireRow);
            }
            // The range is zero-based, but the book takes one-based top, left, bottom and right,
            // hence the +1 on every bound.
            F1Book.InsertRange(range.Top + 1, range.Left + 1, range.Bottom + 1, range.Right + 1, f1ShiftType);
        }

        #endregion


        #region SendF1LMethods

        /// <summary>
        /// Clears cell content, formatting, or both in the specified range based on ClearOption
        /// </summary>
        /// <param name="range"></param>
        /// <param name="clearOption">Enumeration specifying object clear options</param>
        /// <param name="fireRangeClearedEvent">Indicates if RangeCleared event should be fired in clear action</param>
        internal void ClearRange(CellRange range, ClearOption clearOption, bool fireRangeClearedEvent)
        {
            // The whole clear runs inside a selection scope because EditClear acts on the
            // selection; the caller's selection is back when the method returns.
            using (new SaveSelection(this))
            {
                Selection = range;
                // All stays in effect for a clearOption other than Values, Formats and All.
                ContentOption contentOption = ContentOption.All;
                CellRangeContent rangeSnapshot = null;
                // A snapshot is taken only when the event will be raised, and it holds just the
                // content kinds about to be cleared, so the event can carry what was lost.
                if (fireRangeClearedEvent)
                {
                    // We will only remember the cells that will be cleared
                    if (clearOption == ClearOption.Values)
                        contentOption = ContentOption.CellText;
                    if (clearOption == ClearOption.Formats)
                        contentOption = ContentOption.Attributes | ContentOption.Alignments |
                                        ContentOption.NumberFormats;
                    if (clearOption == ClearOption.All)
                        contentOption = ContentOption.All;

                    bool optimizeRangeContent = false;
                    // The snapshot is taken of the selection as the sheet now reports it, not of
                    // the range argument.
                    CellRange range2 = Selection;
                    if (range2 != null)
                    {
                        // A selection reaching the last column or row is treated as whole rows or
                        // columns and trimmed to the used area, which keeps the snapshot from
                        // covering up to 16384 × 256 cells.
                        if ((range2.Right == MaximumColumn) || (range2.Bottom == MaximumRow))
                            optimizeRangeContent = true;
                        rangeSnapshot = SaveCellContents(Selection, contentOption, optimizeRangeContent);
                    }
                }
                // Protection is lifted so locked cells can be cleared, and the finally block
                // restores it even if a clear throws.
                bool protectionState = F1Book.EnableProtection;
                F1Book.EnableProtection = false;
                try
                {
                    if (clearOption == ClearOption.All)
                    {
                        F1Book.EditClear(F1ClearTypeConstants.F1ClearAll);
                        F1Book.EditClear(F1ClearTypeConstants.F1ClearFormats);
                        F1Book.EditClear(F1ClearTypeConstants.F1ClearValues);
                    }
                    else
                        if (clearOption == ClearOption.Formats)
                        {
                            F1Book.EditClear(F1ClearTypeConstants.F1ClearFormats);
                        }
                        else
                            if (clearOption == ClearOption.Values)
                            {
                                F1Book.EditClear(F1ClearTypeConstants.F1ClearValues);
                            }
                }
                finally
                {
                    F1Book.EnableProtection = protectionState;
                }
                // Raised after protection is restored and while the cleared range is still
                // selected; the earlier selection returns when the scope ends right after.
                if (fireRangeClearedEvent)
                {
                    ((FormulaOneSheet)this.Sheet).FireRangeClearedEvent(this,
                                                                        new RangeClearedEventArgs(range, clearOption,
                                                                                                  rangeSnapshot));
                }
            }
        }

        #endregion



        #region fire Events
        internal void FireEndEditEvent(AxCM7RE.DF1Events_EndEditEvent e)
        {
            EditEventArgs args = new EditEventArgs(e.editString, GetActiveCell());
            OnEndEdit(args);
            // Only ContinueEditMode and CancelEditMode change e.cancel; any other value leaves it
            // as the control set it.
            if (args.Cancel == EditCancelOption.ContinueEditMode)
                e.cancel = (int)F1CancelConstants.F1CancelContinueEdit;
            else if (args.Cancel == EditCancelOption.CancelEditMode)
                e.cancel = (int)F1CancelConstants.F1CancelFinishEdit;
            // The follow-up action is queued with BeginInvoke, so it runs from the message loop
            // after this event handler has returned, not inside the control's edit event.
            if (args.AfterEditAction != null)
                m_F1Book.BeginInvoke(args.AfterEditAction);
        }

        internal void FireStartEditEvent(AxCM7RE.DF1Events_StartEditEvent e)
        {
            // At the start of editing, the text comes from F1Book.Entry.
            EditEventArgs args = new EditEventArgs(this.F1Book.Entry, GetActiveCell());
            OnStartEdit(args);
            if (args.Cancel == EditCancelOption.ContinueEditMode)
                e.cancel = (int)F1CancelConstants.F1CancelContinueEdit;
            else if (args.Cancel == EditCancelOption.CancelEditMode)
                e.cancel = (int)F1CancelConstants.F1CancelFinishEdit;
            if (args.AfterEditAction != null)
                m_F1Book.BeginInvoke(args.AfterEditAction);
        }

        internal void FireMouseUpEvent(MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        internal void FireMouseDownEvent(MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        internal void FireEndRecalcEvent(EventArgs e)
        {
            OnEndRecalc(e);
        }
        #endregion


        /// <summary>
        /// Helper function for converting an CellHorizontalAlign value to an F1HAlignConstants value
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        internal static F1HAlignConstants ConvertHorizontalAlignment(CellHorizontalAlign align)
        {
            // Values without a match, Unknown included, fall back to the default alignment.
            switch (align)
            {
                case CellHorizontalAlign.Auto:
                    return F1HAlignConstants.F1HAlignDefault;
                case CellHorizontalAlign.Left:
                    return F1HAlignConstants.F1HAlignLeft;
                case CellHorizontalAlign.Center:
                    return F1HAlignConstants.F1HAlignCenter;
                case CellHorizontalAlign.Right:
                    return F1HAlignConstants.F1HAlignRight;
                case CellHorizontalAlign.Fill:
                    return F1HAlignConstants.F1HAlignFill;
                case CellHorizontalAlign.Justify:
                    return F1HAlignConstants.F1HAlignJustify;
                case CellHorizontalAlign.CenterAcrossCells:
                    return F1HAlignConstants.F1HAlignCenterAcrossSelection;
            }
            return F1HAlignConstants.F1HAlignDefault;
        }

        /// <summary>
        /// Helper function for converting F1HAlignConstants to CellHorizontalAlign
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        internal static CellHorizontalAlign ConvertHorizontalAlignment(F1HAlignConstants align)
        {
            // Codes without a match come back as Unknown.
            switch (align)
            {
                case F1HAlignConstants.F1HAlignDefault:
                    return CellHorizontalAlign.Auto;
                case F1HAlignConstants.F1HAlignLeft:
                    return CellHorizontalAlign.Left;
                case F1HAlignConstants.F1HAlignCenter:
                    return CellHorizontalAlign.Center;
                case F1HAlignConstants.F1HAlignRight:
                    return CellHorizontalAlign.Right;
                case F1HAlignConstants.F1HAlignFill:
                    return CellHorizontalAlign.Fill;
                case F1HAlignConstants.F1HAlignJustify:
                    return CellHorizontalAlign.Justify;
                case F1HAlignConstants.F1HAlignCenterAcrossSelection:
                    return CellHorizontalAlign.CenterAcrossCells;
            }
            return CellHorizontalAlign.Unknown;
        }

        /// <summary>
        /// Helper function for converting an CellVerticalAlign value to an F1VAlignConstants value
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        internal static F1VAlignConstants ConvertVerticalAlignment(CellVerticalAlign align)
        {
            switch (align)
            {
                // Auto has no constant of its own and is written as Top, so it reads back as Top.
                case CellVerticalAlign.Auto:
                case CellVerticalAlign.Top:
                    return F1VAlignConstants.F1VAlignTop;
                case CellVerticalAlign.Middle:
                    return F1VAlignConstants.F1VAlignCenter;
                case CellVerticalAlign.Bottom:
                    return F1VAlignConstants.F1VAlignBottom;
            }
            return F1VAlignConstants.F1VAlignTop;
        }

        /// <summary>
        /// Helper function for converting F1VAlignConstants to CellVerticalAlign
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        internal static CellVerticalAlign ConvertVerticalAlignment(F1VAlignConstants align)
        {
            // Codes without a match come back as Unknown.
            switch (align)
            {
                case F1VAlignConstants.F1VAlignTop:
                    return CellVerticalAlign.Top;
                case F1VAlignConstants.F1VAlignCenter:
                    return CellVerticalAlign.Middle;
                case F1VAlignConstants.F1VAlignBottom:
                    return CellVerticalAlign.Bottom;
            }
            return CellVerticalAlign.Unknown;
        }

        /// <summary>
        /// Helper function for converting a GDI color constant value to an F1OLE Color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        internal static UInt32 ConvertColor(Color color)
        {
            // Swaps red and blue so that red ends up in the lowest byte; alpha becomes 255.
            // Example: R 0x12, G 0x34, B 0x56 gives 0xFF563412.
            byte r = color.B; // swap r and b because of the difference in register order of Colors Structure.
            byte b = color.R;
            Color col = Color.FromArgb(r, color.G, b);
            return (UInt32)col.ToArgb();
        }

        /// <summary>
        /// Helper function for converting an F1OLEColor value to a GDI color constant
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        internal static Color ConvertColor(UInt32 color)
        {
            // Inverse of the other overload: 0x00563412 gives R 0x12, G 0x34, B 0x56. The top byte
            // is dropped and alpha is always 255.
            Color col = Color.FromArgb((int)color);
            byte r = col.B;
            byte b = col.R;
            return Color.FromArgb(r, col.G, b);
        }

        /// <summary>
        /// Helper function for converting F1OLE Fixup value to an F1ShiftTypeConstants constants value
        /// </summary>
        /// <param name="fixupType"></param>
        /// <returns></returns>
        private F1ShiftTypeConstants GetF1Fixup(FixupType fixupType)
        {
            // The returned flags are ORed with a shift constant. Normal adds no flags, and values
            // outside the cases throw.
            switch (fixupType)
            {
                case FixupType.Normal:
                    return 0;
                case FixupType.Append:
                    return F1ShiftTypeConstants.F1Append;
                case FixupType.AppendAdjustSingleCellRange:
                    return F1ShiftTypeConstants.F1Append | F1ShiftTypeConstants.F1AdjustSingleCellRange;
                case FixupType.Prepend:
                    return F1ShiftTypeConstants.F1Prepend;
                default:
                    throw EnumHelper.NotSupportedEnumerationValueException(fixupType);
            }
        }
        #region ICellRenderer implementation

        /// <summary>
        /// Inserts a range of cells in the spreadsheet and shifts existing cells as specified
        /// </summary>
        /// <param name="shiftType">Enumeration specifying the type of shift to do when inserting the range.</param>
        /// <param name="range">Range of cells to insert.</param>
        /// <param name="fixupType">Enumeration specifying the type of fixups to do for formulas and named ranges.</param>
        public virtual void InsertRange(ShiftType shiftType, CellRange range, FixupType fixupType)
        {
            // Page breaks and print titles are moved before the cells are inserted, and only when
            // the insertion covers whole rows or columns. A horizontal shift needs a range at
            // least MaximumRow high, and a vertical shift one at least MaximumColumn wide.
            // Entire-row and entire-column shifts always move them.
            F1ShiftTypeConstants f1ShiftType;
            SheetChangedType sheetChangedType;
            if (shiftType == ShiftType.ShiftHorizontal)
            {
                // GetF1Fixup yields flag bits that are ORed onto the shift constant;
                // FixupType.Normal adds nothing.
                f1ShiftType = F1ShiftTypeConstants.F1ShiftRight | GetF1Fixup(fixupType);
                sheetChangedType = SheetChangedType.ColumnAdded;
                if (range.Height >= MaximumRow)
                    MoveColumnPageBreaks(true, range);
            }
            else if (shiftType == ShiftType.ShiftVertical)
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftDown | GetF1Fixup(fixupType);
                sheetChangedType = SheetChangedType.RowAdded;
                if (range.Width >= MaximumColumn)
                    MoveRowPageBreaksAndPrintTitles(true, range);
            }
            else if (shiftType == ShiftType.ShiftEntireRow)
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftEntireRow | GetF1Fixup(fixupType);
                sheetChangedType = SheetChangedType.RowAdded;
                MoveRowPageBreaksAndPrintTitles(true, range);
            }
            else
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftEntireColumn | GetF1Fixup(fixupType);
                sheetChangedType = SheetChangedType.ColumnAdded;
                MoveColumnPageBreaks(true, range);
            }
            // Sub-ranges are inserted one after another in SubRanges order. Each insert shifts the
            // sheet, so later sub-ranges are applied to the already shifted grid.
            if (range.NumberOfSubRanges > 0)
            {
                foreach (CellRange subRange in range.SubRanges)
                    InsertRange(subRange, f1ShiftType);
            }
            else
                InsertRange(range, f1ShiftType);

            // For entire-row and entire-column shifts, the event range is widened to full rows
            // (columns 0 to 65535) or full columns (rows 0 to 65535). Other shifts report the
            // range as passed.
            if (shiftType == ShiftType.ShiftEntireRow)
                range = new CellRange(0, range.Top, 65535, range.Bottom);
            else if (shiftType == ShiftType.ShiftEntireColumn)
                range = new CellRange(range.Left, 0, range.Right, 65535);

            // Raised after the book has changed, so handlers see the new layout.
            OnRowsColumnsChanged(new SheetChangedEventArgs(sheetChangedType, range));
        }


        /// <summary>
        /// Inserts new rows and fills new rows with content of the prior row.
        /// </summary>
        /// <param name="firstRow">index of the row where the insert will start (zero-based index)</param>
        /// <param name="rowCount">Number of rows that will be inserted</param>
        /// <param name="useInteriorHorizontalBorderForTopRow">true, if the interior horizontal border of the top row
        /// of the inserted rows should be used for the inserted top row; false, if the default horizontal border
        /// should be used for the inserted top row.</param>
        public virtual void InsertAndFillRows(int firstRow, int rowCount, bool useInteriorHorizontalBorderForTopRow)
        {
            // Bounds are zero-based. firstRow + rowCount may equal MaximumRow but not exceed it;
            // for example, firstRow 16380 with rowCount 4 gives 16384 and throws.
            if (rowCount < 0)
                throw new ArgumentException("rowCount must not be less zero.");
            if (firstRow < 0)
                throw new ArgumentException("firstRow must not be less MinimumRow.");
            if (firstRow > this.MaximumRow)
                throw new ArgumentException("firstRow must not be greater MaximumRow.");
            if ((firstRow + rowCount) > this.MaximumRow)
                throw new ArgumentException("firstRow+rowCount must not be greater MaximumRow.");

            // These are the one-based rows of the new block. For firstRow 4 and rowCount 3,
            // one-based rows 5 to 7 are inserted (zero-based 4 to 6). The row above them is
            // one-based 4, zero-based 3.
            int sourceRow1 = firstRow + 1;
            int sourceRow2 = firstRow + rowCount;
            F1Book.InsertRange(sourceRow1, 1, sourceRow2, 1, F1ShiftTypeConstants.F1ShiftEntireRow);

            // MaxCol is one-based, so it serves both as the last one-based column in CopyRange and
            // as the cell count in the zero-based loops below.
            int maxCol = F1Book.MaxCol;
            // With firstRow 0 there is no row above to copy from, so the new rows stay empty and
            // no border is touched.
            if (sourceRow1 > 1)
            {
                CellBorders[] bordersOfRowBefore = null;
                // The row above is the copy source for the new rows, so its top border would be
                // carried into them. For the duration of the copy, each of its cells gets its own
                // bottom border as top border; the original top border is put back afterwards.
                if (useInteriorHorizontalBorderForTopRow)
                {
                    bordersOfRowBefore = new CellBorders[maxCol];
                    using (new SaveSelection(this))
                    {
                        for (int i = 0; i < maxCol; i++)
                        {
                            // CellRange takes the column first. sourceRow1 - 2 is the zero-based
                            // index of the row above the block.
                            Selection = new CellRange(i, sourceRow1 - 2);
                            bordersOfRowBefore[i] = GetCellBorderFormat(CellBorder.Top | CellBorder.Bottom);
                            SetCellBorderFormat(bordersOfRowBefore[i].Bottom, CellBorder.Top);
                        }
                    }
                }

                // The destination is the new block (one-based sourceRow1 to sourceRow2); the
                // source is the single row above it.
                F1Book.CopyRange(sourceRow1, 1, sourceRow2, maxCol, F1Book.SS(),
                                 sourceRow1 - 1, 1, sourceRow1 - 1, maxCol);

                if (useInteriorHorizontalBorderForTopRow)
                {
                    using (new SaveSelection(this))
                    {
                        for (int i = 0; i < maxCol; i++)
                        {
                            Selection = new CellRange(i, sourceRow1 - 2);
                            // Restores the top border saved before the copy. bordersOfRowBefore is
                            // only filled when useInteriorHorizontalBorderForTopRow is true, which
                            // is why this runs under the same test.
                            SetCellBorderFormat(bordersOfRowBefore[i].Top, CellBorder.Top);
                        }
                    }
                }
            }
            // Zero-based block: for example, firstRow 4 and rowCount 3 give rows 4 to 6. The right
            // bound is MaxCol as read from the book.
            CellRange changedRange = new CellRange(0, firstRow, maxCol, firstRow + rowCount - 1);
            // Here page breaks and print titles move after the insert, and always, since whole
            // rows are added.
            MoveRowPageBreaksAndPrintTitles(true, changedRange);
            OnRowsColumnsChanged(new SheetChangedEventArgs(SheetChangedType.RowAdded, changedRange));
        }

        /// <summary>
        /// Deletes a range of cells from the spreadsheet and shifts remaining cells as specified.
        /// </summary>
        /// <param name="shiftType">Enumeration specifying the type of shift to do.</param>
        /// <param name="range">Range of cells to delete.</param>
        public virtual void DeleteRange(ShiftType shiftType, CellRange range)
        {
            // Page breaks and print titles move up or left before the delete, under the same
            // whole-row and whole-column conditions as in InsertRange.
            F1ShiftTypeConstants f1ShiftType;
            SheetChangedType sheetChangedType;
            if (shiftType == ShiftType.ShiftHorizontal)
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftLeft;
                sheetChangedType = SheetChangedType.ColumnDeleted;
                if (range.Height >= MaximumRow)
                    MoveColumnPageBreaks(false, range);
            }
            else if (shiftType == ShiftType.ShiftVertical)
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftUp;
                sheetChangedType = SheetChangedType.RowDeleted;
                if (range.Width >= MaximumColumn)
                    MoveRowPageBreaksAndPrintTitles(false, range);
            }
            else if (shiftType == ShiftType.ShiftEntireRow)
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftEntireRow;
                sheetChangedType = SheetChangedType.RowDeleted;
                MoveRowPageBreaksAndPrintTitles(false, range);
            }
            else
            {
                f1ShiftType = F1ShiftTypeConstants.F1ShiftEntireColumn;
                sheetChangedType = SheetChangedType.ColumnDeleted;
                MoveColumnPageBreaks(false, range);
            }

            // Protection is switched off so locked cells can be deleted; the earlier state is
            // written back once all deletes have run.
            bool protectionState = this.F1Book.EnableProtection;
            this.F1Book.EnableProtection = false;

            // Sub-ranges are deleted in SubRanges order, each against the sheet already shifted by
            // the ones before.
            if (range.NumberOfSubRanges > 0)
            {
                foreach (CellRange delRange in range.SubRanges)
                    F1Book.DeleteRange(delRange.Top + 1, delRange.Left + 1, delRange.Bottom + 1,
                                     delRange.Right + 1, f1ShiftType);
            }
            else
                F1Book.DeleteRange(range.Top + 1, range.Left + 1, range.Bottom + 1,
                                   range.Right + 1, f1ShiftType);

            this.F1Book.EnableProtection = protectionState;

            // The event range is widened the same way as in InsertRange.
            if (shiftType == ShiftType.ShiftEntireRow)
                range = new CellRange(0, range.Top, 65535, range.Bottom);
            else if (shiftType == ShiftType.ShiftEntireColumn)
                range = new CellRange(range.Left, 0, range.Right, 65535);

            OnRowsColumnsChanged(new SheetChangedEventArgs(sheetChangedType, range));
        }


        /// <summary>
        /// Clears cell content, formatting, or both in the specified range based on ClearObject
        /// </summary>
        /// <param name="range">Range where the objects should clear</param>
        /// <param name="clearOption">Enumeration specifying object clear options</param>
        public virtual void ClearRange(CellRange range, ClearOption clearOption)
        {
            // No snapshot is taken and no RangeCleared event is raised.
            this.ClearRange(range, clearOption, false);
        }


        /// <summary>
        /// Moves the cells in the startRange to the endRange
        /// </summary>
        /// <param name="startRange">Initial range</param>
        /// <param name="endRange">Ending cell range</param>
        public virtual void MoveRange(CellRange startRange, CellRange endRange)
        {
            // The book takes the one-based source bounds and a row and column offset. Only the
            // top-left corners matter, so the size of endRange is not used. Moving from top 2,
            // left 1 to top 5, left 3 shifts by 3 rows and 2 columns.
            F1Book.MoveRange(startRange.Top + 1, startRange.Left + 1, startRange.Bottom + 1, startRange.Right + 1,
                endRange.Top - startRange.Top, endRange.Left - startRange.Left);

            // Move events are raised only for a FormulaOneSheet, first on the sheet and then on
            // its workbook.
            FormulaOneSheet formulaOneSheet = this.Sheet as FormulaOneSheet;
            if (formulaOneSheet != null)
            {
                RangeMovedEventArgs eRangeMoved = new RangeMovedEventArgs(startRange, endRange, null, false);
                formulaOneSheet.OnRangeMoved(eRangeMoved);
                formulaOneSheet.FormulaOneWorkbook.OnRangeMoved(new WorkbookRangeMovedEventArgs(this.Sheet, eRangeMoved));
            }
        }


        /// <summary>
        /// Copy the values in the sourceRange over the destinationRange
        /// </summary>
        /// <param name="sourceRange">Source cell range</param>
        /// <param name="destinationRange">Destination cell range</param>
        public virtual void CopyRange(CellRange sourceRange, CellRange destinationRange)
        {
            this.CopyRange(sourceRange, this, destinationRange);
        }

        /// <summary>
        /// Copies the values in the sourceRange from sourceRenderer over the destinationRange
        /// of the current Renderer
        /// </summary>
        /// <param name="sourceRange">>Source cell range</param>
        /// <param name="sourceRenderer">Renderer with source range</param>
        /// <param name="destinationRange">Destination cell range</param>
        public virtual void CopyRange(CellRange sourceRange, ICellRenderer sourceRenderer, CellRange destinationRange)
        {
            // The source may belong to another workbook, but its sheet must sit in a
            // FormulaOneWorkbook or ArgumentException is thrown.
            FormulaOneWorkbook sourceWorkbook = sourceRenderer.Sheet.Workbook as FormulaOneWorkbook;
            if (sourceWorkbook == null)
                throw new ArgumentException("Invalid IWorkbook implementation");
            // The book's CopyRange takes the destination bounds first, then the source book handle
            // and the source bounds, all one-based.
            F1Book.CopyRange(destinationRange.Top + 1, destinationRange.Left + 1, destinationRange.Bottom + 1,
                destinationRange.Right + 1, sourceWorkbook.F1Book.SS(), sourceRange.Top + 1, sourceRange.Left + 1, sourceRange.Bottom + 1, sourceRange.Right + 1);
        }


        /// <summary>
        /// Sets the content of a cell
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <param name="value">Content to set to the cell.</param>
        public virtual void SetValue(int row, int column, object value)
        {
            // The SRC accessors take a one-based sheet index, so values go to this renderer's
            // sheet whatever sheet is active in the book.
            int sheetIndex = Sheet.SheetIndex + 1;
            if (value is String)
            {
                string s = value as String;
                // Strings longer than 255 characters are cut to 252 and padded with dots to 255. A
                // 300-character string keeps its first 252 characters plus "...".
                if (s.Length > 255)
                {
                    s = s.Remove(252);
                    s = s.PadRight(255, '.');
                }
                F1Book.set_TextSRC(sheetIndex, row + 1, column + 1, s);
                return;
            }
            // Only Double, Decimal and Int32 are stored as numbers. Other numeric types such as
            // Int64, Int16 or Single are not matched and end up as the type-name text below.
            if (value is Double)
            {
                F1Book.set_NumberSRC(sheetIndex, row + 1, column + 1, (double)value);
                return;
            }
            if (value is Decimal)
            {
                // Decimal goes through double, so digits beyond double precision are lost.
                F1Book.set_NumberSRC(sheetIndex, row + 1, column + 1, (double)(Decimal)value);
                return;
            }
            if (value is Int32)
            {
                F1Book.set_NumberSRC(sheetIndex, row + 1, column + 1, (double)(Int32)value);
                return;
            }
            // Dates are stored as the serial number returned by ToExcelDateTime.
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                F1Book.set_NumberSRC(sheetIndex, row + 1, column + 1, Common.ReportFormula.FormatUtilities.ToExcelDateTime(dt));
                return;
            }
            // Only the DateTime part of a ReportDateTimeOffset is written.
            if (value is Common.ReportFormula.ReportDateTimeOffset)
            {
                DateTime dt1 = ((Common.ReportFormula.ReportDateTimeOffset)value).DateTime;
                F1Book.set_NumberSRC(sheetIndex, row + 1, column + 1, Common.ReportFormula.FormatUtilities.ToExcelDateTime(dt1));
                return;
            }
            // Booleans are written as localized text, not as logical values, so GetValueType
            // reports such a cell as Text.
            if (value is Boolean)
            {
                string valueName;
                if ((bool)value)
                    valueName = SpreadsheetControlResources.CellValueTrue;
                else
                    valueName = SpreadsheetControlResources.CellValueFalse;
                F1Book.set_TextSRC(sheetIndex, row + 1, column + 1, valueName);
                return;
            }
            // If all else fails, put the type name of the value in the cell
            string valueString = String.Format("### Type: {0} ###", value.GetType().FullName);
            // Every unmatched type writes a placeholder naming the type. A null value passes all
            // tests above and throws at GetType.
            F1Book.set_TextSRC(sheetIndex, row + 1, column + 1, valueString);
        }


        /// <summary>
        /// Gets the content of a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual object GetValue(int row, int column)
        {
            int index = Sheet.SheetIndex;
            int type = F1Book.get_TypeSRC(index + 1, row + 1, column + 1);
            // Type codes 1 and -1 are read as numbers. Every other code, logical and error
            // included, is read back as text.
            if ((type == 1) || (type == -1))
            {
                return F1Book.get_NumberSRC(index + 1, row + 1, column + 1);
            }
            return F1Book.get_TextSRC(index + 1, row + 1, column + 1);
        }

        /// <summary>
        /// Gets the text that will be displayed in the cell of the given location. This includes
        /// the formatting affects. For example, if the cell contains the number 6 and you apply the "0.0 "
        /// format, GetText will return "6.0".
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual string GetText(int row, int column)
        {
            return F1Book.get_FormattedTextSRC(this.Sheet.SheetIndex + 1, row + 1, column + 1);
        }

        /// <summary>
        /// Gets the text of the cell content that will be used for editing the content.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual string GetEntry(int row, int column)
        {
            return F1Book.get_EntrySRC(Sheet.SheetIndex + 1, row + 1, column + 1);
        }


        /// <summary>
        /// Gets the type of a cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual ValueType GetValueType(int row, int column)
        {
            int index = Sheet.SheetIndex;
            int type = F1Book.get_TypeSRC(index + 1, row + 1, column + 1);
            // A code and its negative map to the same kind. 0 is Empty, and codes without a case
            // are reported as Error.
            switch (type)
            {
                case 0:
                    return ValueType.Empty;
                case -1:
                case 1:
                    return ValueType.Number;
                case -2:
                case 2:
                    return ValueType.Text;
                case -3:
                case 3:
                    return ValueType.Logical;
                case -4:
                case 4:
                    return ValueType.Error;
                default:
                    return ValueType.Error;
            }
        }


        /// <summary>
        /// Sets the given number format to the cell range
        /// </summary>
        /// <param name="range">Range where the format should be set</param>
        /// <param name="format">Number Format</param>
        public virtual void SetFormat(CellRange range, string format)
        {
            // Null or empty means the General format. GetFormat maps General back to an empty
            // string, so the two round-trip.
            if (string.IsNullOrEmpty(format))
                format = "General";
            using (new SaveSelection(this))
            {
                Selection = range;
                F1Book.NumberFormat = format;
            }
            // Raised after the selection scope ends, with the range argument rather than the
            // restored selection.
            OnNumberFormatChanged(new CellRangeEventArgs(range));
        }


        /// <summary>
        /// Gets the format of the number in the cell. If there is no number format specified, 
        /// the function returns an empty string.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual string GetFormat(int row, int column)
        {
            string format;
            using (new SaveSelection(this))
            {
                Selection = new CellRange(column, row);
                format = F1Book.NumberFormat;
            }
            // The comparison ignores case, so "GENERAL" also yields an empty string.
            if (string.Compare(format, "General", StringComparison.OrdinalIgnoreCase) == 0)
                return string.Empty;
            return format;
        }


        /// <summary>
        /// Collects cell formats
        /// </summary>
        /// <param name="range">Cell range where collects format ranges</param>
        /// <param name="optimize">Optimize size. It is not used for formatted ranges. Take this into account if you are going
        /// to use the result for applying formats</param>
        /// <returns></returns>
        public virtual SavedCellFormats SaveCellFormat(CellRange range, bool optimize)
        {
            return SaveCellFormatForSheetCoordinates(range, optimize);
        }

        private SavedCellFormats SaveCellFormatForSheetCoordinates(CellRange range, bool optimize)
        {
            using (new SaveSelection(this))
            {
                // LastRow and LastCol are one-based, so subtracting 1 gives the last used
                // zero-based row and column.
                int lastRow = this.F1Book.LastRow - 1;
                int lastColumn = this.F1Book.LastCol - 1;

                CellRange range2;
                if (optimize)
                {
                    // With optimize, the range is cut to the used area, but never above range.Top
                    // or left of range.Left, so at least one row and one column remain. For
                    // example, rows 0 to 16383 and columns 0 to 255 with LastRow 10 and LastCol 4
                    // become rows 0 to 9 and columns 0 to 3, which is 40 entries.
                    if (lastRow < range.Top) lastRow = range.Top;
                    if (lastColumn < range.Left) lastColumn = range.Left;
                    range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
                }
                else
                    range2 = range;

                // One entry per cell in row-major order: the cell at (row, column) sits at (row -
                // Top) × width + (column - Left).
                int size = (range2.Right - range2.Left + 1) * (range2.Bottom - range2.Top + 1);
                string[] formats = new string[size];

                int j = 0;

                for (int rowIndex = range2.Top; rowIndex <= range2.Bottom; rowIndex++)
                {
                    if (optimize && rowIndex > lastRow)
                        break;
                    for (int columnIndex = range2.Left; columnIndex <= range2.Right; columnIndex++)
                    {
                        if (optimize && columnIndex > lastColumn)
                            break;
                        // The format is read through the selection one cell at a time, which is
                        // why this method runs inside a SaveSelection scope.
                        this.SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                        formats[j++] = this.F1Book.NumberFormat;
                    }
                }

                return new SavedCellFormats(range2, formats);
            }
        }



        /// <summary>
        /// Restores cell formats for the stored range
        /// </summary>
        /// <param name="savedFormats">Cell format snapshot of a range</param>
        public virtual void RestoreCellFormat(SavedCellFormats savedFormats)
        {
            this.RestoreCellFormatForSheetCoordinates(savedFormats, savedFormats.Range);
        }


        /// <summary>
        /// Restores cell formats for a given range.
        /// The format part of savedFormats will be applied as far as possible to the given range.
        /// </summary>
        /// <param name="savedFormats">The snapshot.</param>
        /// <param name="range">The range to restore to. This range can be different from the range the
        /// snapshot was made for. If this range is smaller or partially off the snapshot range 
        /// or larger the snapshot range only the formats of the snapshot will applied to the cells 
        /// as far as possible to the given range.</param>
        public virtual void RestoreCellFormat(SavedCellFormats savedFormats, CellRange range)
        {
            this.RestoreCellFormatForSheetCoordinates(savedFormats, range);
        }


        private void RestoreCellFormatForSheetCoordinates(SavedCellFormats savedFormats, CellRange range)
        {
            using (new SaveSelection(this))
            {
                // Entries are laid out row-major into the target range from its top-left cell, so
                // a target of another width wraps the data differently. A 2×2 snapshot a b c d
                // restored into a 3-column range puts a b c in the first row and d in the second.
                string[] formats = savedFormats.Data;
                int right = range.Right;
                int left = range.Left;
                int bottom = range.Bottom;
                int top = range.Top;
                int j = 0;
                for (int rowIndex = top; rowIndex <= bottom; rowIndex++)
                {
                    for (int columnIndex = left; columnIndex <= right; columnIndex++)
                    {
                        // When the snapshot runs out, the method returns at once and
                        // NumberFormatChanged is not raised.
                        if (j >= formats.Length)
                            return;

                        this.SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                        F1Book.NumberFormat = formats[j];
                        j++;
                    }
                }
            }
            // Raised with the restored selection, not the target range.
            OnNumberFormatChanged(new CellRangeEventArgs(Selection));
        }




        /// <summary>
        /// Collects cell texts
        /// </summary>
        /// <param name="range">Range where range contents are collected</param>
        /// <param name="optimize">Optimize size. It is not used for text ranges. Take this into account if you are going
        /// to use the result for applying texts</param>
        /// <returns></returns>
        public virtual SavedCellText SaveCellText(CellRange range, bool optimize)
        {
            return SaveCellTextForSheetCoordinates(range, optimize);
        }


        private SavedCellText SaveCellTextForSheetCoordinates(CellRange range, bool optimize)
        {
            // Cells are read by address rather than through the selection, so no selection scope
            // is needed. The RC accessors have no sheet argument, unlike the SRC ones used by
            // SetValue.
            int lastRow = this.F1Book.LastRow - 1;
            int lastColumn = this.F1Book.LastCol - 1;

            CellRange range2;
            if (optimize)
            {
                if (lastRow < range.Top) lastRow = range.Top;
                if (lastColumn < range.Left) lastColumn = range.Left;
                range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
            }
            else
                range2 = range;

            int size = (range2.Right - range2.Left + 1) * (range2.Bottom - range2.Top + 1);
            string[] data = new string[size];

            int j = 0;
            for (int rowIndex = range2.Top; rowIndex <= range2.Bottom; rowIndex++)
            {
                for (int columnIndex = range2.Left; columnIndex <= range2.Right; columnIndex++)
                {
                    // Stores the edit entry, as GetEntry returns it, not the displayed text.
                    data[j++] = F1Book.get_EntryRC(rowIndex + 1, columnIndex + 1);
                }
            }
            return new SavedCellText(range2, data);
        }


        private SavedCellValue SaveCellValueForSheetCoordinates(CellRange range, bool optimize)
        {
            int lastRow = F1Book.LastRow - 1;
            int lastColumn = F1Book.LastCol - 1;

            CellRange range2;
            if (optimize)
            {
                if (lastRow < range.Top) lastRow = range.Top;
                if (lastColumn < range.Left) lastColumn = range.Left;
                range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
            }
            else
                range2 = range;

            int size = (range2.Right - range2.Left + 1) * (range2.Bottom - range2.Top + 1);
            Tuple<object,short>[] tuplesArray = new Tuple<object,short>[size];

            int j = 0;
            for (int rowIndex = range2.Top; rowIndex <= range2.Bottom; rowIndex++)
            {
                for (int columnIndex = range2.Left; columnIndex <= range2.Right; columnIndex++)
                {
                    // Each value is kept with its type code so restore can call the matching
                    // setter. Number, text and logical values are stored natively; anything else
                    // is stored as its entry text.
                    Int16 valueType = F1Book.get_TypeRC(rowIndex + 1, columnIndex + 1);
                    object value;
                    switch (valueType)
                    {
                        case (Int16)EnumF1BookValueType.ValueTypeNumber:
                            value = F1Book.get_NumberRC(rowIndex + 1, columnIndex + 1);
                            break;
                        case (Int16)EnumF1BookValueType.ValueTypeText:
                            value = F1Book.get_TextRC(rowIndex + 1, columnIndex + 1);
                            break;
                        case (Int16)EnumF1BookValueType.ValueTypeLogical:
                            value = F1Book.get_LogicalRC(rowIndex + 1, columnIndex + 1);
                            break;
                        default:
                            value = F1Book.get_EntryRC(rowIndex + 1, columnIndex + 1);
                            break;
                    }
                    tuplesArray[j++] = new Tuple<object, short>(value, valueType);
                }
            }
            return new SavedCellValue(range2, tuplesArray);
        }


        /// <summary>
        /// Restores cell text for the stored range
        /// </summary>
        /// <param name="savedText">Cell text snapshot of a range</param>
        public virtual void RestoreCellText(SavedCellText savedText)
        {
            RestoreCellTextForSheetCoordinates(savedText, savedText.Range);
        }

        /// <summary>
        /// Restores cell text for a given range. The text part of savedText will be applied as far
        /// as possible to the given range.
        /// </summary>
        /// <param name="savedText">The snapshot.</param>
        /// <param name="range">The range to restore to. This range can be different from the range the
        /// snapshot was made for. If this range is smaller or partially off the snapshot range 
        /// or larger the snapshot range only the cell text of the snapshot will applied to the cells
        /// as far as possible to the given range.</param>
        public virtual void RestoreCellText(SavedCellText savedText, CellRange range)
        {
            RestoreCellTextForSheetCoordinates(savedText, range);
        }


        private void RestoreCellTextForSheetCoordinates(SavedCellText savedText, CellRange range)
        {
            string[] texts = savedText.Data;
            // Revert the the vertical order to insert MergedCells in the right order
            // because otherwise they might be overwritten by Normal Cell Texts when 
            int right = range.Right;
            int left = range.Left;
            int bottom = range.Bottom;
            int top = range.Top;
            // The snapshot is consumed from its last entry while walking from the bottom-right
            // cell, so if sizes differ the data lines up with the target's end. For example, a
            // 4-entry snapshot in a 3-wide, 2-high target fills the last four cells and leaves the
            // first two untouched.
            int j = texts.Length - 1;
            for (int rowIndex = bottom; rowIndex >= top; rowIndex--)
            {
                for (int columnIndex = right; columnIndex >= left; columnIndex--)
                {
                    if (j < 0)
                        return;
                    // Cells whose entry already matches are not written.
                    if (texts[j] != F1Book.get_EntryRC(rowIndex + 1, columnIndex + 1))
                        F1Book.set_EntryRC(rowIndex + 1, columnIndex + 1, texts[j]);
                    j--;
                }
            }
        }


        private void RestoreCellValueForSheetCoordinates(SavedCellValue savedValue, CellRange range)
        {
            Tuple<object,short>[] values = savedValue.Data;
            // Revert the the vertical order to insert MergedCells in the right order
            // because otherwise they might be overwritten by Normal Cell Texts when 
            int right = range.Right;
            int left = range.Left;
            int bottom = range.Bottom;
            int top = range.Top;
            // Same backward walk as RestoreCellTextForSheetCoordinates, aligned to the
            // bottom-right end of the target.
            int j = values.Length - 1;
            for (int rowIndex = bottom; rowIndex >= top; rowIndex--)
            {
                // j moves in the loop header together with columnIndex, one entry per cell, so the
                // switch cases below need not touch it.
                for (int columnIndex = right; columnIndex >= left; j--, columnIndex--)
                {
                    if (j < 0)
                        return;
                    object value = values[j].Item1;
                    short valueType = values[j].Item2;
                    string textValue = value as string;
                    switch (valueType)
                    {
                        case (Int16)EnumF1BookValueType.ValueTypeNumber:
                            // The stored object must be a boxed double here and a boxed bool for
                            // logical entries, as SaveCellValueForSheetCoordinates produces.
                            // Anything else fails the cast.
                            F1Book.set_NumberRC(rowIndex + 1, columnIndex + 1, (double)value);
                            continue;
                        case (Int16)EnumF1BookValueType.ValueTypeText:
                            // Text is written only when it differs from the cell's current text; a
                            // null text leaves the cell alone.
                            if (textValue != null && !textValue.Equals(F1Book.get_TextRC(rowIndex + 1, columnIndex + 1)))
                                F1Book.set_TextRC(rowIndex + 1, columnIndex + 1, textValue);
                            continue;
                        case (Int16)EnumF1BookValueType.ValueTypeLogical:
                            F1Book.set_LogicalRC(rowIndex + 1, columnIndex + 1, (bool)value);
                            continue;
                        default:
                            if (textValue != null && !textValue.Equals(F1Book.get_EntryRC(rowIndex + 1, columnIndex + 1)))
                                F1Book.set_EntryRC(rowIndex + 1, columnIndex + 1, textValue);
                            continue;
                    }
                }
            }
        }


        /// <summary>
        /// Gets the alignment of the cell.
        /// </summary>
        /// <param name="row">Row of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns></returns>
        public virtual CellAlignment GetCellAlign(int row, int column)
        {
            using (new SaveSelection(this))
            {
                // Alignment is read through the selection, so the single cell is selected inside
                // the scope.
                this.Selection = new CellRange(column, row);
                short horizAlign, vertAlign, orientation;
                bool wordwrap;
                this.F1Book.GetAlignment(out horizAlign, out wordwrap, out vertAlign, out orientation);
                F1HAlignConstants horizontalAlign = (F1HAlignConstants)horizAlign;
                F1VAlignConstants verticalAlign = (F1VAlignConstants)vertAlign;
                CellAlignment calign = new CellAlignment(ConvertHorizontalAlignment(horizontalAlign),
                                                         ConvertVerticalAlignment(verticalAlign),
                                                         wordwrap, orientation);
                return calign;
            }
        }


        /// <summary>
        /// Sets alignment options for individual cells in the range
        /// </summary>
        /// <param name="range">The range where the cell alignment should be set</param>
        /// <param name="align">Alignment to set</param>
        public virtual void SetCellAlign(CellRange range, CellAlignment align)
        {
            using (new SaveSelection(this))
            {
                Selection = range;
                short currentHorAlign, currentVertAlign, currentOrientation;
                bool wordwrap;
                // Starts from the alignment the book reports for the selected range. Parts flagged
                // invalid in align keep these values, so one call can change, for example, only
                // word wrap.
                this.F1Book.GetAlignment(out currentHorAlign, out wordwrap, out currentVertAlign, out currentOrientation);
                if (!align.HorizontalAlignInvalid)
                    currentHorAlign = (short)ConvertHorizontalAlignment(align.HorizontalAlign);
                if (!align.VerticalAlignInvalid)
                    currentVertAlign = (short)ConvertVerticalAlignment(align.VerticalAlign);
                if (!align.WordWrapInvalid)
                    wordwrap = align.WordWrap;
                if (!align.OrientationInvalid)
                    currentOrientation = align.Orientation;
                this.F1Book.SetAlignment(currentHorAlign, wordwrap, currentVertAlign, currentOrientation);
            }
        }


        /// <summary>
        /// Collects the alignment options of individual cells in the range
        /// </summary>
        /// <param name="range">The cell range where to collect the alignment options</param>
        /// <param name="optimize">If true the size of the collected alignments will be optimized</param>
        /// <returns></returns>
        public virtual SavedCellAlignments SaveCellAlignment(CellRange range, bool optimize)
        {
            return SaveCellAlignmentForSheetCoordinates(range, optimize);
        }

        private SavedCellAlignments SaveCellAlignmentForSheetCoordinates(CellRange range, bool optimize)
        {
            using(new SaveSelection(this))
            {
            CellRange range2;
            if (optimize)
            {
                int lastRow = this.F1Book.LastRow - 1;
                int lastColumn = this.F1Book.LastCol - 1;
                if (lastRow < range.Top) lastRow = range.Top;
                if (lastColumn < range.Left) lastColumn = range.Left;
                range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
            }
            else
                range2 = range;

            int size = (range2.Right - range2.Left + 1) * (range2.Bottom - range2.Top + 1);
            // Cell k starts at index 4k, so a 3-cell range uses 12 shorts.
            short[] alignments = new short[size*4]; // values of HorizAlign, VertAlign, Wordwrap and Orientation are stored subsequently as short

            int j = 0;
            for (int rowIndex = range2.Top; rowIndex <= range2.Bottom; rowIndex++)
            {
                for (int columnIndex = range2.Left; columnIndex <= range2.Right; columnIndex++)
                {
                    this.SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                    short horizAlign, orientation, vertAlign;
                    bool wordWrap;
                    // Get the Alignment for the cell at columnIndex/rowIndex
                    this.F1Book.GetAlignment(out horizAlign, out wordWrap, out vertAlign, out orientation);
                    alignments[j++] = horizAlign;
                    alignments[j++] = vertAlign;
                    alignments[j++] = (short)(wordWrap ? 1 : 0);
                    alignments[j++] = orientation;
                }
            }
            return new SavedCellAlignments(range2, alignments);
        }
        }


        /// <summary>
        /// Restores cell alignments for the stored range
        /// </summary>
        /// <param name="savedAlignments">Cell alignment snapshot of a range</param>
        public virtual void RestoreCellAlignment(SavedCellAlignments savedAlignments)
        {
            RestoreCellAlignmentForSheetCoordinates(savedAlignments, savedAlignments.Range);
        }


        /// <summary>
        /// Restores cells alignments for a given range. The alignment part of savedAlignments will be applied
        /// as far as possible to the given range.
        /// </summary>
        /// <param name="savedAlignments">The alignment snapshot.</param>
        /// <param name="range">The range to restore to. This range can be different from the range the
        /// snapshot was made for. If this range is smaller or partially off the snapshot range 
        /// or larger the snapshot range only the alignment values of the snapshot will applied to the cells
        /// as far as possible to the given range.</param>
        public virtual void RestoreCellAlignment(SavedCellAlignments savedAlignments, CellRange range)
        {
            RestoreCellAlignmentForSheetCoordinates(savedAlignments, range);
        }

        private void RestoreCellAlignmentForSheetCoordinates(SavedCellAlignments savedAlignments, CellRange range)
        {
            using (new SaveSelection(this))
            {
                short[] alignments = savedAlignments.Data;
                int right = range.Right;
                int left = range.Left;
                int bottom = range.Bottom;
                int top = range.Top;
                int j = 0;
                for (int rowIndex = top; rowIndex <= bottom; rowIndex++)
                {
                    for (int columnIndex = left; columnIndex <= right; columnIndex++)
                    {
                        // Four values are read per cell but only the first index is checked, so
                        // Data is expected to hold a multiple of four.
                        if (j >= alignments.Length)
                            return;
                        short horizAlign = alignments[j++];
                        short vertAlign = alignments[j++];
                        // Any non-zero value restores as word wrap on.
                        bool wordWrap = alignments[j++] != 0;
                        short orientation = alignments[j++];
                        this.SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                        this.F1Book.SetAlignment(horizAlign, wordWrap, vertAlign, orientation);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one CellAttributes per cell, walking sub-ranges recursively in order.
        /// RestoreCellsOfRange walks in the same order, so a snapshot lands on the same cells only
        /// in a range with the same sub-range structure.
        /// </summary>
        private void AddCellsOfRange(CellRange range, List<CellAttributes> attributes)
        {
            if (range.NumberOfSubRanges > 0)
            {
                foreach (CellRange range2 in range.SubRanges)
                    AddCellsOfRange(range2, attributes);
            }
            else
            {
                for (int rowIndex = range.Top; rowIndex <= range.Bottom; rowIndex++)
                {
                    for (int columnIndex = range.Left; columnIndex <= range.Right; columnIndex++)
                    {
                        // Each cell is selected in turn because pattern, border and font are read
                        // from the selection; callers hold a SaveSelection scope.
                        this.SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                        CellAttributes cellAttributes = new CellAttributes();

                        short pattern;
                        int foreColor, backColor;
                        this.F1Book.GetPattern(out pattern, out foreColor, out backColor);
                        cellAttributes.Pattern = pattern;
                        cellAttributes.ForegroundColor = foreColor;
                        cellAttributes.BackgroundColor = backColor;

                        short borderLeft = 0, borderRight = 0;
                        short borderTop = 0, borderBottom = 0;
                        short shade = 0;
                        int leftColor = 0, rightColor = 0, topColor = 0, bottomColor = 0;
                        // GetBorder takes ref parameters, so the locals must be initialised before
                        // the call.
                        this.F1Book.GetBorder(ref borderLeft, ref borderRight, ref borderTop,
                                              ref borderBottom, ref shade,
                                              ref leftColor, ref rightColor, ref topColor, ref bottomColor);
                        cellAttributes.BorderLeft = borderLeft;
                        cellAttributes.BorderRight = borderRight;
                        cellAttributes.BorderTop = borderTop;
                        cellAttributes.BorderBottom = borderBottom;
                        cellAttributes.Shade = shade;
                        cellAttributes.BorderLeftColor = leftColor;
                        cellAttributes.BorderRightColor = rightColor;
                        cellAttributes.BorderTopColor = topColor;
                        cellAttributes.BorderBottomColor = bottomColor;

                        string fontName = null;
                        F1CharSetConstants characterSet = 0;
                        short fontSize = 0;
                        bool fontBold = false, fontItalic = false, fontUnderline = false, fontStrikeout = false, fontOutline = false, fontShadow = false;
                        int fontColor = 0;
                        this.F1Book.GetFontEx(ref fontName, ref characterSet, ref fontSize, ref fontBold, ref fontItalic,
                                              ref fontUnderline, ref fontStrikeout, ref fontColor, ref fontOutline,
                                              ref fontShadow);
                        cellAttributes.FontName = fontName;
                        cellAttributes.FontCharSet = (byte)characterSet;
                        cellAttributes.FontSize = fontSize;
                        cellAttributes.FontColor = fontColor;
                        cellAttributes.FontBold = fontBold;
                        cellAttributes.FontItalic = fontItalic;
                        cellAttributes.FontUnderline = fontUnderline;
                        cellAttributes.FontStrikeout = fontStrikeout;
                        cellAttributes.FontOutline = fontOutline;
                        cellAttributes.FontShadow = fontShadow;

                        attributes.Add(cellAttributes);
                    }
                }
            }
        }


        /// <summary>
        /// Collects the attributes of individual cells in the range.
        /// </summary>
        /// <param name="range">The cell range where to collect cell attributes.</param>
        /// <param name="optimize">If true the size of the collected attributes will be optimized.</param>
        /// <returns>This routine collects all attributes from the passed cell range that defines cell contents formatting.
        /// This includes characters formattings (before applying cell number formatting), cell background colors and patterns and border coloring and styling.</returns>
        public virtual CellRangeAttributes SaveCellAttributes(CellRange range, bool optimize)
        {
            return SaveCellAttributesForSheetCoordinates(range, optimize);
        }


        private CellRangeAttributes SaveCellAttributesForSheetCoordinates(CellRange range, bool optimize)
        {
            using (new SaveSelection(this))
            {
                CellRange range2;
                if (optimize)
                {
                    int lastRow = this.F1Book.LastRow - 1;
                    int lastColumn = this.F1Book.LastCol - 1;
                    if (lastRow < range.Top) lastRow = range.Top;
                    if (lastColumn < range.Left) lastColumn = range.Left;
                    range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
                }
                else
                    range2 = range;
            
                List<CellAttributes> attributes = new List<CellAttributes>();
                AddCellsOfRange(range2, attributes);
                return new CellRangeAttributes(range2, attributes);
            }           
        }

        /// <summary>
        /// position is shared by reference across the recursion, so sub-ranges consume the flat
        /// list in sequence. The walk stops once the list is used up.
        /// </summary>
        private void RestoreCellsOfRange(CellRange range, List<CellAttributes> attributes, ref int position)
        {
            if (range.NumberOfSubRanges > 0)
            {
                foreach (CellRange range2 in range.SubRanges)
                    RestoreCellsOfRange(range2, attributes, ref position);
            }
            else
            {
                for (int rowIndex = range.Top; rowIndex <= range.Bottom; rowIndex++)
                {
                    for (int columnIndex = range.Left; columnIndex <= range.Right; columnIndex++)
                    {
                        if (position >= attributes.Count)
                            return;
                        SelectionInSheetCoordinates = new CellRange(columnIndex, rowIndex);
                        CellAttributes cellAttributes = attributes[position];
                        position++;
                        // Pattern and border colors are passed back as stored, without
                        // ConvertColor, because they were captured unconverted from the book.
                        F1Book.SetPattern(cellAttributes.Pattern, (UInt32)cellAttributes.ForegroundColor,
                                           (UInt32)cellAttributes.BackgroundColor);
                        F1Book.SetBorder(-1, cellAttributes.BorderLeft, cellAttributes.BorderRight,
                                          cellAttributes.BorderTop, cellAttributes.BorderBottom,
                                          cellAttributes.Shade, 0, (uint)cellAttributes.BorderLeftColor,
                                          (uint)cellAttributes.BorderRightColor, (uint)cellAttributes.BorderTopColor,
                                          (uint)cellAttributes.BorderBottomColor);
                        // An empty font name or a zero size keeps the cell's current value.
                        if (!string.IsNullOrEmpty(cellAttributes.FontName))
                            F1Book.FontName = cellAttributes.FontName;
                        if (cellAttributes.FontSize != 0)
                            F1Book.FontSize = (short)(cellAttributes.FontSize / 20);
                        F1Book.FontCharSet = (F1CharSetConstants)cellAttributes.FontCharSet;
                        F1Book.FontBold = cellAttributes.FontBold;
                        F1Book.FontItalic = cellAttributes.FontItalic;
                        F1Book.FontUnderline = cellAttributes.FontUnderline;
                        F1Book.FontStrikeout = cellAttributes.FontStrikeout;
                        // Only the font color goes through ConvertColor, because the FontColor
                        // property takes a Color.
                        F1Book.FontColor = ConvertColor((uint) cellAttributes.FontColor);
                        // Font outline, font shadow and Number Format are ignored
                    }
                }
            }
        }
        /// <summary>
        /// Collects the contents of individual cells in the range
        /// </summary>
        /// <param name="range">The cell range where to collect the cell contents</param>
        /// <param name="optimize">If true the size of the collected contents will be optimized</param>
        /// <returns></returns>
        public virtual CellRangeContent SaveCellContents(CellRange range, ContentOption option, bool optimize)
        {
            return SaveCellContentsForSheetCoordinates(range, option, optimize);
        }

        private CellRangeContent SaveCellContentsForSheetCoordinates(CellRange range, ContentOption option, bool optimize)
        {
            CellRangeAttributes cellAttributes = null;
            SavedCellAlignments cellalignments = null;
            SavedCellFormats cellFormats = null;
            SavedCellValue cellValue = null;

            // The clamp matches the part savers. With optimize, the parts receive the already
            // trimmed range and trim it again to the same result, so all parts share one range.
            int lastRow = this.F1Book.LastRow - 1;
            int lastColumn = this.F1Book.LastCol - 1;

            if (lastRow < range.Top) lastRow = range.Top;
            if (lastColumn < range.Left) lastColumn = range.Left;

            CellRange range2;
            if (optimize)
                range2 = new CellRange(range.Left, range.Top, Math.Min(range.Right, lastColumn), Math.Min(range.Bottom, lastRow));
            else
                range2 = range;

            // Each part is saved only if its flag is set; unset parts stay null and are skipped on
            // restore.
            if ((option & ContentOption.Attributes) == ContentOption.Attributes)
                cellAttributes = this.SaveCellAttributesForSheetCoordinates(range2, optimize);
            if ((option & ContentOption.Alignments) == ContentOption.Alignments)
                cellalignments = this.SaveCellAlignmentForSheetCoordinates(range2, optimize);
            if ((option & ContentOption.NumberFormats) == ContentOption.NumberFormats)
                cellFormats = this.SaveCellFormatForSheetCoordinates(range2, optimize);
            if ((option & ContentOption.CellText) == ContentOption.CellText)
                cellValue = this.SaveCellValueForSheetCoordinates(range2, optimize);
            return new CellRangeContent(range2, cellAttributes, cellalignments, cellFormats, cellValue);
        }


        /// <summary>
        /// Restores cell contents for the stored range
        /// </summary>
        /// <param name="content">Cell content snapshot of a range</param>
        public virtual void RestoreCellContents(CellRangeContent content)
        {
            RestoreCellContents(content, content.Range);
        }


        /// <summary>
        /// Restores contents of a range from a snapshot.
        /// </summary>
        /// <param name="content">The snapshot.</param>
        /// <param name="range">The range to restore to. This range can be different from the range the
        /// snapshot was made for. If this range is smaller or partially off the snapshot range 
        /// or larger the snapshot range only the cell text of the snapshot will applied to the cells
        /// as far as possible to the given range.</param>
        public virtual void RestoreCellContents(CellRangeContent content, CellRange range)
        {
            // Parts are restored in this order: attributes, alignments, number formats, then
            // values, so values are written last.
            if (content.CellAttributes != null)
            {
                this.RestoreCellAttributesForSheetCoordinates(content.CellAttributes, range);
            }
            if (content.CellAlignments != null)
            {
                this.RestoreCellAlignmentForSheetCoordinates(content.CellAlignments, range);
            }
            if (content.CellFormats != null)
            {
                this.RestoreCellFormatForSheetCoordinates(content.CellFormats, range);
            }
            if (content.CellValue != null)
            {
                this.RestoreCellValueForSheetCoordinates(content.CellValue, range);
            }
        }

        /// <summary>
        /// Restores cell attributes for the stored range
        /// </summary>
        /// <param name="savedAttributes">Cell attributes snapshot of a range</param>
        public virtual void RestoreCellAttributes(CellRangeAttributes savedAttributes)
        {
            this. RestoreCellAttributesForSheetCoordinates(savedAttributes, savedAttributes.Range);
        }


        /// <summary>
        /// Restores cell attributes for a given range.
        /// The attributes part of savedAttributes will be applied as far as possible to the given range.
        /// </summary>
        /// <param name="savedAttributes">The snapshot.</param>
        /// <param name="range">The range to restore to. This range can be different from the range the
        /// snapshot was made for. If this range is smaller or partially off the snapshot range 
        /// or larger the snapshot range only the attributes of the snapshot will applied to the cells 
        /// as far as possible to the given range.</param>
        public virtual void RestoreCellAttributes(CellRangeAttributes savedAttributes, CellRange range)
        {
            RestoreCellAttributesForSheetCoordinates(savedAttributes, range);
        }


        private void RestoreCellAttributesForSheetCoordinates(CellRangeAttributes savedAttributes, CellRange range)
        {
            using (new SaveSelection(this))
            {
                List<CellAttributes> attributes = savedAttributes.Attributes;
                int position = 0;
                this.RestoreCellsOfRange(range, attributes, ref position);
            }
        }


        /// <summary>
        /// Sets cell attributes of selected range to 'string selection style'.
        /// </summary>
        /// <param name="range"></param>
        public virtual void SetSelectionStyleCellAttributes(CellRange range)
        {
            using (new SaveSelection(this))
            {
                this.Selection = range;
                UInt32 bgColorSelectedObjectEnabled = 0;
                UInt32 fgColorSelectedObjectEnabled = 0xffffff; // White
                this.F1Book.SetPattern((short)1, fgColorSelectedObjectEnabled, bgColorSelectedObjectEnabled);
                UInt32 colorBorderObjectSelected = 0xff0000; // blue(frame BGR)
                this.F1Book.SetBorder((short)2, -1, -1, 2, 2, 0, colorBorderObjectSelected,
                                        0, 0, colorBorderObjectSelected, colorBorderObjectSelected);
                this.F1Book.FontColor = Color.Blue;
                this.F1Book.FontItalic = true;
            }
        }


        /// <summary>
        /// Restore cell attributes for charting range selection
        /// </summary>
        /// <param name="att"></param>
        public virtual void RestoreChartingRangeSelectionAttributes(CellRangeAttributes att)
        {
            // The object selection is captured before the cell attributes change and reselected
            // afterwards, using the ids ObjGetSelection returned.
            IEnumerable<int> selections = this.GetSelectedObjects();
            this.RestoreCellAttributes(att);
            this.SelectedObjects(selections);
        }


        /// <summary>
        /// Stores and sets the attributes of charting range selections
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public virtual CellRangeAttributes StoreAndSetChartingRangeSelectionAttributes(ColoredCellRange range)
        {
            IEnumerable<int> selections = this.GetSelectedObjects();
            // The snapshot is taken with optimize false, so it covers exactly the passed range and
            // can be put back cell for cell.
            CellRangeAttributes attributes = this.SaveCellAttributes(range, false);
            IList<CellRange> ranges = range.ConvertToList();
            using (new SaveSelection(this))
            {
                foreach (CellRange range2 in ranges)
                {
                    this.Selection = range2;

                    // Every range from ConvertToList must be a ColoredCellRange; any other type
                    // leaves coloredRange null and the next line throws.
                    ColoredCellRange coloredRange = range2 as ColoredCellRange;
                    UInt32 colorBorderObjectSelected = FormulaOneFullSheetRenderer.ConvertColor(coloredRange.Color);
                    this.F1Book.SetBorder((short)2, 0, 0, 0, 0, -1, colorBorderObjectSelected, 0, 0, colorBorderObjectSelected, colorBorderObjectSelected);
                }
            }
            this.SelectedObjects(selections);
            return attributes;
        }


        private IEnumerable<int> GetSelectedObjects()
        {
            short numberOfObjects = this.F1Book.ObjGetSelectionCount();
            IList<int> selectedObjects = new List<int>();
            // Indices are zero-based and run up to the count the book reports.
            for (short i = 0; i < numberOfObjects; i++)
            {
                int index = 0;
                this.F1Book.ObjGetSelection(i, ref index);
                selectedObjects.Add(index);
            }
            return selectedObjects;
        }


        private void SelectedObjects(IEnumerable<int> selectedObjects)
        {
            foreach (int id in selectedObjects)
            {
                this.F1Book.ObjSetSelection(id);
            }
        }


        /// <summary>
        /// Increases the number of decimal shown in a cell by appending an extra zero after the decimal.
        /// </summary>
        public virtual void IncreaseDecimals()
        {
            string number = String.Empty;
            // A General cell has no decimal pattern to extend. It is switched to Number and, if
            // the shown text has decimals, to a pattern with that many zeros; for example,
            // displayed "3.14159" gives "0.00000".
            if(this.NumberFormatType == NumberFormatType.General)
            {
                number = GetNumberFormat(F1Book.FormattedText);
                this.NumberFormatType = NumberFormatType.Number;
                // The type is read back from the book. The derived pattern replaces the fixed
                // format only if the book reports Number, and an empty pattern keeps the fixed
                // one.
                if (this.NumberFormatType == NumberFormatType.Number)
                {
                    if (!String.IsNullOrEmpty(number))
                    {
                        this.NumberFormat = number;
                    }
                }
            }

            StringBuilder stringBuilder = new StringBuilder(F1Book.NumberFormat);
            // The format string is searched for "." whatever the current culture.
            string sep = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
            int posSep = F1Book.NumberFormat.IndexOf(sep, StringComparison.Ordinal);
            if (posSep >= 0)
            {
                // One zero is inserted right after the first separator, so "0.00" becomes "0.000".
                stringBuilder.Insert(posSep + 1, "0");
            }
            else
            {
                int posFirstZero = F1Book.NumberFormat.IndexOf("0", StringComparison.Ordinal);
                if (posFirstZero >= 0)
                {
                    // Without a separator, ".0" goes after the first zero. "0" becomes "0.0", and
                    // "#,##0_);(#,##0)" becomes "#,##0.0_);(#,##0)", changing only the first
                    // section.
                    stringBuilder.Insert(posFirstZero + 1, sep + "0");
                }
                else // No zero Formatter until now, but a '#' Formatter.
                {
                    int posFirstNotZero = F1Book.NumberFormat.IndexOf("#", StringComparison.Ordinal);
                    if (posFirstNotZero >= 0)
                    {
                        // With only "#" digits, "#" becomes "#.0". A format with neither zero nor
                        // "#", such as "@", stays as it is but is still assigned and still raises
                        // NumberFormatChanged.
                        stringBuilder.Insert(posFirstNotZero + 1, sep + "0");
                    }
                }
            }
            this.NumberFormat = stringBuilder.ToString();
        }


        /// <summary>
        /// Decreases the number of decimal shown in a cell. The value is rounded to the nearest value
        /// that can be displayed using the number of decimal specified.
        /// </summary>
        public virtual void DecreaseDecimals()
        {
            string number = String.Empty;
            if (this.NumberFormatType == NumberFormatType.General)
            {
                number = GetNumberFormat(F1Book.FormattedText);
                this.NumberFormatType = NumberFormatType.Number;
                // work around for F1 (DE2618-67597)
                if (this.NumberFormatType == NumberFormatType.Number)
                {
                    if (!String.IsNullOrEmpty(number))
                    {
                        this.NumberFormat = number;
                    }
                }
            }

            StringBuilder stringBuilder = new StringBuilder(F1Book.NumberFormat);
            string sep = CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator;
            int posSep = F1Book.NumberFormat.IndexOf(sep, StringComparison.Ordinal);
            // Formats without a separator are left unchanged and no event is raised, although a
            // General cell has already been switched to Number above.
            if (posSep >= 0)
            {
                // Removes the character after the separator only if it is a zero; the replace is
                // limited to that one position.
                stringBuilder.Replace("0", String.Empty, posSep + 1, 1);
                posSep = F1Book.NumberFormat.IndexOf(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator,
                                                     StringComparison.Ordinal);
                // A trailing separator is dropped, so "0.0" becomes "0." and then "0".
                if (stringBuilder.ToString().EndsWith(sep))
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }
                else 
                if (stringBuilder.ToString().IndexOf("0", posSep + 1, 1, StringComparison.Ordinal) < 0) // Seperator is only character after comma
                {
                    // If the separator is now followed by something other than a zero, it is
                    // removed too: "0.0%" becomes "0.%" and then "0%". posSep still points at it,
                    // because only characters after it were removed.
                    stringBuilder.Replace(sep, String.Empty, posSep, 1);
                }
                this.NumberFormat = stringBuilder.ToString();
            }
        }

        static private string GetNumberFormat(string text)
        {
            StringBuilder formatBuilder = new StringBuilder();
            // The displayed text is searched with the current culture's separator, while the
            // pattern uses ".". Every character after the separator counts as a decimal, so
            // "12.5%" yields "0.00", and text without a separator yields an empty string.
            int sepIndex = text.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                                 StringComparison.Ordinal);
            int nOfDecimals = sepIndex >= 0 ? text.Length - sepIndex - 1 : 0;
            if (nOfDecimals > 0)
            {
                formatBuilder.Append("0.");
                for (int i = 0; i < nOfDecimals; i++)
                {
                    formatBuilder.Append("0");
                }
            }
            return formatBuilder.ToString();
        }

        /// <summary>
        /// Increases the cell Indent
        /// </summary>
        public virtual void IncreaseIndent()
        {
            // Indentation is a leading space in the number format. NumberFormatType trims it, so
            // an indented format still matches its built-in type. Each call adds one space: "0.00"
            // becomes " 0.00".
            F1Book.NumberFormat = " " + F1Book.NumberFormat;
            OnNumberFormatChanged(new CellRangeEventArgs(Selection));
        }


        /// <summary>
        /// Decreases the cell Indent
        /// </summary>
        public virtual void DecreaseIndent()
        {
            // Removes one leading space only; the event is raised even when there was none.
            if (F1Book.NumberFormat.IndexOf(" ", StringComparison.Ordinal) == 0)
            {
                F1Book.NumberFormat = F1Book.NumberFormat.Substring(1);
            }
            OnNumberFormatChanged(new CellRangeEventArgs(Selection));
        }


        /// <summary>
        /// Sets the formula of a cell.
        /// </summary>
        /// <param name="row">Row of the cell where the formula will be applied.</param>
        /// <param name="column">Column of the cell where the formula will be applied.</param>
        /// <param name="formula">Formula text</param>
        public virtual void SetFormula(int row, int column, string formula)
        {
            F1Book.set_FormulaSRC(Sheet.SheetIndex + 1, row + 1, column + 1, formula);
        }


        /// <summary>
        /// Returns a formula from an unlocalized cell.
        /// </summary>
        /// <param name="row">Row index of the cell.</param>
        /// <param name="column">Column index of the cell.</param>
        /// <returns>The formula of a formula cell as a string. If the cell is not a formula cell
        /// GetFormula will return an empty string. The string always is the English form of
        /// the expression. This routine should be used to retrieve the formula for storage.
        /// If you need the formula formatted for the current locale use the 
        /// <see cref="GetFormulaLocalized"/> method.</returns>
        public virtual string GetFormula(int row, int column)
        {
            return F1Book.get_FormulaSRC(Sheet.SheetIndex + 1, row + 1, column + 1);
        }
        
        /// <summary>
        /// Returns a formula from a cell formatted for presentation.
        /// </summary>
        /// <param name="row">Row index of the cell.</param>
        /// <param name="column">Column index of the cell.</param>
        /// <returns>The formula of a formula cell as a string. If the cell is not a formula cell
        /// GetFormula will return an empty string. The string is the formula formatted for
        /// the current locale and may contain local function names. 
        /// <see cref="GetFormula" />.</returns>
        public virtual string GetFormulaLocalized(int row, int column)
        {
            return F1Book.get_FormulaLocalSRC(Sheet.SheetIndex + 1, row + 1, column + 1);
        }


        /// <summary>
        /// Map Framework border types/Colors to FormulaOne border type constants/colors.
        /// </summary>
        /// <param name="f1Border">FormulaOne border type</param>
        /// <param name="f1Color">FormulaOne border color</param>
        /// <returns></returns>
        private CellBorderFormat MakeCellBorderFormat(F1BorderStyleConstants f1Border, uint f1Color)
        {
            Color color = ConvertColor(f1Color);
            CellBorderStyle borderStyle = CellBorderStyle.None;
            CellBorderWeight borderWeight = CellBorderWeight.Hairline;
            // Dash, dot and double are always reported with Hairline weight, and a style without a
            // case is reported as None. SetCellBorderFormat ignores the weight for these styles,
            // so they round-trip.
            switch (f1Border)
            {
                case F1BorderStyleConstants.F1BorderNone:
                    borderStyle = CellBorderStyle.None;
                    borderWeight = CellBorderWeight.Hairline;
                    break;
                case F1BorderStyleConstants.F1BorderHair:
                    borderStyle = CellBorderStyle.Solid;
                    borderWeight = CellBorderWeight.Hairline;
                    break;
                case F1BorderStyleConstants.F1BorderThin:
                    borderStyle = CellBorderStyle.Solid;
                    borderWeight = CellBorderWeight.Thin;
                    break;
                case F1BorderStyleConstants.F1BorderMedium:
                    borderStyle = CellBorderStyle.Solid;
                    borderWeight = CellBorderWeight.Medium;
                    break;
                case F1BorderStyleConstants.F1BorderThick:
                    borderStyle = CellBorderStyle.Solid;
                    borderWeight = CellBorderWeight.Thick;
                    break;
                case F1BorderStyleConstants.F1BorderDash:
                    borderStyle = CellBorderStyle.Dashed;
                    borderWeight = CellBorderWeight.Hairline;
                    break;
                case F1BorderStyleConstants.F1BorderDot:
                    borderStyle = CellBorderStyle.Dotted;
                    borderWeight = CellBorderWeight.Hairline;
                    break;
                case F1BorderStyleConstants.F1BorderDouble:
                    borderStyle = CellBorderStyle.Double;
                    borderWeight = CellBorderWeight.Hairline;
                    break;
            }
            CellBorderFormat border = new CellBorderFormat(borderStyle, borderWeight, color);
            return border;
        }


        /// <summary>
        /// Retrieve a border from the active cell.
        /// </summary>
        /// <param name="border">Bitmask specifying which borders of the cell should be included.</param>
        /// <returns></returns>
        public virtual CellBorders GetCellBorderFormat(CellBorder border)
        {
            CellBorders borders = new CellBorders();
            // Reads the format of the current selection. Edges not in the mask stay at the
            // CellBorders defaults, and the COM object is released before returning.
            IF1CellFormat format = this.m_F1Book.GetCellFormat();
            if ((border & CellBorder.Left) != 0)
            {
                borders.Left = this.MakeCellBorderFormat(format.get_BorderStyle(F1BorderConstants.F1BorderLeft),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderLeft));
            }
            if ((border & CellBorder.Right) != 0)
            {
                borders.Right = this.MakeCellBorderFormat(format.get_BorderStyle(F1BorderConstants.F1BorderRight),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderRight));
            }
            if ((border & CellBorder.Top) != 0)
            {
                borders.Top = this.MakeCellBorderFormat(format.get_BorderStyle(F1BorderConstants.F1BorderTop),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderTop));
            }
            if ((border & CellBorder.Bottom) != 0)
            {
                borders.Bottom = this.MakeCellBorderFormat(format.get_BorderStyle(F1BorderConstants.F1BorderBottom),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderBottom));
            }
            if ((border & CellBorder.InsideHorizontal) != 0)
            {
                borders.InsideHorizontal = this.MakeCellBorderFormat(format.get_BorderStyle(
                                            F1BorderConstants.F1BorderInteriorHorizontal),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderInteriorHorizontal));
            }
            if ((border & CellBorder.InsideVertical) != 0)
            {
                borders.InsideVertical = this.MakeCellBorderFormat(format.get_BorderStyle(
                                            F1BorderConstants.F1BorderInteriorVertical),
                                            (uint)format.get_BorderColor(F1BorderConstants.F1BorderInteriorVertical));
            }
            if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
            return borders;
        }


        /// <summary>
        /// Set the given border for the active cell.
        /// </summary>
        /// <param name="cellBorder">Border to set, specify color and border style.</param>
        /// <param name="border">Bitmask specifying which borders of the cell should be set.</param>
        public virtual void SetCellBorderFormat(CellBorderFormat cellBorder, CellBorder border)
        {
            // Only the edges selected in border are set on this fresh format object before
            // SetCellFormat applies it; the object is released afterwards.
            CM7RE.F1CellFormat cellFormat = this.m_F1Book.CreateNewCellFormat();

            F1BorderStyleConstants borderStyle;
            // Solid needs one of the four weights listed. A style or weight outside these cases
            // throws NotSupportedException before anything is changed.
            if (cellBorder.BorderStyle == CellBorderStyle.None)
                borderStyle = F1BorderStyleConstants.F1BorderNone;
            else if (cellBorder.BorderStyle == CellBorderStyle.Solid &&
                     cellBorder.BorderWeight == CellBorderWeight.Thick)
                borderStyle = F1BorderStyleConstants.F1BorderThick;
            else if (cellBorder.BorderStyle == CellBorderStyle.Solid &&
                     cellBorder.BorderWeight == CellBorderWeight.Medium)
                borderStyle = F1BorderStyleConstants.F1BorderMedium;
            else if (cellBorder.BorderStyle == CellBorderStyle.Solid &&
                     cellBorder.BorderWeight == CellBorderWeight.Thin)
                borderStyle = F1BorderStyleConstants.F1BorderThin;
            else if (cellBorder.BorderStyle == CellBorderStyle.Solid &&
                     cellBorder.BorderWeight == CellBorderWeight.Hairline)
                borderStyle = F1BorderStyleConstants.F1BorderHair;
            else if (cellBorder.BorderStyle == CellBorderStyle.Double)
                borderStyle = F1BorderStyleConstants.F1BorderDouble;
            else if (cellBorder.BorderStyle == CellBorderStyle.Dotted)
                borderStyle = F1BorderStyleConstants.F1BorderDot;
            else if (cellBorder.BorderStyle == CellBorderStyle.Dashed)
                borderStyle = F1BorderStyleConstants.F1BorderDash;
            else
                throw new NotSupportedException("BorderStyle is not supported");

            UInt32 color = ConvertColor(cellBorder.Color);
            if ((border & CellBorder.Bottom) == CellBorder.Bottom)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderBottom, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderBottom, color);
            }
            if ((border & CellBorder.Left) == CellBorder.Left)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderLeft, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderLeft, color);
            }
            if ((border & CellBorder.Right) == CellBorder.Right)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderRight, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderRight, color);
            }
            if ((border & CellBorder.Top) == CellBorder.Top)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderTop, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderTop, color);
            }
            if ((border & CellBorder.InsideHorizontal) == CellBorder.InsideHorizontal)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderInteriorHorizontal, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderInteriorHorizontal, color);
            }
            if ((border & CellBorder.InsideVertical) == CellBorder.InsideVertical)
            {
                cellFormat.set_BorderStyle(F1BorderConstants.F1BorderInteriorVertical, borderStyle);
                cellFormat.set_BorderColor(F1BorderConstants.F1BorderInteriorVertical, color);
            }
            this.m_F1Book.SetCellFormat(cellFormat);
            if (Marshal.IsComObject(cellFormat)) Marshal.ReleaseComObject(cellFormat);
        }

        /// <summary>
        /// Set the given border for the cells of the given range.
        /// </summary>
        /// <param name="range">The cell range where the border should be set.</param>
        /// <param name="cellBorder">Border to set, specify color and border style.</param>
        /// <param name="border">Bitmask specifying which borders of the cell should be set.</param>
        public virtual void SetCellBorderFormat(CellRange range, CellBorderFormat cellBorder, CellBorder border)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (cellBorder == null)
                throw new ArgumentNullException("cellBorder");

            using (new SaveSelection(this))
            {
                this.Selection = range;
                SetCellBorderFormat(cellBorder, border);
            }
        }

        /// <summary>
        /// Retrieve a border from the cells of a given cell range.
        /// </summary>
        /// <param name="range">The range to retrieve a border from. For multiple selections the borders of the
        /// first cell range are reported.</param>
        /// <param name="border">Bitmask specifying which borders of the cell should be retrieved.</param>
        /// <returns></returns>
        public virtual CellBorders GetCellBorderFormat(CellRange range, CellBorder border)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            CellBorders result;
            using (new SaveSelection(this))
            {
                this.Selection = range;
                result = GetCellBorderFormat(border);
            }
            return result;
        }


        /// <summary>
        /// Display symbols at the indicated cells.
        /// </summary>
        /// <param name="range">Cells where the markers/symbols shold be drawn.</param>
        /// <param name="markerType">The marker symbol to draw.</param>
        /// <param name="color">Color that should be used to draw the symbol.</param>
        public virtual void SetMarkers(CellRange range, MarkerType markerType, Color color)
        {
            // ranges in the sheet (e.g. Top = 0, Bottom = 0) are measured from zero,
            // but in the workbook ranges are with respect to 1, therefor we have to
            // add one to top and bottom (we're in single cell markers are possible, too)
            int top = range.Top + 1;
            int left = range.Left + 1;
            int bottom = range.Bottom + 1;
            int right = range.Right + 1;
            // A range with equal top and bottom and equal left and right is handled as a
            // single-cell marker. MarkerType.None removes the marker instead of adding one.
            if ((range.Top == range.Bottom) && (range.Left == range.Right)) // Single cell markers
            {
                if (markerType == MarkerType.None)
                {
                    F1Book.RemoveCellMarker(top, left);
                }
                else
                {
                    F1Book.AddCellMarker(top, left, (int)markerType, GraphicsHelper.ConvertToF1Color(color));
                }
            }
            else // Range markers
            {
                if (markerType == MarkerType.None)
                {
                    this.F1Book.RemoveRangeMarker(top, left, bottom, right);
                }
                else
                {
                    F1Book.AddRangeMarker(top, left, bottom, right, (int)markerType, GraphicsHelper.ConvertToF1Color(color));
                }
            }
            // Compute the affected area, which has to be repainted
            CM7RE.F1Rect f1Rect = F1Book.RangeToTwipsEx(top, left, bottom, right);
            Rectangle affectedCellArea = GraphicsHelper.TwipsToPixel(new Rectangle(f1Rect.Left, f1Rect.Top, f1Rect.Width, f1Rect.Height));
            // Mark the marked region for repaint
            this.m_F1Book.Invalidate(affectedCellArea);
        }

        /// <summary>
        /// Returns the row index for the row which contains rowAtSheet.
        /// </summary>
        /// <param name="rowAtSheet"></param>
        /// <returns></returns>
        public virtual int SheetRowToRendererRow(int rowAtSheet)
        {
            // This renderer shows the whole sheet, so renderer and sheet indices are the same.
            return rowAtSheet;
        }

        /// <summary>
        /// Returns the row index for the row which contains rowAtRenderer
        /// </summary>
        /// <param name="rowAtRenderer"></param>
        /// <returns></returns>
        public virtual int RendererRowToSheetRow(int rowAtRenderer)
        {
            return rowAtRenderer;
        }

        /// <summary>
        /// Returns the column index for the column which contains columnAtSheet
        /// </summary>
        /// <param name="columnAtSheet"></param>
        /// <returns></returns>
        public virtual int SheetColumnToRendererColumn(int columnAtSheet)
        {
            return columnAtSheet;
        }
        /// <summary>
        /// Returns the column index for the column which contains columnAtRenderer
        /// </summary>
        /// <param name="columnAtRenderer"></param>
        /// <returns></returns>
        public virtual int RendererColumnToSheetColumn(int columnAtRenderer)
        {
            return columnAtRenderer;
        }


        /// <summary>
        /// Sort in ascending or descending order, the currently selected range of cells.
        /// </summary>
        /// <param name="order">Enumeration specifying order to sort.</param>
        public virtual void Sort(SortOrder order)
        {
            // SortOrder.None returns without sorting. Otherwise the current selection is sorted,
            // with ascending passed as 1 and descending as -1.
            if (order == SortOrder.None)
                return;

            CellRange range = this.Selection;
            int sortOrder = 0;
            if (order == SortOrder.Ascending)
            {
                sortOrder = 1;
            }
            else if (order == SortOrder.Descending)
            {
                sortOrder = -1;
            }

            F1Book.Sort3(range.Top + 1, range.Left + 1, range.Bottom + 1, range.Right + 1, true, sortOrder, 0, 0);
        }

        /// <summary>
        /// Makes the active cell visible.
        /// </summary>
        public void ShowActiveCell()
        {
            this.F1Book.ShowActiveCell();
        }

        /// <summary>
        /// Makes the given range visible and assigns the range to the active selection.
        /// </summary>
        /// <param name="range">The range to assign to the selection.</param>
        public virtual void ShowRange(CellRange range)
        {
            // The range is selected only while ShowActiveCell runs; SaveSelection puts the earlier
            // selection back on exit.
            using (new SaveSelection(this))
            {
                this.Selection = range;
                this.F1Book.ShowActiveCell();
            }
        }


        /// <summary>
        /// Returns the index of the last column, which has contents, for the passed row.
        /// </summary>
        public int GetLastColumnForRow(int row)
        {
            // The book is one-based: the zero-based row goes in as row + 1 and the column comes
            // back minus 1.
            int lastColumnForRow = this.F1Book.get_LastColForRow(row + 1) - 1;
            return lastColumnForRow;
        }

        #endregion

        #region ICellRenderer Members

        /// <summary>
        /// The sheet where this renderer is connected to.
        /// </summary>
        public ISheet Sheet
        {
            get { return m_Sheet; }
        }

        public event EventHandler<SheetChangedEventArgs> RowsColumnsChanged
        {
            add { m_RowsColumnsChanged += value; }
            remove { m_RowsColumnsChanged -= value; }
        }


        /// <summary>
        /// Gets/Sets the Number Format of current selection.
        /// For a list of valid format strings see the sample application
        /// or the FormulaOne documentation (NumberFormat).
        /// </summary>
        public virtual string NumberFormat
        {
            get { return F1Book.NumberFormat; }
            set
            {
                // Every assignment raises NumberFormatChanged for the current selection.
                F1Book.NumberFormat = value;
                OnNumberFormatChanged(new CellRangeEventArgs(Selection));
            }
        }

        /// <summary>
        /// Gets/Sets the flag if a thousands separator should be displayed.
        /// </summary>
        public bool UseThousandsSeparator
        {
            // Detected by the "#,##" prefix only; a separator elsewhere in the format is not seen.
            get { return this.NumberFormat.StartsWith("#,##"); }
            set
            {
                // General is switched to Number first, so the prefix is never put in front of
                // "General".
                if (this.NumberFormatType == NumberFormatType.General)
                {
                    this.NumberFormatType = NumberFormatType.Number;
                }
                if (value)
                {
                    if (this.NumberFormat.StartsWith("#,##") == false)
                    {
                        // "0.00" becomes "#,##0.00", and clearing removes the first four
                        // characters again. Each assignment raises NumberFormatChanged, so
                        // switching from General raises it twice.
                        this.NumberFormat = "#,##" + this.NumberFormat;
                    }
                }
                else
                {
                    if (this.NumberFormat.StartsWith("#,##"))
                    {
                        this.NumberFormat = this.NumberFormat.Substring(4);
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets the currently selected number format
        /// </summary>
        public virtual NumberFormatType NumberFormatType
        {
            get
            {
                // Get the current NumberFormatString from the control
                String f1numberFormat = this.F1Book.NumberFormat.Trim();
                // The trimmed format is matched exactly against the book's list of built-in
                // formats; no match yields UserDefined.
                F1NumberFormat format = this.F1Book.GetFirstNumberFormat();
                try
                {
                    while (format != null)
                    {
                        if (format.NumberFormat.Equals(f1numberFormat))
                        {
                            if (format.Type == F1FormatTypeConstants.F1FormatCurrency)
                                return NumberFormatType.Currency;
                            else if (format.Type == F1FormatTypeConstants.F1FormatDateTime)
                                return NumberFormatType.DateTime;
                            else if (format.Type == F1FormatTypeConstants.F1FormatDate)
                                return NumberFormatType.Date;
                            else if (format.Type == F1FormatTypeConstants.F1FormatFraction)
                                return NumberFormatType.Fraction;
                            else if (format.Type == F1FormatTypeConstants.F1FormatGeneral)
                                return NumberFormatType.General;
                            else if (format.Type == F1FormatTypeConstants.F1FormatNumber)
                                return NumberFormatType.Number;
                            else if (format.Type == F1FormatTypeConstants.F1FormatPercent)
                                return NumberFormatType.Percent;
                            else if (format.Type == F1FormatTypeConstants.F1FormatScientific)
                                return NumberFormatType.Scientific;
                            else if (format.Type == F1FormatTypeConstants.F1FormatText)
                                return NumberFormatType.String;
                            else
                                return NumberFormatType.UserDefined;
                        }
                        try
                        {
                            // The same object is advanced in place, and an exception from
                            // GetNextNumberFormat ends the search.
                            this.F1Book.GetNextNumberFormat(format);
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                    return NumberFormatType.UserDefined;
                }
                finally
                {
                    // The search creates only this one COM object, which is released here however
                    // the getter returns.
                    if (format != null)
                        if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
                }
            }

            set
            {
                // Protection is off while the format command runs. UserDefined and any other
                // unlisted value restore it and throw NotSupportedException.
                bool protectionState = F1Book.EnableProtection;
                F1Book.EnableProtection = false;
                if (value == NumberFormatType.Currency)
                    this.F1Book.FormatCurrency0(); // 	#,##0_);(#,##0)
                else if (value == NumberFormatType.Date)
                    this.F1Book.FormatMdyy(); // 	m/d/yy
                else if (value == NumberFormatType.DateTime)
                    this.F1Book.NumberFormat = "m/d/yy h:mm"; // 	not supported
                else if (value == NumberFormatType.Fraction)
                    this.F1Book.FormatFraction(); //	# ?/?
                else if (value == NumberFormatType.General)
                    this.F1Book.FormatGeneral(); // 	General
                else if (value == NumberFormatType.Number)
                    this.F1Book.FormatFixed(); //  	0.00
                else if (value == NumberFormatType.Percent)
                    this.F1Book.FormatPercent(); // 0.00%
                else if (value == NumberFormatType.Scientific)
                    this.F1Book.FormatScientific(); //  0.00E+00
                else if (value == NumberFormatType.String)
                    this.F1Book.NumberFormat = "@"; //  not supported
                else
                {
                    F1Book.EnableProtection = protectionState;
                    throw new NotSupportedException(value + " is not supported");
                }
                F1Book.EnableProtection = protectionState;
                // Raised once the format is applied, for the current selection.
                OnNumberFormatChanged(new CellRangeEventArgs(Selection));
            }
        }


        /// <summary>
        /// Gets/Sets the horizontal alignment of new values entered in the selected cells or
        /// of the passed range
        /// </summary>
        public virtual CellHorizontalAlign HorizontalCellAlign
        {
            get
            {
                short horizAlign, vertAlign, orientation;
                bool wordwrap;
                F1Book.GetAlignment(out horizAlign, out wordwrap, out vertAlign, out orientation);
                F1HAlignConstants horizonzalAlign = (F1HAlignConstants)horizAlign;
                CellHorizontalAlign align = ConvertHorizontalAlignment(horizonzalAlign);

                return align;
            }
            set
            {
                IF1CellFormat format = m_F1Book.CreateNewCellFormat();
                // For Unknown, the new format is still applied, just without a horizontal
                // alignment set on it.
                if (value != CellHorizontalAlign.Unknown)
                    format.AlignHorizontal = ConvertHorizontalAlignment(value);
                this.F1Book.SetCellFormat(format);
                if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
            }
        }


        /// <summary>
        /// Gets/Sets the vertical alignment of new values entered in the selected cells or
        /// of the passed range.
        /// </summary>
        public virtual CellVerticalAlign VerticalCellAlign
        {
            get
            {
                short horizAlign, vertAlign, orientation;
                bool wordwrap;
                F1Book.GetAlignment(out horizAlign, out wordwrap, out vertAlign, out orientation);
                F1VAlignConstants verticalAlign = (F1VAlignConstants)vertAlign;
                CellVerticalAlign align = ConvertVerticalAlignment(verticalAlign);
                return align;
            }
            set
            {
                // Unknown changes nothing.
                if (value != CellVerticalAlign.Unknown)
                {
                    IF1CellFormat format = this.m_F1Book.CreateNewCellFormat();
                    format.AlignVertical = ConvertVerticalAlignment(value);
                    this.F1Book.SetCellFormat(format);
                    if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
                }
            }
        }


        /// <summary>
        /// Gets/Sets the font of the selected cell or the passed range
        /// </summary>
        public virtual Font Font
        {
            get
            {
                FontStyle fontStyle = FontStyle.Regular;
                if (m_F1Book.FontItalic) fontStyle |= FontStyle.Italic;
                if (m_F1Book.FontBold) fontStyle |= FontStyle.Bold;
                if (m_F1Book.FontUnderline) fontStyle |= FontStyle.Underline;
                if (m_F1Book.FontStrikeout) fontStyle |= FontStyle.Strikeout;

                // The book's size is divided by 20 to get points, and the character set is passed
                // as the GDI char set.
                Font font = new Font(
                    m_F1Book.FontName,
                    ConvertFontSizeFromF1(m_F1Book.FontSize),
                    fontStyle,
                    GraphicsUnit.Point,
                    (Byte)m_F1Book.FontCharSet);
                return font;
            }
            set
            {
                this.m_F1Book.FontCharSet = (F1CharSetConstants)value.GdiCharSet;
                this.m_F1Book.FontItalic = value.Italic;
                this.m_F1Book.FontBold = value.Bold;
                this.m_F1Book.FontUnderline = value.Underline;
                this.m_F1Book.FontStrikeout = value.Strikeout;
                this.m_F1Book.FontName = value.Name;
                // Size is cast to Int16, so fractional sizes are cut: 10.5 becomes 10. The Font's
                // size is taken in the Font's own unit.
                this.m_F1Book.FontSize = (Int16)value.Size;
            }
        }


        /// <summary>
        /// Gets/Sets the color of the font of the selected cell or the passed range
        /// </summary>
        public virtual Color FontColor
        {
            get { return m_F1Book.FontColor; }
            set { this.m_F1Book.FontColor = value; }
        }


        /// <summary>
        /// Gets/Sets the background color of the selected cell or the passed range
        /// </summary>
        public virtual Color BackColor
        {
            get
            {
                // Reads the pattern foreground and applies the same byte swap as ConvertColor:
                // 0x00563412 gives R 0x12, G 0x34, B 0x56 with alpha 255.
                IF1CellFormat format = m_F1Book.GetCellFormat();
                UInt32 color = format.PatternFG;
                Byte r = (byte)(color >> 16);
                Byte g = (byte)(color >> 8);
                Byte b = (byte)(color);
                if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
                return Color.FromArgb(b, g, r);
            }
            set
            {
                IF1CellFormat format = this.m_F1Book.CreateNewCellFormat();
                // the color order is BGR, not RGB
                UInt32 color = (UInt32)(value.B << 16);
                // With R 0x12, G 0x34, B 0x56 the value is 0x563412; unlike ConvertColor, no alpha
                // byte is set.
                color += (UInt32)(value.G << 8);
                color += value.R;
                format.PatternFG = color;
                // Only Color.Empty clears the pattern. Any other color, Color.Transparent
                // included, sets a solid fill when the new format's pattern style is None.
                if (value == Color.Empty)
                {
                    format.PatternStyle = 0;
                }
                else if (format.PatternStyle == (Int16) F1PatternConstants.F1PatternNone)
                {
                    format.PatternStyle = (Int16)F1PatternConstants.F1PatternFill;
                }
                this.m_F1Book.SetCellFormat(format);
                if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
            }
        }


        /// <summary>
        /// Gets/Sets if new entered values in the selected cells or in the passed
        /// range should be wrapped to the next line of the cell text, if the values don't fit in
        /// the overall width of the cell.
        /// </summary>
        public virtual bool WordWrap
        {
            get { return m_F1Book.WordWrap; }
            set { this.m_F1Book.WordWrap = value; }
        }

        /// <summary>
        /// Gets/Sets the currently selected cells
        /// in the worksheet as defined by the ActiveCellIndex property. Selection
        /// does not necessarily have to contain the ActiveCell. A cell selection
        /// is done with the keyboard by pressing shift arrow and with the mouse
        /// by dragging on the control.
        /// </summary>
        public virtual CellRange Selection
        {
            // Both Selection and SelectionInSheetCoordinates read and write the sheet's own
            // selection.
            get { return SelectionInSheetCoordinates; }
            set { SelectionInSheetCoordinates = value; }
        }

        private CellRange SelectionInSheetCoordinates
        {
            get { return m_Sheet.Selection; }
            set { m_Sheet.Selection = value; }
        }

        /// <summary>
        /// Cell content currently being edited in the selected cell.
        /// </summary>
        public virtual string Entry
        {
            get { return F1Book.Entry; }
            set { this.F1Book.Entry = value; }
        }


        /// <summary>
        /// Determines if the string provided is in a valid entry format
        /// </summary>
        /// <param name="entry">Entry value to validate</param>
        /// <returns>true if the entry can be stored, otherwise false. Note: validation checks
        /// if content can be stored in this cell of a spreadsheet control and does not
        /// validate the form of a text entered for a formula.</returns>
        public bool IsValidEntry(string entry)
        {
            return this.F1Book.IsValidEntry(entry);
        }


        /// <summary>
        /// Probes protection cell by cell by moving the active cell; the finally block puts the
        /// active cell back even if a probe throws. A null selection counts as unlocked. A
        /// selection extending below Sheet.LastRow, or right of a row's last used column, counts as
        /// locked without probing.
        /// </summary>
        private Boolean IsSelectionLocked(CellRange selection)
        {
            if (selection == null)
                return false;

            CellRange activeCell = GetActiveCell();
            try
            {

                int sheetLastRow = Sheet.LastRow;
                if (selection.Bottom > sheetLastRow)
                    return true;

                int selectionBottom = Math.Min(selection.Bottom, Sheet.LastRow);
                for (int r = selection.Top; r <= selectionBottom; r++)
                {
                    int rowLastColumn = GetLastColumnForRow(r);
                    if (selection.Right > rowLastColumn)
                        return true;
                    int selectionRight = Math.Min(selection.Right, rowLastColumn);
                    for (int c = selection.Left; c <= selectionRight; c++)
                    {
                        // SetActiveCell takes one-based coordinates.
                        m_F1Book.SetActiveCell(r + 1, c + 1);
                        IF1CellFormat format = m_F1Book.GetCellFormat();
                        bool locked = format.ProtectionLocked;
                        if (Marshal.IsComObject(format)) Marshal.ReleaseComObject(format);
                        if (locked)
                            return true;
                    }
                }
                return false;
            }
            finally
            {
                m_F1Book.SetActiveCell(activeCell.Top + 1, activeCell.Left + 1);
            }
        }

        /// <summary>
        /// Gets/Sets if cell(s) are locked or unlocked
        /// Note: Cell Protection must be active for the Worksheet
        /// </summary>
        public virtual Boolean GetCellProtection()
        {
            CellRange range = Selection;
            if (range == null)
                return false;
            // While probing, selection events are suppressed and selections are hidden.
            // ShowSelections gets its earlier value back, but SuppressSelectionChangedEvent is set
            // to false whatever it was before.
            bool repaintState = m_Sheet.FormulaOneWorkbook.ShowSelections;
            try
            {
                m_Sheet.FormulaOneWorkbook.SuppressSelectionChangedEvent = true;
                m_Sheet.FormulaOneWorkbook.ShowSelections = false;
                int row, col;
                m_F1Book.GetActiveCell(out row, out col);
                bool res = IsSelectionLocked(range);
                // The active cell is also restored here, with the raw one-based values the book
                // reported.
                m_F1Book.SetActiveCell(row, col);
                return res;
            }
            finally
            {
                m_Sheet.FormulaOneWorkbook.SuppressSelectionChangedEvent = false;
                m_Sheet.FormulaOneWorkbook.ShowSelections = repaintState;
            }
        }

        /// <summary>
        /// Sets the cell protection for the current selection
        /// </summary>
        public virtual void SetCellProtection(Boolean protect)
        {
            bool protection, hidden;
            // The current flags are read only to keep the hidden flag; only the locked flag
            // changes.
            this.m_F1Book.GetProtection(out protection, out hidden);
            this.m_F1Book.SetProtection(protect, hidden);
        }

        /// <summary>
        /// Gets the protection state of the activecell
        /// </summary>
        public bool IsActiveCellProtected
        {
            get
            {
                bool protection, hiddenFormula;
                this.m_F1Book.GetProtection(out protection, out hiddenFormula);
                return protection;
            }
        }

        /// <summary>
        /// Sets the font of the selected cell or the passed range.
        /// </summary>
        /// <param name="range">the currently selected range</param>
        /// <param name="font">font to set</param>
        public virtual void SetFont(CellRange range, Font font)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (font == null)
                throw new ArgumentNullException("font");
            using (new SaveSelection(this))
            {
                this.Selection = range;
                this.Font = font;
            }
        }

        /// <summary>
        /// Gets the font of the selected cell or the passed range.
        /// </summary>
        /// <param name="range">the currently selected range</param>
        public virtual Font GetFont(CellRange range)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            Font font;
            using (new SaveSelection(this))
            {
                this.Selection = range;
                font = this.Font;
            }
            return font;
        }


        /// <summary>
        /// Sets the color of the font of the selected cell or the passed range
        /// </summary>
        /// <param name="range">the currently selected range</param>
        /// <param name="color">Color to set</param>
        public virtual void SetFontColor(CellRange range, Color color)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            using (new SaveSelection(this))
            {
                this.Selection = range;
                this.FontColor = color;
            }
        }

        /// <summary>
        /// Gets the color of the font of the selected cell or the passed range.
        /// </summary>
        /// <param name="range">the currently selected range</param>
        public virtual Color GetFontColor(CellRange range)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            Color fontColor;
            using (new SaveSelection(this))
            {
                this.Selection = range;
                fontColor = this.FontColor;
            }
            return fontColor;
        }


        /// <summary>
        /// Sets the background color of the selected cell or the passed range.
        /// </summary>
        /// <param name="range">the currently selected range</param>
        /// <param name="background">Background to set</param>
        public virtual void SetCellBackground(CellRange range, CellBackground background)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (background == null)
                throw new ArgumentNullException("background");
            using (new SaveSelection(this))
            {
                this.Selection = range;
                this.Background = background;
            }
        }

        /// <summary>
        /// Gets the background color of the selected cell or the passed range.
        /// </summary>
        /// <param name="range">the currently selected range</param>
        public virtual CellBackground GetCellBackground(CellRange range)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            CellBackground background;
            using (new SaveSelection(this))
            {
                this.Selection = range;
                background = this.Background;
            }
            return background;
        }

        /// <summary>
        /// Gets/Sets the background pattern and color of the selected cell or the passed range.
        /// </summary>
        public virtual CellBackground Background
        {
            get
            {
                int foreColor, backColor;
                short pattern;
                this.F1Book.GetPattern(out pattern, out foreColor, out backColor);
                Color foregroundColor = ConvertColor((uint)foreColor);
                Color backgroundColor = ConvertColor((uint)backColor);
                CellBackgroundPattern backgroundPattern = CellBackgroundPattern.None;
                // Pattern codes without a case stay None.
                switch (pattern)
                {
                    case (short)F1PatternConstants.F1PatternNone:
                        backgroundPattern = CellBackgroundPattern.None;
                        break;
                    case (short)F1PatternConstants.F1PatternFill:
                        backgroundPattern = CellBackgroundPattern.Fill;
                        break;
                    case (short)F1PatternConstants.F1PatternDottedMedium:
                        backgroundPattern = CellBackgroundPattern.DottedMedium;
                        break;
                    case (short)F1PatternConstants.F1PatternDottedDense:
                        backgroundPattern = CellBackgroundPattern.DottedDense;
                        break;
                    case (short)F1PatternConstants.F1PatternDottedLight:
                        backgroundPattern = CellBackgroundPattern.DottedLight;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedHorizontalThick:
                        backgroundPattern = CellBackgroundPattern.HatchedHorizontalThick;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedVerticalThick:
                        backgroundPattern = CellBackgroundPattern.HatchedVerticalThick;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedBackwardThick:
                        backgroundPattern = CellBackgroundPattern.HatchedBackwardThick;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedForewardThick:
                        backgroundPattern = CellBackgroundPattern.HatchedForewardThick;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedHorizontal:
                        backgroundPattern = CellBackgroundPattern.HatchedHorizontal;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedVertical:
                        backgroundPattern = CellBackgroundPattern.HatchedVertical;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedBackward:
                        backgroundPattern = CellBackgroundPattern.HatchedBackward;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedForeward:
                        backgroundPattern = CellBackgroundPattern.HatchedForeward;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedCross:
                        backgroundPattern = CellBackgroundPattern.HatchedCross;
                        break;
                    case (short)F1PatternConstants.F1PatternHatchedDiagonalCross:
                        backgroundPattern = CellBackgroundPattern.HatchedDiagonalCross;
                        break;
                    case (short)F1PatternConstants.F1PatternDottedVeryLight:
                        backgroundPattern = CellBackgroundPattern.DottedVeryLight;
                        break;
                    case (short)F1PatternConstants.F1PatternDottedUltraLight:
                        backgroundPattern = CellBackgroundPattern.DottedUltraLight;
                        break;
                }
                return new CellBackground(backgroundPattern, foregroundColor, backgroundColor);
            }
            set
            {
                // Null clears the pattern, with ConvertColor(Color.Transparent) used for both
                // colors.
                if (value == null)
                {
                    UInt32 color = ConvertColor(Color.Transparent);
                    this.F1Book.SetPattern((short)0, color, color);
                }
                else
                {
                    short pattern = 0;
                    // Patterns without a case keep the value 0.
                    switch (value.Pattern)
                    {
                        case CellBackgroundPattern.None:
                            pattern = (short)F1PatternConstants.F1PatternNone;
                            break;
                        case CellBackgroundPattern.Fill:
                            pattern = (short)F1PatternConstants.F1PatternFill;
                            break;
                        case CellBackgroundPattern.DottedDense:
                            pattern = (short)F1PatternConstants.F1PatternDottedDense;
                            break;
                        case CellBackgroundPattern.DottedMedium:
                            pattern = (short)F1PatternConstants.F1PatternDottedMedium;
                            break;
                        case CellBackgroundPattern.DottedLight:
                            pattern = (short)F1PatternConstants.F1PatternDottedLight;
                            break;
                        case CellBackgroundPattern.DottedVeryLight:
                            pattern = (short)F1PatternConstants.F1PatternDottedVeryLight;
                            break;
                        case CellBackgroundPattern.DottedUltraLight:
                            pattern = (short)F1PatternConstants.F1PatternDottedUltraLight;
                            break;
                        case CellBackgroundPattern.HatchedHorizontalThick:
                            pattern = (short)F1PatternConstants.F1PatternHatchedHorizontalThick;
                            break;
                        case CellBackgroundPattern.HatchedVerticalThick:
                            pattern = (short)F1PatternConstants.F1PatternHatchedVerticalThick;
                            break;
                        case CellBackgroundPattern.HatchedBackwardThick:
                            pattern = (short)F1PatternConstants.F1PatternHatchedBackwardThick;
                            break;
                        case CellBackgroundPattern.HatchedForewardThick:
                            pattern = (short)F1PatternConstants.F1PatternHatchedForewardThick;
                            break;
                        case CellBackgroundPattern.HatchedDiagonalCross:
                            pattern = (short)F1PatternConstants.F1PatternHatchedDiagonalCross;
                            break;
                        case CellBackgroundPattern.HatchedHorizontal:
                            pattern = (short)F1PatternConstants.F1PatternHatchedHorizontal;
                            break;
                        case CellBackgroundPattern.HatchedVertical:
                            pattern = (short)F1PatternConstants.F1PatternHatchedVertical;
                            break;
                        case CellBackgroundPattern.HatchedBackward:
                            pattern = (short)F1PatternConstants.F1PatternHatchedBackward;
                            break;
                        case CellBackgroundPattern.HatchedForeward:
                            pattern = (short)F1PatternConstants.F1PatternHatchedForeward;
                            break;
                        case CellBackgroundPattern.HatchedCross:
                            pattern = (short)F1PatternConstants.F1PatternHatchedCross;
                            break;
                    }
                    this.F1Book.SetPattern(pattern, ConvertColor(value.ForegroundColor), ConvertColor(value.BackgroundColor));
                }
            }
        }

        /// <summary>
        /// Gets the color table of the FormulaOne control associated with the renderer.
        /// </summary>
        public Color[] ColorTable
        {
            get
            {
                // 56 palette entries. The book's palette index is one-based, while the array is
                // zero-based.
                Color[] colors = new Color[56];
                for (int i = 0; i < 56; i++)
                {
                    // The indexing starts at 1 in formula one!
                    colors[i] = F1Book.get_PaletteEntry(i+1);
                }
                return colors;
            }        }

        /// <summary>
        /// Smallest zero-index based row number.
        /// </summary>
        public int MinimumRow
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Largest zero-index based row number.
        /// </summary>
        public int MaximumRow
        {
            get
            {
                // Zero-based, so the sheet has 16384 rows.
                return 16383;
            }
        }

        /// <summary>
        /// Smallest zero-index based column number.
        /// </summary>
        public int MinimumColumn
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Largest zero-index based column number.
        /// </summary>
        public int MaximumColumn
        {
            get
            {
                // Zero-based, so the sheet has 256 columns.
                return 255;
            }
        }
        #endregion

        #region Events
        #region EndEdit
        private event EventHandler<EditEventArgs> m_EndEdit;

        /// <summary>
        /// Raises EndEdit event
        /// </summary>
        protected internal virtual void OnEndEdit(EditEventArgs e)
        {
            // The flag stops reentry: if a handler causes another EndEdit while running, that
            // nested event is not raised. The flag is cleared in finally, so a throwing handler
            // does not block later events.
            if (m_EndEditInProgress == false && m_EndEdit != null)
            {
                try
                {
                    m_EndEditInProgress = true;
                    m_EndEdit(this, e);
                }
                finally
                {
                    m_EndEditInProgress = false;
                }
            }
        }

        /// <summary>
        /// Raised when edit mode ends.
        /// </summary>
        public event EventHandler<EditEventArgs> EndEdit
        {
            add { m_EndEdit += value; }
            remove { m_EndEdit -= value; }
        }

        #endregion

        #region StartEdit
        private event EventHandler<EditEventArgs> m_StartEdit;


        /// <summary>
        /// Raises StartEdit event
        /// </summary>
        protected internal virtual void OnStartEdit(EditEventArgs e)
        {
            if (m_StartEdit != null)
                m_StartEdit(this, e);
        }

        /// <summary>
        /// Raised when edit mode starts.
        /// </summary>
        public event EventHandler<EditEventArgs> StartEdit
        {
            add { m_StartEdit += value; }
            remove { m_StartEdit -= value; }
        }
        #endregion

        #region MouseUp
        private event EventHandler<MouseEventArgs> m_MouseUp;


        /// <summary>
        /// Raises MouseUp event
        /// </summary>
        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
            if (m_MouseUp != null)
                m_MouseUp(this, e);
        }

        /// <summary>
        /// When the mouse button is released.
        /// </summary>
        public event EventHandler<MouseEventArgs> MouseUp
        {
            add { m_MouseUp += value; }
            remove { m_MouseUp -= value; }
        }
        #endregion

        #region MouseDown
        private event EventHandler<MouseEventArgs> m_MouseDown;


        /// <summary>
        /// Raises MouseDown event
        /// </summary>
        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
            if (m_MouseDown != null)
                m_MouseDown(this, e);
        }

        /// <summary>
        /// When the mouse button is pressed.
        /// </summary>
        public event EventHandler<MouseEventArgs> MouseDown
        {
            add { m_MouseDown += value; }
            remove { m_MouseDown -= value; }
        }
        #endregion

        #region NumberFormatChanged
        private event EventHandler<CellRangeEventArgs> m_NumberFormatChanged;


        /// <summary>
        /// Raises NumberFormatChanged event
        /// </summary>
        protected internal virtual void OnNumberFormatChanged(CellRangeEventArgs e)
        {
            if (m_NumberFormatChanged != null)
                m_NumberFormatChanged(this, e);
        }

        /// <summary>
        /// Raised when cell's format is changed.
        /// </summary>
        public event EventHandler<CellRangeEventArgs> NumberFormatChanged
        {
            add { m_NumberFormatChanged += value; }
            remove { m_NumberFormatChanged -= value; }
        }
        #endregion

        #region EndRecalc
        private event EventHandler m_EndRecalc;

        /// <summary>
        /// Raises EndRecalc event
        /// </summary>
        protected internal virtual void OnEndRecalc(EventArgs e)
        {
            if (m_EndRecalc != null)
                m_EndRecalc(this, e);
        }


        /// <summary>
        /// Raised after a sheet is recalculated.
        /// </summary>
        public event EventHandler EndRecalc
        {
            add { m_EndRecalc += value; }
            remove { m_EndRecalc -= value; }
        }
        #endregion

        /// <summary>
        /// RowsColumnsChanged
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRowsColumnsChanged(SheetChangedEventArgs e)
        {
            // The sheet is notified first, then this renderer's subscribers.
            m_Sheet.FireRowsColumnsChangedEvent(this, e);
            if (m_RowsColumnsChanged != null)
                m_RowsColumnsChanged(this, e);
        }


        /// <summary>
        /// Convert a font size from FormulaOne (twips?) to points
        /// </summary>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public static float ConvertFontSizeFromF1(Int32 fontSize)
        {
            // Example: 240 gives 12.0.
            return (float) (fontSize/20.0);
        }

        #endregion

        #region ICmFormattedSerializable Members

        /// <summary>
        /// Serializes the required data
        /// </summary>
        /// <param name="target">The serialization target.</param>
        public void WriteTo(ICmFormattedSerializationTarget target)
        {
            // Properties are written only when the target defines the
            // SerializeCellFormatsCondition condition. Every value comes from the current
            // selection or active cell, and booleans are formatted with the current culture.
            if(target.Conditions.GetDefinedValue("SerializeCellFormatsCondition") != null)
            {
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_Font_DisplayName, FormattedSerializationHelper.FormatFont(Font));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_NumberFormat_DisplayName, NumberFormat);
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(NumberFormatType));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_NumberFormatType_DisplayName, converter.ConvertToString(this.NumberFormatType));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_UseThousandsSeparator_DisplayName, this.UseThousandsSeparator.ToString(CultureInfo.CurrentCulture));
                converter = TypeDescriptor.GetConverter(typeof(CellHorizontalAlign));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_HorizontalCellAlign_DisplayName, converter.ConvertToString(this.HorizontalCellAlign));
                converter = TypeDescriptor.GetConverter(typeof(CellVerticalAlign));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_VerticalCellAlign_DisplayName, converter.ConvertToString(this.VerticalCellAlign));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_FontColor_DisplayName, FormattedSerializationHelper.FormatColor(this.FontColor));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_BackColor_DisplayName, FormattedSerializationHelper.FormatColor(this.BackColor));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_WordWrap_DisplayName, this.WordWrap.ToString(CultureInfo.CurrentCulture));
                target.WriteProperty(Controls.SpreadsheetControl.SpreadsheetControlResources.FormulaOneFullSheetRenderer_CellsLocked_DisplayName, this.IsActiveCellProtected.ToString(CultureInfo.CurrentCulture));
            }
        }

        #endregion

    }
}
