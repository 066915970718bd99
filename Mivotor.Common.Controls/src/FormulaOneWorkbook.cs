/*
 * Wraps a hosted F1Book spreadsheet control as an IWorkbook. It keeps one FormulaOneSheet wrapper
 * per control sheet in SheetList, converts the control's 1-based sheet, row and column numbers to
 * 0-based ones, and turns the control's raw mouse, edit, fill, move and recalc events into
 * workbook and sheet events. Several end-of-gesture events are queued with BeginInvoke and handled
 * later by the Invoke* methods. Those methods read state that the start handlers and OnMouseUp
 * recorded earlier: the start range, the saved cell contents and the operation flag. Content moves
 * in and out of the control as a native global-memory blob, which also underlies the Base64 text
 * form, XML serialization and partial export. Cached sheet indexes are reset to -1 whenever the
 * control's sheet set may have changed, so the next read asks the control again.
 */
namespace Mivotor.Common.Controls
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using System.Linq;
    using System.Runtime.InteropServices;
    using AxCM7RE;
    using Mivotor.Common.Serialization;
    using Mivotor.Common.Controls.Properties;
    using Mivotor.Common.Controls.SpreadsheetControl;
    using CM7RE;
    using System.IO;
    using System.Xml;
    using System.Globalization;

    #endregion

    /// <summary>
    /// Also the serialization unit: ICmSerializable.WriteTo stores the Base64 workbook data, the
    /// print engine and per-sheet data, and ReadFrom restores them in that same order.
    /// </summary>
    [CmDataContract]
    internal class FormulaOneWorkbook : IWorkbook, ICmSerializable, IDisposable
    {
        #region - Proxy class -

        /// <summary>
        /// The Global Memory Flag constants that are passed to the GlobalAlloc function.
        /// </summary>
        public const int GMEM_FIXED = 0x0000;
        /// <summary>
        /// GMEM_MOVEABLE is the only flag ReadFromBlob passes; a moveable block must be locked with
        /// GlobalLock to get a usable pointer and unlocked before GlobalFree.
        /// </summary>
        public const int GMEM_MOVEABLE = 0x0002;
        /// <summary>
        /// Combines the fixed and zero-initialise flags; the forward reference to GMEM_ZEROINIT
        /// resolves because both are compile-time constants.
        /// </summary>
        public const int GMEM_ZEROPOINT = (GMEM_FIXED | GMEM_ZEROINIT);
        public const int GMEM_ZEROINIT = 0x0040;

        /// <summary>
        /// Allocates the specified number of bytes from the heap.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalAlloc(int wFlags, int dwBytes);

        /// <summary>
        /// Returns the size in bytes of a global memory block; WriteToBlob uses it to size the
        /// managed copy of the control's output.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UIntPtr GlobalSize(IntPtr hMem);

        /// <summary>
        /// Locks a global memory block and returns a pointer to its first byte; ReadFromBlob and
        /// WriteToBlob pair each lock with GlobalUnlock before GlobalFree.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr handle);

        /// <summary>
        /// Releases a global memory block, both the one ReadFromBlob allocates and the one the
        /// control hands back from WriteToBlobEx.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalFree(IntPtr handle);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hMem);

        #endregion

        #region - Data Members -

        /// <summary>
        /// Set once by Dispose(bool); after that the selection-change and recalc handlers and
        /// OnCurrentSheetChanged throw ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed = false;
        /// <summary>
        /// Holds one wrapper per control sheet in the same order, so list index i matches control
        /// sheet i + 1; InitializeSheetList only appends, so callers clear the list first.
        /// </summary>
        private IList<ISheet> m_SheetList = null;
        private AxF1Book m_F1Book = null;
        private FormulaOnePrintEngine m_PrintEngine = null;
        private FormulaOneColorTable m_ColorTable = null;
        
        
        /// <summary>
        /// Pushed to each sheet's graphical-object renderer when the Mode setter runs and whenever
        /// a sheet is created; PrintMode skips the SelectionChanged event and the view refresh in
        /// OnCurrentSheetChanged.
        /// </summary>
        private Mode m_Mode = Mode.NormalMode;
        /// <summary>
        /// Count of selected sheets last seen by InvokeMouseUp; SelectedSheetChanged fires only
        /// when a fresh count differs from it.
        /// </summary>
        private int m_NumberOfSelectedSheets = 0;
        /// <summary>
        /// Nesting counter for DisableSelectionChangedEvent and EnableSelectionChangedEvent;
        /// SelectionChanged is raised only while it is below 1, so every disable needs a matching
        /// enable.
        /// </summary>
        private int m_NoSelectionChangedEventCounter = 0;
        /// <summary>
        /// Selection recorded when a fill or move gesture starts; used as the source range in the
        /// event args built after the gesture ends.
        /// </summary>
        private CellRange m_StartRange = null;

        /// <summary>
        /// Index last reported through CurrentSheetChanged; -1 means nothing has been reported, so
        /// the next SelectSheet call raises the event for any index.
        /// </summary>
        private int m_RecentSheetIndex = -1;
        /// <summary>
        /// Works apart from the counter: while true, OnSelectionChanged returns at once.
        /// </summary>
        private bool m_SuppressSelectionChangeEvent = false;
        /// <summary>
        /// True, if Excel formulas are allowed. Otherwise, false.
        /// </summary>
        private bool m_AllowExcelFormulas = true;
        private bool m_AllowWorkbookDesigner = false;
        private bool m_AllowGraphicSelection = true;
        private bool m_AllowDelete = false;
        private bool m_AllowDrop = false;
        private bool m_AllowFillRange = false;
        private bool m_AllowMoveRange = false;

        private bool m_ShowSelections = true;
        private bool m_ShowScrollbars = true;

        /// <summary>
        /// Tracks a fill or move drag in progress; the start handlers set it, and OnMouseUp or the
        /// multi-sheet guard in the end handlers clears it.
        /// </summary>
        private MouseMoveOperation m_CurrentMouseOperation;
        /// <summary>
        /// Cell contents captured in OnMouseUp during a drag; the queued end handlers pass them on,
        /// write them back when a listener cancels, then reset this to null.
        /// </summary>
        private CellRangeContent m_CurrentSelectionContent = null;
        private bool m_ReadOnly = false;
        /// <summary>
        /// Cached 0-based current sheet; -1 means stale, and the CurrentSheetIndex getter then
        /// reads F1Book.Sheet and caches the result.
        /// </summary>
        private int m_CurrentSheetIndex = -1;
        /// <summary>
        /// Number of selected graphical objects after the last object click or workbook click; lets
        /// OnClickOnWorkBook detect the change from some objects selected to none.
        /// </summary>
        private int m_LastObjectSelectionCount = 0;
        /// <summary>
        /// Created lazily and kept until Dispose, which disposes the Graphics first and then this
        /// control it was created from.
        /// </summary>
        private Control m_ComputeNumberOfPagesFormHelper = null;
        private Graphics m_ComputeNumberOfPagesGraphics = null;
        #endregion

        #region - Construction/Destruction -

        public FormulaOneWorkbook(AxF1Book book)
        {
            // A null book is rejected before any state is set, so every later member can use
            // m_F1Book without checks.
            if (book == null) throw new ArgumentNullException("book");
            m_F1Book = book;
            // Selection changes are forwarded from the start; setting this to false makes
            // m_F1Book_SelChange only invalidate the cached sheet index.
            HandleSelectionChangeEvent = true;
            m_PrintEngine = new FormulaOnePrintEngine(this);
            // Builds the wrappers from the control's current sheet count; a control with 3 sheets
            // yields wrappers at indexes 0, 1 and 2, each given the workbook's Mode.
            int count = m_F1Book.NumSheets;
            m_SheetList = new List<ISheet>();
            for (int i = 0; i < count; i++)
            {
                ISheet sheet = new FormulaOneSheet(this);
                sheet.GraphicalObjectRenderer.Mode = this.Mode;
                this.SheetList.Add(sheet);
            }

            // These go through the property setters, so each value is both stored and pushed to
            // F1Book; ReadOnly is still false here, so none of them is forced off.
            AllowWorkbookDesigner = false;
            AllowExcelFormulas = true;

            AllowGraphicSelection = true;
            AllowDelete = false;
            AllowDrop = true;
            AllowFillRange = true;
            AllowMoveRange = true;

            this.F1Book.SetLookLikeHasFocus(true);//Let F1Book enables tool bar and menu item when it doesn't have focus.
            this.F1Book.ShowEditBar = true;// Otherwise, we don't know if last click is selection changed event.
            this.F1Book.ShowEditBarCellRef = true;
            this.ShowScrollbars = true;
            this.ShowSelections = true;
            // Each subscription below has a matching removal in Dispose(true); a handler added
            // here without a removal there stays attached to the disposed control.
            m_F1Book.SelChange += new EventHandler(m_F1Book_SelChange);
            m_F1Book.ObjClick += new DF1Events_ObjClickEventHandler(m_F1Book_ObjClick);
            m_F1Book.ObjDblClick += new DF1Events_ObjDblClickEventHandler(m_F1Book_ObjDblClick);
            m_F1Book.MouseUpEvent += new DF1Events_MouseUpEventHandler(OnMouseUp);
            m_F1Book.MouseDownEvent += new DF1Events_MouseDownEventHandler(OnMouseDown);
            m_F1Book.ClickEvent += new DF1Events_ClickEventHandler(OnClickOnWorkBook);
            m_F1Book.DblClick += new DF1Events_DblClickEventHandler(m_F1Book_DblClick);
            m_F1Book.RClick += new DF1Events_RClickEventHandler(m_F1Book_RClick);
            m_F1Book.RDblClick += new DF1Events_RDblClickEventHandler(m_F1Book_RDblClick);
            m_F1Book.KeyDownEvent += new DF1Events_KeyDownEventHandler(OnKeyDownEvent);
            m_F1Book.StartRangeMove += new EventHandler(OnStartRangeMove);
            m_F1Book.EndRangeMove += new DF1Events_EndRangeMoveEventHandler(OnEndRangeMove);
            m_F1Book.EndEditEvent += new DF1Events_EndEditEventHandler(OnEndEditEvent);
            m_F1Book.StartEditEvent += new DF1Events_StartEditEventHandler(OnStartEditEvent);
            m_F1Book.SheetTabDblClick += new EventHandler(m_F1Book_SheetTabDblClick);
            m_F1Book.StartFillRange += new EventHandler(OnStartFillRange);
            m_F1Book.EndFillRange += new DF1Events_EndFillRangeEventHandler(OnEndFillRange);
            m_F1Book.EndRecalc += new EventHandler(OnF1Book_EndRecalc);
        }

        /// <summary>
        /// The finalizer passes false, so only the disposed flag is set; the control, the event
        /// subscriptions and the helper objects are left alone on the finalizer thread.
        /// </summary>
        ~FormulaOneWorkbook()
        {
            Dispose(false);
        }

        private void m_F1Book_ObjClick(object sender, DF1Events_ObjClickEvent e)
        {
            // An object click with an empty name is ignored; with Shift or Ctrl held, the object
            // is added to the existing selection, otherwise it replaces that selection.
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            string objectName = F1Book.get_ObjName(e.objID);
            if (string.IsNullOrEmpty(objectName)) return;
            if (IsShiftKeyDown || IsControlKeyDown)
            {
                sheet.GraphicalObjectRenderer.SelectObject(objectName, SelectionType.Additional);
            }
            else
            {
                sheet.GraphicalObjectRenderer.SelectObject(objectName, SelectionType.Exclusive);
            }
            // Stored for OnClickOnWorkBook, which compares the next object-selection count with
            // this one.
            m_LastObjectSelectionCount = m_F1Book.ObjGetSelectionCount();
            try
            {
                // The wait cursor covers the sheet's selection update and the click listeners; the
                // finally block restores the default cursor even if one of them throws.
                Cursor.Current = Cursors.WaitCursor;
                sheet.SelectionChanged();
                var graphicsObjectRenderer = CurrentSheet.GraphicalObjectRenderer as FormulaOneGraphicalObjectRenderer;
                graphicsObjectRenderer.FireObjectClickEvent(objectName);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void m_F1Book_ObjDblClick(object sender, DF1Events_ObjDblClickEvent e)
        {
            // Forwards the double-click with the object's name; unlike a single click, it neither
            // changes the selection nor checks for an empty name.
            var graphicsObjectRenderer = CurrentSheet.GraphicalObjectRenderer as FormulaOneGraphicalObjectRenderer;
            graphicsObjectRenderer.FireObjectDoubleClickEvent(F1Book.get_ObjName(e.objID));
        }

        private void OnClickOnWorkBook(object sender, DF1Events_ClickEvent e)
        {
            // If two objects were selected (m_LastObjectSelectionCount is 2) and a cell click
            // leaves 0, listeners get an empty selection list; 0 before and 0 now raises nothing.
            int objectSelectionCount = m_F1Book.ObjGetSelectionCount();
            if(objectSelectionCount==0 && m_LastObjectSelectionCount>0)
            {
                var graphicsObjectRenderer = CurrentSheet.GraphicalObjectRenderer as FormulaOneGraphicalObjectRenderer;
                graphicsObjectRenderer.OnObjectSelectionChanged(new ObjectSelectionChangedEventArgs(new List<string>()));
            }
            m_LastObjectSelectionCount = objectSelectionCount;
            // Control rows and columns are 1-based and the event args get 0-based values, so a
            // click in row 1, column 1 arrives as (0, 0).
            OnClick(new RowColumnEventArgs(e.nRow - 1, e.nCol - 1));
        }

        private void OnKeyDownEvent(object sender, DF1Events_KeyDownEvent e)
        {
            // Only the Delete key is handled, and only when editable; InvokeEditClear adds the
            // protection and multi-sheet checks.
            if (ReadOnly) return;
            if (e.keyCode == (int)Keys.Delete)
            {
                InvokeEditClear();
            }
        }

        private void OnMouseUp(object sender, DF1Events_MouseUpEvent e)
        {
            // In one case the workbook won't get a "EndRangFill" or "EndRangMove" message. This is when you start
            // drag a selection in the sheet, and the mouse gets released outside of the cell area of the sheet. 
            // The F1Book still returns that m_CurrentMouseOperation is still a Move or Fill operation, but in fact we need to interpret
            // is as a release of the mouse and set this operation to Nothing. We then need to save the current sheet content to restore
            // the content in case we get an restore that was actually sent to quite late.
            if (m_CurrentMouseOperation == MouseMoveOperation.FillRange ||
                 m_CurrentMouseOperation == MouseMoveOperation.MoveRange)
            {
                // Captures the current selection with ContentOption.All; the queued end handlers
                // use this copy as the restore point when a listener cancels the gesture.
                m_CurrentSelectionContent = CurrentSheet.CellRenderer.SaveCellContents(CurrentSheet.CellRenderer.Selection, ContentOption.All, false);
                m_CurrentMouseOperation = MouseMoveOperation.Nothing;
            }
            // Mouse-up processing is queued with BeginInvoke, so InvokeMouseUp runs on the
            // control's thread after this event handler has returned.
            m_F1Book.BeginInvoke(new InvokeMouseUpDelegate(InvokeMouseUp), e);
        }

        private void OnMouseDown(object sender, DF1Events_MouseDownEvent e)
        {
            // Queued like mouse-up; InvokeMouseDown does nothing when the current sheet has no
            // selection.
            m_F1Book.BeginInvoke(new InvokeMouseDownDelegate(InvokeMouseDown), e);
        }

        private void m_F1Book_DblClick(object sender, DF1Events_DblClickEvent e)
        {
            // The double-click, right-click and right-double-click handlers convert row and column
            // to 0-based values the same way as single clicks, then raise the workbook event and
            // the sheet event.
            OnDoubleClick(new RowColumnEventArgs(e.nRow - 1, e.nCol - 1));
        }

        private void m_F1Book_RClick(object sender, DF1Events_RClickEvent e)
        {
            OnRightClick(new RowColumnEventArgs(e.nRow - 1, e.nCol - 1));
        }

        private void m_F1Book_RDblClick(object sender, DF1Events_RDblClickEvent e)
        {
            this.OnRightDoubleClick(new RowColumnEventArgs(e.nRow - 1, e.nCol - 1));
        }

        private void OnEndEditEvent(object sender, DF1Events_EndEditEvent e)
        {
            // Ending an edit is refused in read-only mode with cancel 1, and with cancel 2 after a
            // message box when more than one sheet is selected; otherwise the current sheet's
            // renderer handles it.
            if (ReadOnly)
            {
                e.cancel = 1;
                return;
            }
            if (NumberOfSelectedSheets > 1)
            {
                MessageBox.Show(SpreadsheetControlResources.OpNotAvailable_MultiSheetSelection,
                    Resources.Chromeleon, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.cancel = 2;
                return;
            }
            FormulaOneFullSheetRenderer fullSheetRenderer = CurrentSheet.CellRenderer as FormulaOneFullSheetRenderer;
            fullSheetRenderer.FireEndEditEvent(e);
        }

        private void OnStartEditEvent(object sender, DF1Events_StartEditEvent e)
        {
            // Starting an edit is refused while read-only, or while Ctrl is held at the moment
            // this handler runs.
            if (ReadOnly)
            {
                e.cancel = 1;
                return;
            }
            if (IsControlKeyDown)
            {
                e.cancel = 1;
                return;
            }
            FormulaOneFullSheetRenderer fullSheetRenderer = CurrentSheet.CellRenderer as FormulaOneFullSheetRenderer;
            fullSheetRenderer.FireStartEditEvent(e);
        }

        private void OnStartFillRange(object sender, EventArgs e)
        {
            // In read-only mode the start is ignored, leaving m_StartRange and the operation flag
            // from the previous gesture unchanged.
            if (ReadOnly) return;
            //Origin content of the source range to fill.
            m_StartRange = CurrentSheet.CellRenderer.Selection;
            m_CurrentMouseOperation = MouseMoveOperation.FillRange;
        }

        private void OnEndFillRange(object sender, DF1Events_EndFillRangeEvent e)
        {
            if (ReadOnly)
            {
                e.cancel = 1;
                return;
            }
            // With several sheets selected, the fill is cancelled and the flag reset here, so the
            // drag is no longer treated as in progress.
            if (NumberOfSelectedSheets > 1)
            {
                MessageBox.Show(SpreadsheetControlResources.OpNotAvailable_MultiSheetSelection,
                    Resources.Chromeleon, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.cancel = 1;
                m_CurrentMouseOperation = MouseMoveOperation.Nothing;
                return;
            }
            // The rest of the fill is handled later by InvokeEndRangeFilled.
            m_F1Book.BeginInvoke(new InvokeEndRangeFillDelegate(InvokeEndRangeFilled), e);
        }

        private void OnStartRangeMove(object sender, EventArgs e)
        {
            if (ReadOnly) return;
            // As with a fill start, the current selection becomes the source range, and the flag
            // marks a move in progress.
            m_StartRange = CurrentSheet.CellRenderer.Selection;
            m_CurrentMouseOperation = MouseMoveOperation.MoveRange;
        }

        private void OnEndRangeMove(object sender, DF1Events_EndRangeMoveEvent e)
        {
            if (ReadOnly)
            {
                e.cancel = 1;
                return;
            }
            if (NumberOfSelectedSheets > 1)
            {
                MessageBox.Show(SpreadsheetControlResources.OpNotAvailable_MultiSheetSelection,
                    Resources.Chromeleon, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.cancel = 1;
                m_CurrentMouseOperation = MouseMoveOperation.Nothing;
                return;
            }
            // Handled later by InvokeEndRangeMove, which also raises the workbook-level RangeMoved
            // event.
            m_F1Book.BeginInvoke(new InvokeEndRangeMoveDelegate(InvokeEndRangeMove), e);
        }
        
        private void OnF1Book_EndRecalc(object sender, EventArgs e)
        {
            // Recalc completion is forwarded to the current sheet's full-sheet renderer; after
            // disposal this throws instead.
            if (this.IsDisposed) throw new ObjectDisposedException("FormulaOneWorkbook", string.Format(CultureInfo.CurrentCulture, Resources.ERR_CALLED_METHOD_OF_DISPOSED_OBJECT, "FormulaOneWorkbook.OnF1Book_EndRecalc"));
            FormulaOneFullSheetRenderer fullSheetRenderer = CurrentSheet.CellRenderer as FormulaOneFullSheetRenderer;
            fullSheetRenderer.FireEndRecalcEvent(e);
        }
        private void m_F1Book_SelChange(object sender, EventArgs e)
        {
            if (this.IsDisposed) throw new ObjectDisposedException("FormulaOneWorkbook", string.Format(CultureInfo.CurrentCulture, Resources.ERR_CALLED_METHOD_OF_DISPOSED_OBJECT, "FormulaOneWorkbook.m_F1Book_SelChange"));
            // The cached index is dropped before the HandleSelectionChangeEvent check, so even an
            // ignored change makes the next CurrentSheetIndex read ask the control.
            m_CurrentSheetIndex = -1;
            if (!HandleSelectionChangeEvent)
            {
                return;
            }
            if (SheetList.Count > 0)
            {
                // Raises CurrentSheetChanged when the sheet differs from the last reported one,
                // then raises SelectionChanged outside print mode.
                SelectSheet(CurrentSheetIndex);
            }
            if (this.Mode == Mode.NormalMode && SheetList.Count > 0)
            {
                bool isAllowResize = true;
                //When F1Book is docked to SpreadsheetPresenter, SpreadsheetPresenter can react SelectionChanged event to determine if line and column caption is allowed resized.   
                CellRange range = CurrentSheet.CellRenderer.Selection;
                if (range != null)
                {
                    // A selection 16384 rows high and 256 columns wide turns resizing off; 16384
                    // by 255 leaves it on, and a null selection always leaves it on.
                    if (range.Height >= 16384 && range.Width >= 256)
                    {
                        isAllowResize = false;
                    }
                }
                F1Book.AllowResize = isAllowResize;
            }
        }

        private void m_F1Book_SheetTabDblClick(object sender, EventArgs e)
        {
            // Tab double-clicks are ignored when read-only; otherwise they go to the current
            // sheet.
            if (m_ReadOnly) return;
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            sheet.OnSheetTabDblClick(e);
        }

        #endregion

        #region - Overrides of IWorkbook -

        //Make it public when we want to allow ascii import from FormulaOneWorkbook API
        internal bool HandleSelectionChangeEvent {set; get;}

        #endregion

        #region - Internal Methods -

        /// <summary>
        /// Matches by reference, not by Id or name, so a different wrapper object for the same
        /// sheet is not found; null and unknown sheets give -1.
        /// </summary>
        internal int GetIndexOfSheet(ISheet sheet)
        {
            if (sheet == null)
            {
                return -1;
            }
            for (int counter = SheetList.Count, i = 0; i < counter; i++)
            {
                if (ReferenceEquals(sheet, SheetList[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Disable selection changed even.
        /// </summary>
        internal void DisableSelectionChangedEvent()
        {
            // Calls may nest: two disables need two enables before SelectionChanged is raised
            // again.
            m_NoSelectionChangedEventCounter++;
        }

        /// <summary>
        /// Enable selection changed even.
        /// </summary>
        internal void EnableSelectionChangedEvent()
        {
            // No lower bound is applied; a value below 0 still counts as enabled because the check
            // is for less than 1.
            m_NoSelectionChangedEventCounter--;
        }

        private void InvokeEndRangeMove(DF1Events_EndRangeMoveEvent e)
        {
            // Runs after the control has ended the move, so the current selection is taken as the
            // target range; the source is m_StartRange from OnStartRangeMove.
            CellRange targetRange = CurrentSheet.CellRenderer.Selection;
            FormulaOneSheet currentSheet = CurrentSheet as FormulaOneSheet;
            // copyFlag goes through Convert.ToBoolean, so any nonzero value is reported as a copy.
            RangeMovedEventArgs args = new RangeMovedEventArgs(m_StartRange, targetRange, m_CurrentSelectionContent, Convert.ToBoolean(e.copyFlag));
            // The sheet's handlers see the args first, then the workbook RangeMoved listeners;
            // both share one args object, so a Cancel set by either is seen below.
            currentSheet.OnRangeMoved(args);
            this.OnRangeMoved(new WorkbookRangeMovedEventArgs(currentSheet, args));
            // On cancel, the contents saved in OnMouseUp are written back and the control event's
            // cancel is set to 2.
            if (args.Cancel)
            {
                e.cancel = 2;
                CurrentSheet.CellRenderer.RestoreCellContents(m_CurrentSelectionContent);
            }
            // The saved contents belong to one gesture only and are discarded whether or not the
            // move was cancelled.
            m_CurrentSelectionContent = null;
        }

        private void InvokeEndRangeFilled(DF1Events_EndFillRangeEvent e)
        {
            CellRange targetRange = CurrentSheet.CellRenderer.Selection;
            FormulaOneSheet currentSheet = CurrentSheet as FormulaOneSheet;
            // Same flow as a move, except that only the sheet is notified (no workbook event) and
            // the write-back is skipped when no contents were saved.
            RangeFilledEventArgs args = new RangeFilledEventArgs(m_StartRange, targetRange, m_CurrentSelectionContent);
            currentSheet.OnRangeFilled(args);
            if (args.Cancel)
            {
                e.cancel = 2;
                if (m_CurrentSelectionContent != null)
                {
                    currentSheet.CellRenderer.RestoreCellContents(m_CurrentSelectionContent);
                }
            }
            m_CurrentSelectionContent = null;
        }

        private void InvokeEditClear()
        {
            // Clearing happens only when F1Book protection is off and a single sheet is selected;
            // the current sheet is cleared with ClearOption.Values.
            if (!F1Book.EnableProtection )
            {
                if (NumberOfSelectedSheets > 1)
                {
                    MessageBox.Show(SpreadsheetControlResources.OpNotAvailable_MultiSheetSelection,
                        Resources.Chromeleon, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                CurrentSheet.Clear(ClearOption.Values);
            }
        }

        private void InvokeMouseUp(DF1Events_MouseUpEvent e)
        {
            FormulaOneSheet currentSheet = CurrentSheet as FormulaOneSheet;

            //if multible objs are selected we won´t fire the event.
            if(m_F1Book.ObjGetSelectionCount()==1)
            {
                // With exactly one object selected, its name is read from selection slot 0 and the
                // object mouse-up event fires; with none or several, a cell mouse-up goes to the
                // full-sheet renderer instead.
                var graphicalObjectRenderer =
                    CurrentSheet.GraphicalObjectRenderer as FormulaOneGraphicalObjectRenderer;
                int objPointer = m_F1Book.get_ObjSelection((short) 0);
                string selectedObjectName = F1Book.get_ObjName(objPointer);
                if (!string.IsNullOrEmpty(selectedObjectName))
                {
                    graphicalObjectRenderer.FireObjectMouseUpEvent(selectedObjectName);
                }
            }
            else
            {
                FormulaOneFullSheetRenderer fullSheetRenderer = currentSheet.CellRenderer as FormulaOneFullSheetRenderer;
                MouseButtons button;
                // The control reports buttons as 1, 2 and 4, which map to Left, Right and Middle;
                // any other value becomes None.
                if (e.button == 1)
                {
                    button = MouseButtons.Left;
                }
                else if (e.button == 2)
                {
                    button = MouseButtons.Right;
                }
                else if (e.button == 4)
                {
                    button = MouseButtons.Middle;
                }
                else
                {
                    button = MouseButtons.None;
                }
                // The event args report one click and a wheel delta of 0, with the control's x and
                // y passed unchanged.
                fullSheetRenderer.FireMouseUpEvent(new MouseEventArgs(button, 1, e.x, e.y, 0));
            }
            // Selected sheets are recounted on every mouse-up, and only a change in the count
            // raises SelectedSheetChanged; moving the selection to other sheets of the same count
            // raises nothing.
            int selectedSheetsCount = SelectedSheetList.Count;
            if (m_NumberOfSelectedSheets != selectedSheetsCount)
            {
                m_NumberOfSelectedSheets = selectedSheetsCount;
                this.OnSelectedSheetChanged();
            }
        }

        private void InvokeMouseDown(DF1Events_MouseDownEvent e)
        {
	        FormulaOneSheet currentSheet = CurrentSheet as FormulaOneSheet;
	        // A mouse-down is forwarded only when the current sheet has a selection; button codes
	        // map as in InvokeMouseUp.
	        if (currentSheet.CellRenderer.Selection != null)
	        {
		        FormulaOneFullSheetRenderer fullSheetRenderer = currentSheet.CellRenderer as FormulaOneFullSheetRenderer;
		        MouseButtons button;
		        if (e.button == 1)	button = MouseButtons.Left;
		        else if (e.button == 2) button = MouseButtons.Right;
		        else if (e.button == 4) button = MouseButtons.Middle;
		        else button = MouseButtons.None;
		        fullSheetRenderer.FireMouseDownEvent(new MouseEventArgs(button, 1, e.x, e.y, 0));
	        }
        }

        internal void SelectSheet(int sheetIndex)
        {
            // If the last reported index is 0 and this call passes 2, listeners get args (2, 0)
            // and 2 is remembered; a second call with 2 raises only SelectionChanged.
            if (m_RecentSheetIndex != sheetIndex)
            {
                SheetIndexEventArgs e = new SheetIndexEventArgs(sheetIndex, m_RecentSheetIndex);
                m_RecentSheetIndex = sheetIndex;
                this.OnCurrentSheetChanged(e);
            }
            if (this.Mode != Mode.PrintMode)
            {
                this.OnSelectionChanged(EventArgs.Empty);
            }
        }

        internal void AdaptColorTable()
        {            
            // Overwrites palette entries 24 to 31 with fixed RGB colors; InitializeSheetList calls
            // this after each load, so these entries replace whatever the loaded data held there.
            ColorTable[24] = Color.FromArgb(0xFF, 0xCC, 0xCC);
            ColorTable[25] = Color.FromArgb(0xFF, 0x66, 0x00);
            ColorTable[26] = Color.FromArgb(0xFF, 0xCC, 0x00);
            ColorTable[27] = Color.FromArgb(0xCC, 0xFF, 0x00);
            ColorTable[28] = Color.FromArgb(0xCC, 0xCC, 0xFF);
            ColorTable[29] = Color.FromArgb(0xCC, 0x00, 0xFF);
            ColorTable[30] = Color.FromArgb(0xC0, 0xDC, 0xC0);
            ColorTable[31] = Color.FromArgb(0x00, 0x66, 0x00);
        }

        private void SetShowSelectionInternal(bool showSelection)
        {
            // True maps to the control's automatic setting rather than always-on; false turns
            // selection display off.
            if (showSelection)
            {
                F1Book.ShowSelections = F1ShowOffOnAutoConstants.F1ShowAuto;
            }
            else
            {
                F1Book.ShowSelections = F1ShowOffOnAutoConstants.F1ShowOff;
            }
        }

        private void SetShowScrollbarsInternal(bool showScrollbars)
        {
            // Both scrollbars are switched together, either to automatic or off.
            if (showScrollbars)
            {
                F1Book.ShowHScrollBar = F1ShowOffOnAutoConstants.F1ShowAuto;
                F1Book.ShowVScrollBar = F1ShowOffOnAutoConstants.F1ShowAuto;
            }
            else
            {
                F1Book.ShowHScrollBar = F1ShowOffOnAutoConstants.F1ShowOff;
                F1Book.ShowVScrollBar = F1ShowOffOnAutoConstants.F1ShowOff;
            }
        }

        private void InitializeSheetList()
        {
            // Appends one wrapper per control sheet, so the list must already be empty; the
            // callers clear it before loading a blob.
            for (int i = 0; i < m_F1Book.NumSheets; i++)
            {
                ISheet sheet = new FormulaOneSheet(this);
                sheet.GraphicalObjectRenderer.Mode = this.Mode;
                SheetList.Add(sheet);
            }
            // ReadFromBlob has just reset the cache, so CurrentSheetIndex reads the control's
            // sheet, and writing it back plus 1 reselects that same sheet.
            this.F1Book.Sheet = CurrentSheetIndex + 1;
            // Clears the control's modified flag so the freshly loaded workbook counts as
            // unchanged.
            this.F1Book.Modified = false;
            AdaptColorTable();
        }

        #endregion

        #region - Public Properties -
        /// <summary>
        /// Gets a value which indicates if a control key was down while handling an object click.
        /// </summary>
        /// <returns>Returns true, if a control key was down while calling the method ObjClick. Otherwise, false.</returns>
        public bool IsControlKeyDown
        {
            // Reads the live modifier state at the time the property is read, not the state that
            // belonged to the event being handled.
            get { return ((Control.ModifierKeys & Keys.Control) == Keys.Control); }
        }

        /// <summary>
        /// Gets a value which indicates if a shift key was down while handling an object click.
        /// </summary>
        /// <returns>Returns true, if a Shift key was down while calling the method ObjClick. Otherwise, false.</returns>
        public bool IsShiftKeyDown
        {
            get { return ((Control.ModifierKeys & Keys.Shift) == Keys.Shift); }
        }

        internal bool SuppressSelectionChangedEvent
        {
            get { return m_SuppressSelectionChangeEvent; }
            set { m_SuppressSelectionChangeEvent = value; }
        }

        internal Control ComputeNumberOfPagesFormHelper
        {
            get
            {
                // Hidden helper control created on first use; its Graphics serves page-count
                // computations, and both live until Dispose.
                if (m_ComputeNumberOfPagesFormHelper == null)
                {
                    m_ComputeNumberOfPagesFormHelper = new Control();
                }
                return m_ComputeNumberOfPagesFormHelper;
            }
        }

        internal Graphics ComputeNumberOfPagesGraphics
        {
            get
            {
                if (m_ComputeNumberOfPagesGraphics == null)
                {
                    m_ComputeNumberOfPagesGraphics = this.ComputeNumberOfPagesFormHelper.CreateGraphics();
                }
                return m_ComputeNumberOfPagesGraphics;
            }
        }

        #endregion

        #region - Private Properties -

        public IList<ISheet> SheetList
        {
            get
            {
                return m_SheetList;
            }
        }

        private IList<ISheet> SelectedSheetList
        {
            get
            {
                // Rebuilt on every read by asking the control about each sheet number 1 to
                // NumSheets; control sheet i maps to SheetList[i - 1], which relies on the list
                // matching the control.
                IList<ISheet> selectedSheetList = new List<ISheet>();
                for (int i = 1; i <= F1Book.NumSheets; i++)
                {
                    if (F1Book.get_SheetSelected(i))
                    {
                        selectedSheetList.Add(SheetList[i - 1]);
                    }
                }
                return selectedSheetList;
            }
        }

        public AxF1Book F1Book
        {
            get { return m_F1Book; }
        }

        #endregion

        #region - IChromeleonComponent Members -

        public bool IsDisposed
        {
            get { return m_IsDisposed; }
        }

        public void Dispose()
        {
            // Releases the control and helpers now and suppresses the finalizer, which would
            // otherwise call Dispose(false).
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A second call does nothing because the flag is checked first.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Removing a new delegate instance works because delegates compare by target
                    // and method, so each line detaches the handler the constructor added.
                    m_F1Book.SelChange -= new EventHandler(m_F1Book_SelChange);
                    m_F1Book.ObjClick -= new DF1Events_ObjClickEventHandler(m_F1Book_ObjClick);
                    m_F1Book.ObjDblClick -= new DF1Events_ObjDblClickEventHandler(m_F1Book_ObjDblClick);
                    m_F1Book.MouseUpEvent -= new DF1Events_MouseUpEventHandler(OnMouseUp);
                    m_F1Book.MouseDownEvent -= new DF1Events_MouseDownEventHandler(OnMouseDown);
                    m_F1Book.ClickEvent -= new DF1Events_ClickEventHandler(OnClickOnWorkBook);
                    m_F1Book.DblClick -= new DF1Events_DblClickEventHandler(m_F1Book_DblClick);
                    m_F1Book.RClick -= new DF1Events_RClickEventHandler(m_F1Book_RClick);
                    m_F1Book.RDblClick -= new DF1Events_RDblClickEventHandler(m_F1Book_RDblClick);
                    m_F1Book.KeyDownEvent -= new DF1Events_KeyDownEventHandler(OnKeyDownEvent);
                    m_F1Book.StartRangeMove -= new EventHandler(OnStartRangeMove);
                    m_F1Book.EndRangeMove -= new DF1Events_EndRangeMoveEventHandler(OnEndRangeMove);
                    m_F1Book.EndEditEvent -= new DF1Events_EndEditEventHandler(OnEndEditEvent);
                    m_F1Book.StartEditEvent -= new DF1Events_StartEditEventHandler(OnStartEditEvent);
                    m_F1Book.SheetTabDblClick -= new EventHandler(m_F1Book_SheetTabDblClick);
                    m_F1Book.StartFillRange -= new EventHandler(OnStartFillRange);
                    m_F1Book.EndFillRange -= new DF1Events_EndFillRangeEventHandler(OnEndFillRange);
                    m_F1Book.EndRecalc -= new System.EventHandler(OnF1Book_EndRecalc);
                    // The control itself is disposed here, so the workbook owns it even though the
                    // caller supplied it to the constructor.
                    m_F1Book.Dispose();
                    // The Graphics is disposed before the helper control it was created from.
                    if (m_ComputeNumberOfPagesGraphics != null)
                    {
                        m_ComputeNumberOfPagesGraphics.Dispose();
                        m_ComputeNumberOfPagesGraphics = null;
                    }
                    if (m_ComputeNumberOfPagesFormHelper != null)
                    {
                        m_ComputeNumberOfPagesFormHelper.Dispose();
                        m_ComputeNumberOfPagesFormHelper = null;
                    }
                    ((IDisposable)m_PrintEngine).Dispose();
                    // Forces a full collection, runs pending finalizers, then collects again so
                    // that objects released by those finalizers are reclaimed too.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
                // Set in both paths, including the finalizer path.
                m_IsDisposed = true;
            }
        }

        #endregion

        #region - IWorkbook Members -

        public Mode Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                // Each existing sheet's object renderer gets the new mode; sheets created later
                // read Mode when they are built.
                m_Mode = value;
                foreach (ISheet sheet in SheetList)
                {
                    sheet.GraphicalObjectRenderer.Mode = value;
                } 
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            set
            {
                // Only a real change is applied: each FormulaOneSheet wrapper gets the flag, and
                // entering read-only also turns the control's designer off. Leaving read-only does
                // not turn the designer back on, and the other Allow* flags are not reapplied;
                // they honor ReadOnly only when their own setters run.
                if (value != m_ReadOnly)
                {
                    m_ReadOnly = value;
                    foreach (ISheet sheet in Sheets)
                    {
                        FormulaOneSheet formulaOneSheet = sheet as FormulaOneSheet;
                        if (formulaOneSheet != null)
                        {
                            formulaOneSheet.ReadOnly = value;
                        }
                    }
                    if (value)
                    {
                        F1Book.AllowDesigner = false;
                    }
                }
            }
        }

        public bool DrawWatermark
        {
            get { return F1Book.DrawWatermark; }
            set { F1Book.DrawWatermark = value; }
        }

        public int NumberOfSheets
        {
            get { return SheetList.Count; }
        }

        public int NumberOfSelectedSheets
        {
            // Computed from the control on each call, not taken from m_NumberOfSelectedSheets.
            get { return SelectedSheetList.Count; }
        }

        public IEnumerable<ISheet> Sheets
        {
            get { return SheetList; }
        }

        public IEnumerable<ISheet> SelectedSheets
        {
            get { return SelectedSheetList; }
            set
            {
                // All sheets are deselected first, then each given sheet is selected at SheetIndex
                // + 1; null leaves none selected.
                for (int i = 1; i <= F1Book.NumSheets; i++)
                {
                    F1Book.set_SheetSelected(i, false);
                }
                if (value != null)
                {
                    foreach (ISheet sheet in value)
                    {
                        F1Book.set_SheetSelected(sheet.SheetIndex + 1, true);
                    }
                }
            }
        }

        public ISheet CurrentSheet
        {
            // Indexes SheetList with the possibly re-read CurrentSheetIndex; with an empty list or
            // an out-of-range index, the list indexer throws.
            get { return SheetList[CurrentSheetIndex]; }
        }

        public int CurrentSheetIndex
        {
            get
            {
                // If F1Book.Sheet is 3, the cached index becomes 2 until something resets it to
                // -1.
                if (m_CurrentSheetIndex == -1)
                {
                    m_CurrentSheetIndex = F1Book.Sheet - 1;
                }
                return m_CurrentSheetIndex;
            }
            set
            {
                // The cache is cleared rather than set, so the next read reflects whatever sheet
                // the control actually selected.
                m_CurrentSheetIndex = -1;
                F1Book.Sheet = value + 1;
            }
        }

        public bool ShowFormulaBar
        {
            get
            {
                return F1Book.ShowEditBar;
            }
            set
            {
                F1Book.ShowEditBar = value;
                // The cell reference box is switched on at every change, even when the bar is
                // hidden.
                F1Book.ShowEditBarCellRef = true;
            }
        }

        public bool AllowExcelFormulas
        {
            get
            {
                return m_AllowExcelFormulas;
            }
            set
            {
                m_AllowExcelFormulas = value;
                F1Book.AllowFormulas = value;
            }
        }

        public bool AllowWorkbookDesigner
        {
            get
            {
                return m_AllowWorkbookDesigner;
            }
            set
            {
                // The requested value is always stored, but the control gets it only while not
                // read-only; in read-only mode the control's setting is forced off.
                // AllowMoveRange, AllowFillRange, AllowDrop and AllowDelete follow the same
                // pattern.
                m_AllowWorkbookDesigner = value;
                if (!ReadOnly)
                {
                    F1Book.AllowDesigner = value;
                }
                else
                {
                    F1Book.AllowDesigner = false;
                }
            }
        }

        public bool AllowMoveRange
        {
            get
            {
                return m_AllowMoveRange;
            }
            set
            {
                m_AllowMoveRange = value;
                if (!ReadOnly)
                {
                    m_F1Book.AllowMoveRange = value;
                }
                else
                {
                    m_F1Book.AllowMoveRange = false;
                }
            }
        }

        public bool AllowFillRange
        {
            get
            {
                return m_AllowFillRange;
            }
            set
            {
                m_AllowFillRange = value;
                if (!ReadOnly)
                {
                    F1Book.AllowFillRange = value;
                }
                else
                {
                    F1Book.AllowFillRange = false;
                }
            }
        }

        public bool AllowDrop
        {
            get
            {
                return m_AllowDrop;
            }
            set
            {
                m_AllowDrop = value;
                if (!ReadOnly)
                {
                    m_F1Book.AllowDrop = value;
                }
                else
                {
                    m_F1Book.AllowDrop = false;
                }
            }
        }

        public bool AllowDelete
        {
            get
            {
                return m_AllowDelete;
            }
            set
            {
                m_AllowDelete = value;
                if (!ReadOnly)
                {
                    m_F1Book.AllowDelete = value;
                }
                else
                {
                    m_F1Book.AllowDelete = false;
                }
            }
        }

        public bool AllowGraphicSelection
        {
            get
            {
                return m_AllowGraphicSelection;
            }
            set
            {
                m_AllowGraphicSelection = value;
                // Unlike the guarded flags, graphic selection goes straight to the control
                // regardless of ReadOnly.
                F1Book.AllowObjSelections = value;
            }
        }

        public bool ShowSheetTabs
        {
            get
            {
                // Any tab setting other than off reads as true, including settings made elsewhere;
                // the setter itself uses only on and off.
                return (F1Book.ShowTabs != F1ShowTabsConstants.F1ShowTabsOff);
            }
            set
            {
                if (value)
                {
                    F1Book.ShowTabs = F1ShowTabsConstants.F1ShowTabsOn;
                }
                else
                {
                    F1Book.ShowTabs = F1ShowTabsConstants.F1ShowTabsOff;
                }
            }
        }


        public string Title
        {
            get
            {
                return m_F1Book.Title;
            }
            set
            {
                m_F1Book.Title = value;
            }
        }

        public IPrintEngine PrintEngine
        {
            get { return m_PrintEngine; }
        }

        public bool ShowSelections
        {
            get
            {
                return m_ShowSelections;
            }
            set
            {
                // The stored value is reapplied on every current-sheet change outside print mode
                // by OnCurrentSheetChanged; ShowScrollbars works the same way.
                m_ShowSelections = value;
                this.SetShowSelectionInternal(value);
            }
        }

        public bool ShowScrollbars
        {
            get { return m_ShowScrollbars; }
            set
            {
                m_ShowScrollbars = value;
                this.SetShowScrollbarsInternal(value);
            }
        }

        public ISpreadSheetColorTable ColorTable
        {
            get
            {
                // The color table wrapper is created on first access and bound to this control.
                if (m_ColorTable == null)
                {
                    m_ColorTable = new FormulaOneColorTable(m_F1Book);
                }
                return m_ColorTable;
            }
        }

        public string SpreadSheetData
        {
            get
            {
                // Serialized through WriteToBlob and encoded as Base64, so the text form carries
                // exactly the bytes of the blob form.
                byte[] bSpreadSheetData = WriteToBlob();
                return System.Convert.ToBase64String(bSpreadSheetData);
            }
            set
            {
                //Clear Sheet List
                m_SheetList.Clear();
                //Convert string to byte[]
                byte[] bSpreadSheetData = System.Convert.FromBase64String(value);
                // Malformed Base64 makes FromBase64String throw FormatException before the control
                // is reloaded; otherwise the wrappers are rebuilt from the loaded content.
                ReadFromBlob(bSpreadSheetData);
                InitializeSheetList();
            }
        }

        public bool UseFormatPainterCursor
        {
            get
            {
                return F1Book.MousePointer == F1MousePointerConstants.F1MousepointerFormatPainter;
            }
            set
            {
                if (value)
                {
                    F1Book.MousePointer = F1MousePointerConstants.F1MousepointerFormatPainter;
                }
                else
                {
                    F1Book.MousePointer = F1MousePointerConstants.F1MousepointerDefault;
                }
            }
        }

        public bool IsVisible
        {
            get { return F1Book.Visible; }
            set { F1Book.Visible = value; }
        }

        public void Initialize(byte[] blob)
        {
            // Same load sequence as the SpreadSheetData setter, after which the first sheet is
            // made current.
            m_SheetList.Clear();
            ReadFromBlob(blob);
            InitializeSheetList();
            CurrentSheetIndex = 0;
        }

        public ISheet InsertSheet(int index)
        {
            // Index 0 inserts a new sheet at control position 1 and at list index 0, so later
            // sheets shift up by one in both. Read-only mode returns null without inserting.
            if (m_ReadOnly) return null;
            F1Book.InsertSheets(index + 1, 1);
            // The control's current sheet may have moved, so the cache is cleared;
            // m_RecentSheetIndex is cleared too, so the next SelectSheet reports the current sheet
            // even if its number is unchanged.
            m_CurrentSheetIndex = -1;
            ISheet sheet = new FormulaOneSheet(this);
            //#42785, Build PDC document with environment language
            FormulaOnePageSetup pageSetup = sheet.PageSetup as FormulaOnePageSetup;
            pageSetup.WriteDevMode(true);
            sheet.GraphicalObjectRenderer.Mode = this.Mode;
            SheetList.Insert(index, sheet);
            m_RecentSheetIndex = -1;
            return sheet;
        }

        public bool DeleteSheet(int index)
        {
            if (m_ReadOnly) return false;
            // The last remaining sheet is never deleted; false is returned instead, as in
            // read-only mode.
            if (NumberOfSheets > 1)
            {
                // The args are built before deletion, from the current index and the deleted
                // index.
                SheetIndexEventArgs args = new SheetIndexEventArgs(CurrentSheetIndex, index);
                F1Book.DeleteSheets(index + 1, 1);
                m_CurrentSheetIndex = -1;
                // SheetRemoved is raised while the removed wrapper is still in SheetList; it is
                // removed right after, and then CurrentSheetChanged reports the index re-read from
                // the control.
                this.OnSheetRemoved(args);
                SheetList.RemoveAt(index);
                OnCurrentSheetChanged(new SheetIndexEventArgs(CurrentSheetIndex, args.CurrentSheetIndex));
                return true;
            }
            return false;
        }

        public ISheet GetSheet(int sheetIndex)
        {
            // Out-of-range indexes, including negative ones, give null rather than an exception.
            if (sheetIndex >= 0 && sheetIndex < SheetList.Count)
            {
                return SheetList[sheetIndex];
            }
            return null;
        }

        public ISheet GetSheet(string sheetId)
        {
            // Returns the first wrapper whose Id equals the string, or null;
            // AssureSheetIdUniqueness separates duplicate Ids after deserialization.
            return SheetList.FirstOrDefault<ISheet>(s => s.Id == sheetId);
        }

        public ISheet GetSheetByName(string sheetName)
        {
            // Returns the first wrapper with that name, or null; ICmSerializable.ReadFrom uses
            // this to attach stored sheet data.
            return SheetList.FirstOrDefault<ISheet>(s => s.Name == sheetName);
        }

        public void Export(string path, WorkbookFileFormat fileFormat, IEnumerable<ISheet> sheetsToExport)
        {
            F1FileTypeConstants nFormat;
            // Only the PDC format is supported; any other value throws ArgumentException before
            // the file system is touched.
            switch (fileFormat)
            {
                case WorkbookFileFormat.Pdc:
                    nFormat = F1FileTypeConstants.F1FileTypePDC;
                    break;
                default:
                    throw new ArgumentException(SpreadsheetControlResources.UnknownFileFormat, "fileFormat");
            }
            // The target directory is created when it is missing.
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (sheetsToExport != null)
            {
                // For a partial export, the full workbook is saved first and reloaded in the
                // finally block, so the control returns to all its sheets whether WriteEx succeeds
                // or throws.
                byte[] workbook = this.WriteToBlob();
                //Get Sheet name matrix
                IList<string> sheetNameList = new List<string>();
                foreach (ISheet sheet in sheetsToExport)
                {
                    sheetNameList.Add(sheet.Name);
                }
                short sheetINdex = 1;
                // Sheets are matched by name, and after each deletion the scan restarts at 1
                // because the numbers shift. With sheets A, B, C and the list [B]: A is deleted
                // and the scan restarts; B is kept; C is deleted and the scan restarts; B is kept
                // and the loop ends with one sheet.
                while (sheetINdex <= F1Book.NumSheets)
                {
                    string sheetName = F1Book.get_SheetName(sheetINdex);
                    if (!sheetNameList.Contains(sheetName))
                    {
                        F1Book.DeleteSheets(sheetINdex, 1);
                        sheetINdex = 1;
                    }
                    else
                    {
                        sheetINdex++;
                    }
                }
                //Clean up print area.
                F1Book.PrintArea = null;
                // The print area cleared just above is part of what the reload in the finally
                // block brings back.
                try
                {
                    F1Book.WriteEx(path, nFormat);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    this.ReadFromBlob(workbook);
                }
            }
            else
            {
                // Without a sheet list, the whole workbook is written and the print area is left
                // as it is.
                F1Book.WriteEx(path, nFormat);
            }
        }

        public void ReadFromBlob(byte[] blob)
        {
            // Any cell edit in progress is cancelled before the control's content is replaced.
            m_F1Book.CancelEdit();
            //Convert data string to blob
            IntPtr ipHandle = GlobalAlloc(GMEM_MOVEABLE, blob.Length);
            IntPtr memoryPtr = GlobalLock(ipHandle);
            Marshal.Copy(blob, 0, memoryPtr, blob.Length);

            // The current sheet is remembered so it can be reselected if the loaded workbook has
            // enough sheets; callers that cleared SheetList first reach that check with a count of
            // 0, so no reselection happens for them.
            int currentSheetIndex = CurrentSheetIndex;
            m_F1Book.HeapMin();
            m_F1Book.ReadFromBlob(memoryPtr.ToInt32(), 0);

            //Un-Register address
            GlobalUnlock(ipHandle);
            GlobalFree(ipHandle);
            if (currentSheetIndex != -1 && CurrentSheetIndex != currentSheetIndex)
            {
                if (currentSheetIndex < SheetList.Count)
                {
                    CurrentSheetIndex = currentSheetIndex;
                }
            }
            #region #42785, Build PDC document with environment language
            //Because we read data from pdc file, we can not save environment printer settings to file.
            //At this place we need to update page setup, so we can save environment language to c7pdc.
            foreach (ISheet sheet in this.Sheets)
            {
                // Only page setups of type FormulaOnePageSetup are updated, and the loop covers
                // only the wrappers present at this moment.
                FormulaOnePageSetup pageSetup = sheet.PageSetup as FormulaOnePageSetup;
                if (pageSetup != null)
                {
                    pageSetup.WriteDevMode(false);
                    pageSetup.SetDevModeOutOfDate();
                }
            }
            #endregion 
            // Both indexes are reset because the loaded content can have a different sheet set;
            // the next reads and SelectSheet calls start fresh.
            m_CurrentSheetIndex = -1; //After read workbook from blob, you have to get index from F1Book
            m_RecentSheetIndex = -1;
            m_F1Book.HeapMin();
        }

        public byte[] WriteToBlob(IList<ISheet> sheets)
        {
            // Null returns null. Otherwise the delete-and-restart scan used by Export trims the
            // control to the named sheets, that state is serialized, and the saved full blob is
            // reloaded so the control ends with every sheet again.
            if (sheets != null)
            {
                byte[] workbook = this.WriteToBlob();
                //Get Sheet name matrix
                IList<string> sheetNameList = new List<string>();
                foreach (ISheet sheet in sheets)
                {
                    sheetNameList.Add(sheet.Name);
                }
                short sheetINdex = 1;
                while (sheetINdex <= F1Book.NumSheets)
                {
                    string sheetName = F1Book.get_SheetName(sheetINdex);
                    if (!sheetNameList.Contains(sheetName))
                    {
                        F1Book.DeleteSheets(sheetINdex, 1);
                        sheetINdex = 1;
                    }
                    else
                    {
                        sheetINdex++;
                    }
                }
                byte[] partialBytes = WriteToBlob();
                ReadFromBlob(workbook);
                return partialBytes;
            }
            return null;
        }

        public byte[] WriteToBlob()
        {
            // The control returns the workbook as a global memory handle packed in an int; its
            // size comes from GlobalSize, and the block is copied, unlocked and freed, so the
            // caller owns only the managed array.
            IntPtr ipHandle = new IntPtr(m_F1Book.WriteToBlobEx(0));
            //Get Size of hglobal
            int iSize = (int)GlobalSize(ipHandle).ToUInt32();
            //Accquire hglobal ptr
            IntPtr hGlobal = GlobalLock(ipHandle);
            byte[] data = new byte[iSize];
            //Copy data from blob
            Marshal.Copy(hGlobal, data, 0, iSize);
            //Unaccquire hglobal ptr
            GlobalUnlock(ipHandle);
            //release hglobal handle
            GlobalFree(ipHandle);
            return data;
        }

        public void ReadFromXml(XmlNode xmlNode)
        {
            // An F1BLOB element holds the Base64 workbook directly; any other node is read as
            // structured data.
            if (xmlNode.Name.Equals("F1BLOB"))
            {
                this.SpreadSheetData = xmlNode.InnerText;
                /*Xml of new spreadsheet control MAY not contain print engine settings.
                For this case, environment printer name still is shown on print engine tab.
                BUG CHROM-3266 (Set printer name empty for UI, after open old version method)
                    Workaround: Set environment printer name by default. */
                if (string.IsNullOrEmpty(this.m_PrintEngine.PrinterName))
                {
                    // An empty printer name is replaced by the system default printer from a new
                    // PrinterSettings.
                    this.m_PrintEngine.PrinterName = new PrinterSettings().PrinterName;
                }
            }
            else
            {
                // A document node is used as it is; any other node is read through its owning
                // document, so the reader gets the whole document and fills this instance from its
                // WorkbookData entry.
                XmlDocument xmlDocument = xmlNode as XmlDocument;
                if (xmlDocument == null) xmlDocument = xmlNode.OwnerDocument;

                CmDataReader reader = new CmDataReader(xmlDocument, new[] { typeof(FormulaOneWorkbook) });
                reader.Source.ReadObject<FormulaOneWorkbook>("WorkbookData", this, true);
            }
        }

        public XmlNode WriteToXml()
        {
            // Writes this instance under WorkbookData and returns the first child node of the
            // resulting document.
            CmDataWriter writer = new CmDataWriter();
            writer.Target.WriteObject("WorkbookData", this);
            return writer.XmlDocument.FirstChild;
        }

        public void CreateNew()
        {
            // A fresh sheet is inserted at position 1, then every older sheet from position 2
            // onward is deleted: 3 sheets become 4, then 3 are deleted from position 2, leaving
            // the new one. ReadOnly is not checked here.
            F1Book.InsertSheets(1, 1);
            F1Book.DeleteSheets(2, F1Book.NumSheets - 1);
            m_CurrentSheetIndex = -1;
            m_RecentSheetIndex = -1;
            // A new enumerator is taken after each removal, so the list is never changed under a
            // live enumerator; the loop ends when MoveNext finds the list empty.
            for (IEnumerator<ISheet> enumerator = this.Sheets.GetEnumerator(); enumerator.MoveNext(); enumerator = this.Sheets.GetEnumerator())
            {
                this.SheetList.Remove(enumerator.Current);
            }
            // One wrapper is added for the single remaining control sheet, then named.
            ISheet sheet = new FormulaOneSheet(this);
            sheet.GraphicalObjectRenderer.Mode = this.Mode;
            SheetList.Add(sheet);
            sheet.Name = "Sheet 1";
        }

        public void SetWatermarkPicture(Image image, float scaleFactor)
        {
            // The image is converted to a metafile whose handle is passed as an int; the scale
            // becomes a whole percentage by truncation, so 0.75 gives 75 and 0.999 gives 99.
            Metafile metaFile = GraphicsHelper.ConvertToMetafile(image);
            IntPtr metafileHandle = metaFile.GetHenhmetafile();
            F1Book.SetWatermarkPicture(metafileHandle.ToInt32(), (int)(scaleFactor * 100),
                                          image.Width, image.Height);
        }

        public void SetWatermarkText(string text, WatermarkTextOrientation orientation)
        {
            F1Book.SetWatermarkText(text, (int)orientation);
        }

        public void RecalculateExcelFormulas()
        {
            F1Book.Recalc();
            F1Book.Recalc();
        }

        #endregion

        #region - IWorkbook Events -

        private event EventHandler<SheetIndexEventArgs> m_CurrentSheetChanged;
        protected virtual void OnCurrentSheetChanged(SheetIndexEventArgs e)
        {
            // After disposal this throws. Outside print mode, the stored selection and scrollbar
            // settings are reapplied and the sheet is notified; the page setup is notified in
            // every mode, before any external listener.
            if (this.IsDisposed) throw new ObjectDisposedException("FormulaOneWorkbook", string.Format(CultureInfo.CurrentCulture, Resources.ERR_CALLED_METHOD_OF_DISPOSED_OBJECT, "FormulaOneWorkbook.OnCurrentSheetChanged"));
            if (this.Mode!= Mode.PrintMode)
            {
                this.SetShowSelectionInternal(ShowSelections);
                this.SetShowScrollbarsInternal(ShowScrollbars);
                FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
                sheet.OnCurrentSheetChanged();
            }
            FormulaOnePageSetup pageSetup = CurrentSheet.PageSetup as FormulaOnePageSetup;
            pageSetup.OnSheetActivated();
            if (m_CurrentSheetChanged != null)
            {
                m_CurrentSheetChanged(this, e);
            }
        }
        public event EventHandler<SheetIndexEventArgs> CurrentSheetChanged
        {
            add { m_CurrentSheetChanged += value; }
            remove { m_CurrentSheetChanged -= value; }
        }

        private event EventHandler m_SelectionChanged;
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The sheet is notified only when external listeners exist and the counter is below 1,
            // so with no subscribers the sheet's SelectionChanged is not called from here either.
            if (m_SuppressSelectionChangeEvent) return;
            if (m_SelectionChanged != null && m_NoSelectionChangedEventCounter < 1)
            {
                FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
                sheet.SelectionChanged();
                m_SelectionChanged(this, e);
            }
        }
        public event EventHandler SelectionChanged
        {
            add { m_SelectionChanged += value; }
            remove { m_SelectionChanged -= value; }
        }

        private event EventHandler<SheetIndexEventArgs> m_SheetRemoved;
        protected virtual void OnSheetRemoved(SheetIndexEventArgs e)
        {
            // Raised by DeleteSheet before the wrapper leaves SheetList.
            if (m_SheetRemoved != null)
            {
                m_SheetRemoved(this, e);
            }
        }
        public event EventHandler<SheetIndexEventArgs> SheetRemoved
        {
            add { m_SheetRemoved += value; }
            remove { m_SheetRemoved -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_Click;
        protected virtual void OnClick(RowColumnEventArgs e)
        {
            // External listeners run first, then the current sheet gets the same args; the
            // double-click and right-click events below follow this order.
            if (m_Click != null)
            {
                m_Click(this, e);
            }
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            if (sheet != null)
            {
                sheet.OnClick(e);
            }
        }
        public event EventHandler<RowColumnEventArgs> Click
        {
            add { m_Click += value; }
            remove { m_Click -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_DoubleClick;
        protected virtual void OnDoubleClick(RowColumnEventArgs e)
        {
            if (m_DoubleClick != null)
            {
                m_DoubleClick(this, e);
            }
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            if (sheet != null)
            {
                sheet.OnDoubleClick(e);
            }
        }
        public event EventHandler<RowColumnEventArgs> DoubleClick
        {
            add { m_DoubleClick += value; }
            remove { m_DoubleClick -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_RightClick;
        protected virtual void OnRightClick(RowColumnEventArgs e)
        {
            if (m_RightClick != null)
            {
                m_RightClick(this, e);
            }
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            if (sheet != null)
            {
                sheet.OnRightClick(e);
            }
        }
        public event EventHandler<RowColumnEventArgs> RightClick
        {
            add { m_RightClick += value; }
            remove { m_RightClick -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_RightDoubleClick;
        protected virtual void OnRightDoubleClick(RowColumnEventArgs e)
        {
            if (m_RightDoubleClick != null)
            {
                m_RightDoubleClick(this, e);
            }
            FormulaOneSheet sheet = CurrentSheet as FormulaOneSheet;
            if (sheet != null)
            {
                sheet.OnRightDoubleClick(e);
            }
        }
        public event EventHandler<RowColumnEventArgs> RightDoubleClick
        {
            add { m_RightDoubleClick += value; }
            remove { m_RightDoubleClick -= value; }
        }

        private event EventHandler m_SelectedSheetChanged;
        protected virtual void OnSelectedSheetChanged()
        {
            if (m_SelectedSheetChanged != null)
            {
                // Raised by InvokeMouseUp when the number of selected sheets changes.
                m_SelectedSheetChanged(this, new EventArgs());
            }
        }
        public event EventHandler SelectedSheetChanged
        {
            add { m_SelectedSheetChanged += value; }
            remove { m_SelectedSheetChanged -= value; }
        }

        private event EventHandler<WorkbookRowsColumnsChangedEventArgs> m_RowsColumnsChanged;
        internal void OnRowsColumnsChangedEvent(object sender, WorkbookRowsColumnsChangedEventArgs e)
        {
            // Passes on the original sender rather than the workbook, so listeners see whichever
            // object reported the change.
            if (m_RowsColumnsChanged != null)
            {
                m_RowsColumnsChanged(sender, e);
            }
        }
        public event EventHandler<WorkbookRowsColumnsChangedEventArgs> RowsColumnsChanged
        {
            add { m_RowsColumnsChanged += value; }
            remove { m_RowsColumnsChanged -= value; }
        }

        private event EventHandler<WorkbookRangeMovedEventArgs> m_RangeMoved;
        internal void OnRangeMoved(WorkbookRangeMovedEventArgs e)
        {
            // Raised from InvokeEndRangeMove after the sheet's own handlers, with the same args,
            // so a listener's Cancel leads to the write-back there.
            if (m_RangeMoved != null)
            {
                m_RangeMoved(this, e);
            }
        }
        public event EventHandler<WorkbookRangeMovedEventArgs> RangeMoved
        {
            add { m_RangeMoved += value; }
            remove { m_RangeMoved -= value; }
        }

        #endregion

        #region #36309
        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            string spreadSheetData;
            // Order matters: the data setter rebuilds SheetList, and the sheet entries read
            // afterwards are matched by name to those new wrappers; stored entries without a match
            // are skipped.
            source.ReadString("SpreadSheetData", out spreadSheetData, true);
            this.SpreadSheetData = spreadSheetData;
            // The local reference is dropped and a collection is forced so the large Base64 string
            // can be reclaimed before more data is read.
            spreadSheetData = null;
            GC.Collect();
            source.ReadObject<IPrintEngine>("PrintEngine", this.PrintEngine, true);

            ICmSerializationSource sheetListSource = source.GetSubSource("SheetList", true);
            foreach (ICmSerializationSource sheetSource in sheetListSource.SubSources)
            {
                string sheetName;
                sheetSource.ReadString("Name", out sheetName, true);
                ISheet sheet = this.GetSheetByName(sheetName);
                if (sheet != null)
                {
                    sheetSource.ReadObject<ISheet>("Data", sheet, true);
                }
            }
            // Runs after every sheet's data has been read, so it sees the final Ids.
            AssureSheetIdUniqueness();
            GC.Collect();
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            // Written in the order ReadFrom expects: Base64 data, print engine, then one Sheet
            // entry per wrapper holding its Name and Data.
            target.WriteString("SpreadSheetData", this.SpreadSheetData);
            target.WriteObject("PrintEngine", this.PrintEngine);

            ICmSerializationTarget sheetListTarget = target.AddSubTarget("SheetList");
            foreach (ISheet sheet in this.SheetList)
            {
                ICmSerializationTarget sheetTarget = sheetListTarget.AddSubTarget("Sheet");
                sheetTarget.WriteString("Name", sheet.Name);
                sheetTarget.WriteObject("Data", sheet);//!!#36301, Stack overflow when serializing spead sheet control
            }
        }

        private void AssureSheetIdUniqueness()
        {
            // Cross join of all sheet pairs by reference; a sheet is yielded once for each other
            // sheet with an equal Id. The query is lazy, so each yielded sheet is handled before
            // later pairs are compared. With A and B sharing an Id, A is yielded first; if
            // GenerateNewId changes A's Id, the B-versus-A pair no longer matches and B keeps the
            // original Id.
            var duplicatedSheets = from sheetA in SheetList
                                   from sheetB in SheetList
                                   where !object.ReferenceEquals(sheetA, sheetB)
                                   where sheetA.Id.Equals(sheetB.Id) //String compare
                                   select sheetA;
            foreach (var sheet in duplicatedSheets)
            {
                FormulaOneSheet formulaOneSheet = sheet as FormulaOneSheet;
                // Only FormulaOneSheet wrappers can get a new Id; other ISheet types are left as
                // they are.
                if (formulaOneSheet != null) formulaOneSheet.GenerateNewId();
            }
        }
        #endregion

        #region - Private Types -

        /// <summary>
        /// States of a drag gesture; Nothing is the default value, so a new workbook starts with no
        /// drag in progress.
        /// </summary>
        private enum MouseMoveOperation
        {
            Nothing,
            FillRange,
            MoveRange
        }
        /// <summary>
        /// Delegate types used with BeginInvoke to queue the Invoke* handlers together with their
        /// event objects.
        /// </summary>
        private delegate void InvokeMouseUpDelegate(DF1Events_MouseUpEvent e);
        private delegate void InvokeMouseDownDelegate(DF1Events_MouseDownEvent e);
        private delegate void InvokeEndRangeMoveDelegate(DF1Events_EndRangeMoveEvent e);
        private delegate void InvokeEndRangeFillDelegate(DF1Events_EndFillRangeEvent e);
        #endregion
    }
}
