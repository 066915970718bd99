/*
 * Wraps one sheet of a Formula One ActiveX workbook (AxF1Book) behind the ISheet interface and
 * converts the zero-based rows and columns that callers use into the control's one-based indices.
 * Every sheet shares the workbook's single control, so some settings reach the control only while
 * this sheet is current. Header visibility briefly switches the workbook's current sheet and then
 * restores it. Protection and the Allow* flags are pushed through SetF1Flags from Protected,
 * ReadOnly, OnCurrentSheetChanged and ReadFrom. Cell and graphic work goes to renderers that are
 * created on first use. Cross-sheet references are found by text matching on formulas. The
 * selection is cached until SelectionChanged or the setter marks it outdated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Drawing;
using AxCM7RE;
using CM7RE;
using Mivotor.Common.Serialization;
using Mivotor.Common.Controls.SpreadsheetControl;
namespace Mivotor.Common.Controls
{
    /// <summary>
    /// The KnownTypes string names the static GetKnownTypes method below, which supplies the
    /// concrete page setup and view options types the serializer may meet.
    /// </summary>
    [CmDataContract(KnownTypes="GetKnownTypes")]
    internal class FormulaOneSheet : ISheet, ICmSerializable
    {
        /// <summary>
        /// One-based grid limits of the control. The Selection setter clips to the literals 255 and
        /// 16383, which equal MaxF1Column - 1 and MaxF1Row - 1 in zero-based form.
        /// </summary>
        internal const int MinF1Row = 1;
        internal const int MinF1Column = 1;
        internal const int MaxF1Row = 16384;
        internal const int MaxF1Column = 256;
        /// <summary>
        /// Owning workbook. It holds the AxF1Book shared by all of its sheets, the current sheet
        /// index and the lookup that gives SheetIndex.
        /// </summary>
        private FormulaOneWorkbook m_Workbook;
        private FormulaOnePageSetup m_PageSetup;
        private ISheetViewOptions m_ViewOptions;
        private FormulaOneFullSheetRenderer m_FullSheetRenderer;
        private FormulaOneGraphicalObjectRenderer m_GraphicalObjectRenderer;
        /// <summary>
        /// Serialized under the member name "Protected". OR-ed with m_ReadOnly to drive
        /// EnableProtection, and both are AND-ed into the Allow* flags in SetF1Flags.
        /// </summary>
        [CmDataMember(MemberName="Protected")]
        private bool m_Protected;
        /// <summary>
        /// GUID string set by GenerateNewId in the constructor. ReadFrom overwrites it unless the
        /// clipboard serialization condition is defined.
        /// </summary>
        private string m_Id;
        /// <summary>
        /// Cached sheet name. While it is null or empty, the Name getter asks the control again on
        /// every read.
        /// </summary>
        private string m_SheetName;
        private bool m_ReadOnly;

        #region Events
        /// <summary>
        /// Backing delegates for the public events. RangeCleared is raised by
        /// FireRangeClearedEvent, RangeMoved and RangeFilled by OnRangeMoved and OnRangeFilled, and
        /// RowsColumnsChanged by FireRowsColumnsChangedEvent.
        /// </summary>
        private event EventHandler<RangeClearedEventArgs> m_RangeCleared;
        private event EventHandler<RangeMovedEventArgs> m_RangeMoved;
        private event EventHandler<RangeFilledEventArgs> m_RangeFilled;
        private event EventHandler<SheetChangedEventArgs> m_RowsColumnsChanged;
        #endregion

        /// <summary>
        /// Always the workbook's one control, not a per-sheet object. GetReferencedSheetsRecursive
        /// sets its Sheet property before reading rows, because calls such as LastRow or
        /// get_FormulaRC take no sheet argument.
        /// </summary>
        public AxF1Book F1Book
        {
            get
            {
                return m_Workbook.F1Book;
            }
        }

        internal FormulaOneWorkbook FormulaOneWorkbook
        {
            get { return m_Workbook; }
        }

        /// <summary>
        /// Cached selection. The outdated flag starts true, so the first Selection read queries the
        /// control.
        /// </summary>
        private CellRange m_CurrentSelection;
        private bool m_CurrentSelectionOutdated = true;

        // Constructors
        public FormulaOneSheet(FormulaOneWorkbook workbook)
        {
            // m_Workbook must be assigned before SetF1Flags runs, because F1Book and Workbook both
            // read through it.
            this.GenerateNewId();
            this.m_Workbook = workbook;
            this.m_PageSetup = new FormulaOnePageSetup(this);
            this.m_ViewOptions = new FormulaOneSheetViewOptions(this);
            // At this point m_Protected and m_ReadOnly are still false, so the permission flags
            // follow only the workbook settings. This happens whether or not this sheet is
            // current.
            this.SetF1Flags();
        }

        /// <summary>
        /// Built on the first GetKnownTypes call and returned unchanged afterwards.
        /// </summary>
        private static List<Type> s_KnownTypeList;

        /// <summary>
        /// Returns the same list instance on every call. It holds exactly two types: the page setup
        /// and the view options.
        /// </summary>
        internal static IEnumerable<Type> GetKnownTypes()
        {
            if (s_KnownTypeList == null)
            {
                s_KnownTypeList = new List<Type>();
                s_KnownTypeList.Add(typeof(FormulaOnePageSetup));
                s_KnownTypeList.Add(typeof(FormulaOneSheetViewOptions));
            }
            return s_KnownTypeList;
        }

        /// <summary>
        /// Sets the F1 flags according to the settings for the workbook as well as the settings of this worksheet.
        /// </summary>
        private void SetF1Flags()
        {
            // Editing permissions (delete, move, fill, object selection, drop, designer) need the
            // workbook to allow them and the sheet to be neither Protected nor ReadOnly.
            // Navigation, selection, resizing, auto fill and in-cell editing are always on, and
            // header editing is always off. These properties belong to the shared control, so they
            // reflect the sheet that last ran this method.
            this.F1Book.AllowDelete = (this.Workbook.AllowDelete && !this.Protected && !this.ReadOnly);
            this.F1Book.AllowArrows = true;
            this.F1Book.AllowTabs = true;
            this.F1Book.AllowInCellEditing = true;
            this.F1Book.AllowMoveRange = (this.Workbook.AllowMoveRange && !this.Protected && !this.ReadOnly);
            this.F1Book.AllowFillRange = (this.Workbook.AllowFillRange && !this.Protected && !this.ReadOnly);
            this.F1Book.AllowObjSelections = (this.Workbook.AllowGraphicSelection && !this.Protected && !this.ReadOnly);
            this.F1Book.AllowSelections = true;
            this.F1Book.AllowResize = true;
            this.F1Book.AllowEditHeaders = false;
            ((System.Windows.Forms.Control)this.F1Book).AllowDrop = (this.Workbook.AllowDrop && !this.Protected && !this.ReadOnly);
            this.F1Book.EnterMovesDown = true;
            this.F1Book.AllowAutoFill = true;
            // Formula permission depends only on the workbook setting, not on Protected or
            // ReadOnly.
            this.F1Book.AllowFormulas = this.Workbook.AllowExcelFormulas;
            this.F1Book.AllowDesigner = (this.Workbook.AllowWorkbookDesigner && !this.Protected && !this.ReadOnly);
        }

        #region ISheet Members

        public IPageSetup PageSetup
        {
            get { return this.m_PageSetup; }
        }

        public ISheetViewOptions ViewOptions
        {
            get { return this.m_ViewOptions; }
        }

        public IWorkbook Workbook
        {
            get { return this.m_Workbook; }
        }

        /// <summary>
        /// The control numbers sheets from one as a short, so SheetIndex 2 reads get_SheetName(3).
        /// The setter updates the cache and the control without checking the name. TryRenaming is
        /// the method that validates.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(m_SheetName))
                {
                    m_SheetName = F1Book.get_SheetName((short)(this.SheetIndex + 1));
                }
                return m_SheetName;
            }
            set
            {
                m_SheetName = value;
                F1Book.set_SheetName((short)(this.SheetIndex + 1), value);
            }
        }

        public string Id
        {
            get { return this.m_Id; }
        }

        /// <summary>
        /// Computed on every access through the workbook, so it follows the sheet's current
        /// position rather than a stored value.
        /// </summary>
        public int SheetIndex
        {
            get
            {
                return this.m_Workbook.GetIndexOfSheet(this);
            }
        }

        /// <summary>
        /// When this sheet is not current, the getter switches to it, reads ShowRowHeading, and
        /// restores the previous index in finally, even if the control throws. No switch happens
        /// when this sheet is already current.
        /// </summary>
        public bool RowHeaderVisible
        {
            get
            {
                // The Headers of F1 are by sheet. Therefore the current sheet must be forced
                // before the Value is gathered.
                int currentSheetIndex = this.m_Workbook.CurrentSheetIndex;
                int thisSheetIndex = this.SheetIndex;
                if (thisSheetIndex != currentSheetIndex)
                {
                    this.m_Workbook.CurrentSheetIndex = thisSheetIndex;
                }
                try
                {
                    return this.F1Book.ShowRowHeading;
                }
                finally
                {
                    if (thisSheetIndex != currentSheetIndex)
                    {
                        this.m_Workbook.CurrentSheetIndex = currentSheetIndex;
                    }
                }
            }
            set
            {
                // The Headers of F1 are by sheet. Therefore the current sheet must be forced
                // before the Value is gathered.
                int currentSheetIndex = this.m_Workbook.CurrentSheetIndex;
                int thisSheetIndex = this.SheetIndex;
                if (thisSheetIndex != currentSheetIndex)
                {
                    this.m_Workbook.CurrentSheetIndex = thisSheetIndex;
                }
                try
                {
                    this.F1Book.ShowRowHeading = value;
                }
                finally
                {
                    if (thisSheetIndex != currentSheetIndex)
                    {
                        this.m_Workbook.CurrentSheetIndex = currentSheetIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Same switch-read-restore sequence as RowHeaderVisible, applied to ShowColHeading.
        /// </summary>
        public bool ColumnHeaderVisible
        {
            get
            {
                // The Headers of F1 are by sheet. Therefore the current sheet must be forced
                // before the Value is gathered.
                int currentSheetIndex = this.m_Workbook.CurrentSheetIndex;
                int thisSheetIndex = this.SheetIndex;
                if (thisSheetIndex != currentSheetIndex)
                {
                    this.m_Workbook.CurrentSheetIndex = thisSheetIndex;
                }
                try
                {
                    return this.F1Book.ShowColHeading;
                }
                finally
                {
                    if (thisSheetIndex != currentSheetIndex)
                    {
                        this.m_Workbook.CurrentSheetIndex = currentSheetIndex;
                    }
                }
            }
            set
            {
                // The Headers of F1 are by sheet. Therefore the current sheet must be forced
                // before the Value is gathered.
                int currentSheetIndex = this.m_Workbook.CurrentSheetIndex;
                int thisSheetIndex = this.SheetIndex;
                if (thisSheetIndex != currentSheetIndex)
                {
                    this.m_Workbook.CurrentSheetIndex = thisSheetIndex;
                }
                try
                {
                    this.F1Book.ShowColHeading = value;
                }
                finally
                {
                    if (thisSheetIndex != currentSheetIndex)
                    {
                        this.m_Workbook.CurrentSheetIndex = currentSheetIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Zero-based view of the control's one-based TopRow. A control value of 1 reads as 0, and
        /// setting 10 writes 11.
        /// </summary>
        public int TopRow
        {
            get
            {
                return this.F1Book.TopRow - 1;
            }
            set
            {
                this.F1Book.TopRow = value + 1;
            }
        }

        /// <summary>
        /// LastRow and LastColumn only convert the control's one-based last used row and column to
        /// zero-based. There is no setter.
        /// </summary>
        public int LastRow
        {
            get
            {
                return this.F1Book.LastRow - 1;
            }
        }

        public int LeftColumn
        {
            get
            {
                return this.F1Book.LeftCol - 1;
            }
            set
            {
                this.F1Book.LeftCol = value + 1;
            }
        }

        public int LastColumn
        {
            get
            {
                return this.F1Book.LastCol - 1;
            }
        }

        /// <summary>
        /// Created on first access and cached for the sheet's lifetime. ClearRange relies on this
        /// object being a FormulaOneFullSheetRenderer.
        /// </summary>
        public ICellRenderer CellRenderer
        {
            get
            {
                if (m_FullSheetRenderer == null)
                {
                    m_FullSheetRenderer = new FormulaOneFullSheetRenderer(this, this.F1Book);
                }
                return m_FullSheetRenderer;
            }
        }

        /// <summary>
        /// Same lazy creation as CellRenderer. Clear and GetLastRowIncludingGraphicalObjects both
        /// use this instance.
        /// </summary>
        public IGraphicalObjectRenderer GraphicalObjectRenderer
        {
            get
            {
                if (m_GraphicalObjectRenderer == null)
                {
                    m_GraphicalObjectRenderer = new FormulaOneGraphicalObjectRenderer(this, this.F1Book);
                }
                return m_GraphicalObjectRenderer;
            }
        }

        /// <summary>
        /// The value is always stored, but the control is updated only when this sheet is current.
        /// Otherwise OnCurrentSheetChanged applies it later when the sheet becomes current.
        /// </summary>
        public bool Protected
        {
            get { return m_Protected; }
            set
            {
                m_Protected = value;
                if (this == this.Workbook.CurrentSheet)
                {
                    // Protection stays on while either Protected or ReadOnly is true. The flags
                    // are then recomputed from both values.
                    this.F1Book.EnableProtection = value || this.ReadOnly;
                    this.SetF1Flags();
                }
            }
        }

        public bool ShowFormulas
        {
            get
            {
                return this.F1Book.ShowFormulas;
            }
            set
            {
                this.F1Book.ShowFormulas = value;
            }
        }

        public void Copy()
        {
            F1Book.EditCopy();
        }

        public void Cut()
        {
            F1Book.EditCut();
        }

        /// <summary>
        /// Does nothing while the control has protection enabled. Selected graphic objects take
        /// priority over cells. Cells are cleared only when the cached selection is not null, and
        /// RangeCleared notification is requested.
        /// </summary>
        public void Clear(ClearOption clearOption)
        {
            if (!F1Book.EnableProtection)
            {
                if (F1Book.ObjGetSelectionCount() > 0)
                {
                    this.GraphicalObjectRenderer.RemoveSelectedObjects();
                }
                else
                {
                    CellRange selectedRange = this.CellRenderer.Selection;
                    if (selectedRange != null)
                    {
                        this.ClearRange(selectedRange, clearOption, true);
                    }
                }
            }
        }

        /// <summary>
        /// Each option checks its own Can* property first. Values is gated by CanEditPaste, not
        /// CanEditPasteSpecial. Any exception is swallowed, so a failed paste returns silently, and
        /// an unlisted option does nothing.
        /// </summary>
        public void Paste(PasteOption pasteOption)
        {
            try
            {
                if (pasteOption == PasteOption.All)
                {
                    if (F1Book.CanEditPaste) F1Book.EditPaste();
                }
                else if (pasteOption == PasteOption.Formats)
                {
                    if (F1Book.CanEditPasteSpecial) F1Book.EditPasteSpecial(F1PasteWhatConstants.F1PasteOnlyFormat, F1PasteOpConstants.F1PasteOpNone);
                }
                else if (pasteOption == PasteOption.Formulas)
                {
                    if (F1Book.CanEditPasteSpecial) F1Book.EditPasteSpecial(F1PasteWhatConstants.F1PasteOnlyFormulas, F1PasteOpConstants.F1PasteOpNone);
                }
                else if (pasteOption == PasteOption.Values)
                {
                    if (F1Book.CanEditPaste) F1Book.EditPasteValues();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Creates and returns a shifted cell range renderer.
        /// </summary>
        public ICellRangeRenderer CreateRangeRenderer(CellRange cellRange)
        {
            // Each call builds its own renderer instead of reusing the cached CellRenderer.
            return new FormulaOneCellRangeRenderer(cellRange, this, this.F1Book);
        }

        #region Events
        /// <summary>
        /// Each public event accessor only forwards add and remove to its private backing delegate.
        /// </summary>
        public event EventHandler<RangeClearedEventArgs> RangeCleared
        {
            add { m_RangeCleared += value; }
            remove { m_RangeCleared -= value; }
        }
        public event EventHandler<RangeMovedEventArgs> RangeMoved
        {
            add { m_RangeMoved += value; }
            remove { m_RangeMoved -= value; }
        }

        public event EventHandler<RangeFilledEventArgs> RangeFilled
        {
            add { m_RangeFilled += value; }
            remove { m_RangeFilled -= value; }
        }

        public event EventHandler<SheetChangedEventArgs> RowsColumnsChanged
        {
            add { m_RowsColumnsChanged += value; }
            remove { m_RowsColumnsChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Clears the content of the given cell range.
        /// </summary>
        /// <param name="range">Range to clear.</param>
        /// <param name="clearOption">Should content, formats or both be cleared.</param>
        public void ClearRange(CellRange range, ClearOption clearOption, bool fireRangeClearedEvent)
        {
            // The full-sheet renderer does the clearing. The caller's flag decides whether it
            // reports the clear.
            FormulaOneFullSheetRenderer formulaOneFullSheetRenderer = this.CellRenderer as FormulaOneFullSheetRenderer;
            formulaOneFullSheetRenderer.ClearRange(range, clearOption, fireRangeClearedEvent);
        }

        /// <summary>
        /// Sets the height of the rows in pixel.
        /// </summary>
        /// <param name="range">The range to change.</param>
        /// <param name="rowHeight">The new height in pixel.</param>
        public void SetRowHeight(CellRange range, double rowHeight)
        {
            // The pixel value is truncated to int before conversion (20.7 becomes 20). The twips
            // result is cast to short, so it must fit in 16 bits. Rows Top..Bottom are shifted to
            // one-based indices.
            Point twipsSize = GraphicsHelper.PixelToTwips(new Point(0, (int)rowHeight));
            F1Book.SetRowHeight(range.Top + 1, range.Bottom + 1, (short)(twipsSize.Y), false);
            // Row height changes raise RowHeightChanged. SetColumnWidth and AutoFitColumnWidth
            // raise no event.
            this.OnRowHeightChanged(new RowHeightChangedEventArgs(range));
        }

        /// <summary>
        /// Automatically adjusts the height of the rows in pixel.
        /// </summary>
        /// <param name="range">The range to change.</param>
        public void AutoFitRowHeight(CellRange range)
        {
            // The full one-based rectangle is passed to the control, so the columns of the range
            // are handed to the control's row auto-fit as well.
            F1Book.SetRowHeightAuto(range.Top + 1, range.Left + 1, range.Bottom + 1, range.Right + 1, true);
            this.OnRowHeightChanged(new RowHeightChangedEventArgs(range));
        }

        /// <summary>
        /// Sets the width of the columns in pixel.
        /// </summary>
        /// <param name="range">The range to change.</param>
        /// <param name="columnWidth">The new width in pixel.</param>
        /// <param name="setAsDefault">True to set the width as default width for all not changed columns.</param>
        public void SetColumnWidth(CellRange range, double columnWidth, bool setAsDefault)
        {
            // Same truncation and short cast as SetRowHeight. setAsDefault is passed straight to
            // the control.
            Point twipsSize = GraphicsHelper.PixelToTwips(new Point((int)columnWidth, 0));
            F1Book.SetColWidthTwips(range.Left + 1, range.Right + 1, (short)(twipsSize.X), setAsDefault);
        }

        /// <summary>
        /// Automatically adjusts the width of the columns in pixel.
        /// </summary>
        /// <param name="range">The range to change.</param>
        public void AutoFitColumnWidth(CellRange range)
        {
            F1Book.SetColWidthAuto(range.Top + 1, range.Left + 1, range.Bottom + 1, range.Right + 1, true);
        }

        /// <summary>
        /// Returns the height of the given row in pixel.
        /// </summary>
        /// <param name="row">The row.</param>
        public double GetRowHeight(int row)
        {
            // The control reports the height in twips as a short. It is converted through an
            // integer Point, so the returned double always holds a whole number of pixels.
            short heightInTwips = F1Book.get_RowHeight(row + 1);
            return GraphicsHelper.TwipsToPixel(new Point(0, (int)heightInTwips)).Y;
        }

        /// <summary>
        /// Returns the width of the given column in pixel.
        /// </summary>
        /// <param name="column">The column.</param>
        public double GetColumnWidth(int column)
        {
            short widthInTwips = F1Book.get_ColWidthTwips(column + 1);
            return GraphicsHelper.TwipsToPixel(new Point((int)widthInTwips, 0)).X;
        }

        /// <summary>
        /// Returns the width of the given column in pixel.
        /// </summary>
        /// <param name="column">The column.</param>
        public double GetDefaultColumnWidth(int column)
        {
            // Reads the column's current width from the control, exactly as GetColumnWidth does.
            short widthInTwips = F1Book.get_ColWidthTwips(column + 1);
            return GraphicsHelper.TwipsToPixel(new Point((int)widthInTwips, 0)).X;
        }

        /// <summary>
        /// Tries to rename the sheet to the new name. 
        /// </summary>
        /// <param name="newName">New name of the sheet.</param> 
        /// <param name="strErrorMessage">If an error occurs this string contains the error message.</param>
        /// <returns>True if the renaming was completed successfully.</returns>
        public bool TryRenaming(string newName, out string strErrorMessage)
        {
            // Only delegates to the workbook's name check. The result and message come from there,
            // and nothing else is done here.
            return this.Workbook.CheckSheetName(newName, this, out strErrorMessage);
        }

        public void Export(string path, SheetFileFormat fileFormat)
        {
            F1FileTypeConstants excelFileType;

            // SheetFileFormat.Excel is the only supported format, written as the control's Excel8
            // type. Any other value throws before anything touches the disk.
            if (fileFormat == SheetFileFormat.Excel)
            {
                excelFileType = F1FileTypeConstants.F1FileExcel8;
            }
            else
            {
                throw new ArgumentException(SpreadsheetControlResources.UnknownFileFormat, "fileFormat");
            }

            // A bare file name such as "report.xls" yields an empty directory, so no directory is
            // created. A missing parent directory is created before writing.
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            F1Book.WriteEx(path, excelFileType);
        }

        /// <summary>
        /// Checks whether this sheet has external references or not.
        /// </summary>
        /// <returns>True if external references were detected.</returns>
        public bool HasExternalReferences()
        {
            // A null range means no cell is excluded from the check.
            return HasExternalReferencesExcludingRange(null);
        }

        /// <summary>
        /// Checks whether this sheet has external references or not.
        /// </summary>
        /// <param name="excludingRange">A CellRange for a range not to be checked for references. Set this parameter to null to check the whole sheet.</param>
        /// <returns>True if external references were detected.</returns>
        public bool HasExternalReferencesExcludingRange(CellRange excludingRange)
        {
            // Check-only mode: the scan stops at the first match and changes no cell.
            return HasExternalReferencesExcludingRange(excludingRange, false);
        }

        /// <summary>
        /// Gets all the sheets that this sheet references (recursively).
        /// </summary>
        /// <returns>A list of sheets this sheet references</returns>
        public IEnumerable<ISheet> GetReferencedSheets()
        {
            // Keyed by sheet name. The key check stops a sheet from being visited twice, which
            // ends the recursion when sheets refer to each other in a cycle.
            Dictionary<string, ISheet> referencedSheets = new Dictionary<string, ISheet>();

            try
            {
                FormulaOneWorkbook posFormulaOneWorkbook = this.FormulaOneWorkbook;
                // Selection-change handling is off during the scan, which switches the control's
                // Sheet. The finally block sets it back to true even on an exception, whatever its
                // earlier value was.
                posFormulaOneWorkbook.HandleSelectionChangeEvent = false;

                GetReferencedSheetsRecursive(this, referencedSheets);
            }
            finally
            {
                FormulaOneWorkbook posFormulaOneWorkbook = this.FormulaOneWorkbook;
                posFormulaOneWorkbook.HandleSelectionChangeEvent = true;
            }

            // This sheet is never included, because the recursion skips any sheet equal to this.
            return referencedSheets.Values;
        }

        /// <summary>
        /// Does a step in the recursive call to get all the sheets a given sheet references.
        /// </summary>
        private void GetReferencedSheetsRecursive(ISheet rootSheet, Dictionary<string, ISheet> referencedSheets)
        {
            // Stops the recursion early once the dictionary holds as many entries as the control
            // has sheets.
            if (referencedSheets.Count == this.F1Book.NumSheets)
            {
                return;
            }

            AxF1Book f1Book = this.F1Book;
            string sheetReference;
            string wsname;
            // The active sheet is saved and then switched to the one-based index of the sheet
            // being scanned. The finally block restores it, so after a nested call the outer loop
            // keeps reading its own sheet.
            int oldSheet = f1Book.Sheet;
            f1Book.Sheet = rootSheet.SheetIndex + 1;
            try
            {
                // Rows run from 1 to the last used row. For each row, columns run from 1 to that
                // row's own last column, so cells beyond it are never read.
                int lr = f1Book.LastRow;
                for (int intRow = 1; intRow <= lr; intRow++)
                {
                    int lc = f1Book.get_LastColForRow(intRow);
                    for (int intCol = 1; intCol <= lc; intCol++)
                    {
                        // Only cells with a negative TypeRC are read as formulas.
                        // HasExternalReferencesExcludingRange uses the same test.
                        if (f1Book.get_TypeRC(intRow, intCol) < 0)
                        {
                            string formula = f1Book.get_FormulaRC(intRow, intCol);

                            foreach (ISheet sheet in Workbook.Sheets)
                            {
                                // Plain substring test. For example, "=Sheet2!A1*2" contains
                                // "Sheet2!", so Sheet2 is added.
                                sheetReference = "" + sheet.Name + "!";

                                if (sheet != this)
                                {
                                    if (formula.Contains(sheetReference) && !referencedSheets.ContainsKey(sheet.Name))
                                    {
                                        referencedSheets.Add(sheet.Name, sheet);
                                        // Depth-first: the referenced sheet is scanned
                                        // immediately, before this cell's remaining sheet names
                                        // are checked.
                                        this.GetReferencedSheetsRecursive(sheet, referencedSheets);
                                    }

                                    // Potential external reference with ADDRESS, for example  (ADDRESS(1;1; 1;1; "Sheet3") ) 
                                    // which refers to Sheet3
                                    if (formula.Contains("ADDRESS") && !referencedSheets.ContainsKey(sheet.Name))
                                    {
                                        // For example, ADDRESS(1;1;1;1;"Sheet3") contains
                                        // "\"Sheet3\"", which counts as a reference to Sheet3.
                                        wsname = "\"" + sheet.Name + "\"";
                                        if (formula.Contains(wsname))
                                        {
                                            referencedSheets.Add(sheet.Name, sheet);
                                            this.GetReferencedSheetsRecursive(sheet, referencedSheets);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            finally
            {
                f1Book.Sheet = oldSheet;
            }
        }

        /// <summary>
        /// Determines if a given formula refers a sheet.
        /// </summary>
        public bool IsExternalReference(string formula)
        {
            // Returns false for null or empty text. Otherwise it builds the "Name!" list for every
            // other sheet and applies the same test the cell scan uses.
            if (string.IsNullOrEmpty(formula))
            {
                return false;
            }
            IList<string> allSheetNames = new List<string>();
            // if a formula references a sheet name, we need to add the exclamation point after each name.
            // we do this so that there isn't a problem with partial name matches later
            foreach (ISheet sheet in Workbook.Sheets)
            {
                if (sheet != this)
                {
                    allSheetNames.Add("" + sheet.Name + "!");
                }
            }
            return IsExternalReference(allSheetNames, formula);
        }

        public void ReplaceExternalReferences()
        {
            // Replace mode keeps scanning after a match and rewrites every matching formula cell
            // on the sheet.
            HasExternalReferencesExcludingRange(null, true);
        }

        public void ResolveExcelFormulas()
        {
            // The sheet is passed to the control as its one-based index.
            F1Book.ReplaceAllFormulas(this.SheetIndex + 1);
        }

        /// <summary>
        /// Hides the given rows.
        /// </summary>
        /// <param name="firstHiddenRow">First row which should be hidden (zero-based).</param>
        /// <param name="countOfRows">Number of rows which should be hidden.</param>
        public bool HideRows(int firstHiddenRow, int countOfRows)
        {
            // Returns true when at least one row in the range was visible before the call. A count
            // below 1 returns false with no event. Otherwise RowsVisibilityChanged fires even if
            // every row was already hidden. For example, (4, 3) hides control rows 5 through 7.
            bool hasHidden = false;

            if (countOfRows < 1)
            {
                return false;
            }

            // A single row uses the per-row setter. Longer ranges stop checking at the first
            // visible row and then hide the whole span with one range call.
            if (countOfRows == 1)
            {
                if (!F1Book.get_RowHidden(firstHiddenRow + 1))
                {
                    hasHidden = true;
                }
                F1Book.set_RowHidden(firstHiddenRow + 1, true);
            }
            else
            {
                for (int rowNo = firstHiddenRow + 1; rowNo <= firstHiddenRow + countOfRows; rowNo++)
                {
                    if (!F1Book.get_RowHidden(rowNo))
                    {
                        hasHidden = true;
                        break;
                    }
                }
                F1Book.SetRowHidden(firstHiddenRow + 1, firstHiddenRow + countOfRows, true);
            }
            // Fire a row visibility changed event.
            this.OnRowsVisibilityChanged(new RowsVisibilityChangedEventArgs(firstHiddenRow, countOfRows, false));

            return hasHidden;
        }

        /// <summary>
        /// Unhides the given rows.
        /// </summary>
        /// <param name="firstHiddenRow">First row which should be unhide (zero-based).</param>
        /// <param name="countOfRows">Number of rows which should be unhide.</param>
        public bool UnhideRows(int firstHiddenRow, int countOfRows)
        {
            // Mirror of HideRows. It returns true when at least one row was hidden before, and
            // fires the visibility event with true.
            bool wasHidden = false;

            if (countOfRows < 1)
            {
                return false;
            }

            if (countOfRows == 1)
            {
                if (F1Book.get_RowHidden(firstHiddenRow + 1))
                {
                    wasHidden = true;
                }
                F1Book.set_RowHidden(firstHiddenRow + 1, false);
            }
            else
            {
                for (int rowNo = firstHiddenRow + 1; rowNo <= firstHiddenRow + countOfRows; rowNo++)
                {
                    if (F1Book.get_RowHidden(rowNo))
                    {
                        wasHidden = true;
                        break;
                    }
                }
                F1Book.SetRowHidden(firstHiddenRow + 1, firstHiddenRow + countOfRows, false);
            }
            // Fire a row visibility changed event.
            this.OnRowsVisibilityChanged(new RowsVisibilityChangedEventArgs(firstHiddenRow, countOfRows, true));

            return wasHidden;
        }

        /// <summary>
        /// Hides the given columns.
        /// </summary>
        /// <param name="firstHiddenColumn">First column which should be hidden (zero-based).</param>
        /// <param name="countOfColumns">Number of columns which should be hidden.</param>
        public bool HideColumns(int firstHiddenColumn, int countOfColumns)
        {
            // Same logic and return value as HideRows for columns, but it raises no visibility
            // event.
            bool hasHidden = false;

            if (countOfColumns < 1)
            {
                return false;
            }

            if (countOfColumns == 1)
            {
                if (!F1Book.get_ColHidden(firstHiddenColumn + 1))
                {
                    hasHidden = true;
                }
                F1Book.set_ColHidden(firstHiddenColumn + 1, true);
            }
            else
            {
                for (int columnNo = firstHiddenColumn + 1; columnNo <= firstHiddenColumn + countOfColumns; columnNo++)
                {
                    if (!F1Book.get_ColHidden(columnNo))
                    {
                        hasHidden = true;
                        break;
                    }
                }
                F1Book.SetColHidden(firstHiddenColumn + 1, firstHiddenColumn + countOfColumns, true);
            }
            return hasHidden;
        }

        /// <summary>
        /// Unhides the given columns.
        /// </summary>
        /// <param name="firstHiddenColumn">First column which should be unhide (zero-based).</param>
        /// <param name="countOfColumns">Number of columns which should be unhide.</param>
        public bool UnhideColumns(int firstHiddenColumn, int countOfColumns)
        {
            // Mirror of HideColumns. It returns true when any column in the range was hidden
            // before, and raises no event.
            bool wasHidden = false;

            if (countOfColumns < 1)
            {
                return false;
            }

            if (countOfColumns == 1)
            {
                if (F1Book.get_ColHidden(firstHiddenColumn + 1))
                {
                    wasHidden = true;
                }
                F1Book.set_ColHidden(firstHiddenColumn + 1, false);
            }
            else
            {
                for (int columnNo = firstHiddenColumn + 1; columnNo <= firstHiddenColumn + countOfColumns; columnNo++)
                {
                    if (F1Book.get_ColHidden(columnNo))
                    {
                        wasHidden = true;
                        break;
                    }
                }
                F1Book.SetColHidden(firstHiddenColumn + 1, firstHiddenColumn + countOfColumns, false);
            }
            return wasHidden;
        }

        /// <summary>
        /// Returns if the given row is hidden.
        /// </summary>
        /// <param name="row">Row to check.</param>
        public bool IsHiddenRow(int row)
        {
            // Converts the zero-based row to the control's one-based index. IsHiddenColumn does
            // the same for columns.
            return F1Book.get_RowHidden(row + 1);
        }

        /// <summary>
        /// Returns if the given column is hidden.
        /// </summary>
        /// <param name="column">Column to check.</param>
        public bool IsHiddenColumn(int column)
        {
            return F1Book.get_ColHidden(column + 1);
        }

        /// <summary>
        /// Gets the last row and column including the area of the graphical objects.
        /// </summary>
        /// <param name="lastRow">The last row of all graphical objects.</param>
        /// <param name="lastColumn">The last column of all graphical objects.</param>
        public void GetLastRowIncludingGraphicalObjects(out int lastRow, out int lastColumn)
        {
            // Starts from the last used cell and extends it by each graphic object's bottom-right
            // corner. Object coordinates may be fractional. A whole-number edge is taken as ending
            // at the start of that row or column, so that row or column is not counted. For
            // example, Bottom 5.0 gives 4, while 5.3 gives 5.
            lastRow = this.LastRow;
            lastColumn = this.LastColumn;
            IGraphicalObjectRenderer renderer = this.GraphicalObjectRenderer;
            GraphicalObjectCellRange objectCoordinates;
            int objectBottomRow, objectRightColumn;
            foreach (string object_ in renderer.GetAllObjects())
            {
                objectCoordinates = renderer.GetObjectCoordinates(object_);
                objectBottomRow = (int)objectCoordinates.Bottom;
                objectRightColumn = (int)objectCoordinates.Right;
                if (objectCoordinates.Bottom % 1 == 0)
                {
                    --objectBottomRow;
                }
                if (objectCoordinates.Right % 1 == 0)
                {
                    --objectRightColumn;
                }
                if (objectBottomRow > lastRow)
                {
                    lastRow = objectBottomRow;
                }
                if (objectRightColumn > lastColumn)
                {
                    lastColumn = objectRightColumn;
                }
            }
        }

        #endregion

        #region ISpreadSheetLogic Members

        #region Events
        public event EventHandler<RowColumnEventArgs> Click
        {
            add { this.m_Click += value; }
            remove { this.m_Click -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_Click;

        /// <summary>
        /// Raises Click with this sheet as sender when there are subscribers. The other On* raisers
        /// below follow the same pattern.
        /// </summary>
        protected internal virtual void OnClick(RowColumnEventArgs e)
        {
            if (m_Click != null) m_Click(this, e);
        }

        public event EventHandler<RowColumnEventArgs> DoubleClick
        {
            add { this.m_DoubleClick += value; }
            remove { this.m_DoubleClick -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_DoubleClick;

        protected internal virtual void OnDoubleClick(RowColumnEventArgs e)
        {
            if (m_DoubleClick != null) m_DoubleClick(this, e);
        }

        public event EventHandler<RowColumnEventArgs> RightClick
        {
            add { this.m_RightClick += value; }
            remove { this.m_RightClick -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_RightClick;

        protected internal virtual void OnRightClick(RowColumnEventArgs e)
        {
            if (m_RightClick != null) m_RightClick(this, e);
        }

        public event EventHandler<RowColumnEventArgs> RightDoubleClick
        {
            add { this.m_RightDoubleClick += value; }
            remove { this.m_RightDoubleClick -= value; }
        }

        private event EventHandler<RowColumnEventArgs> m_RightDoubleClick;

        protected internal virtual void OnRightDoubleClick(RowColumnEventArgs e)
        {
            if (m_RightDoubleClick != null) m_RightDoubleClick(this, e);
        }

        public event EventHandler SheetTabDblClick
        {
            add { this.m_SheetTabDblClick += value; }
            remove { this.m_SheetTabDblClick -= value; }
        }

        private event EventHandler m_SheetTabDblClick;

        protected internal void OnSheetTabDblClick(EventArgs e)
        {
            if (this.m_SheetTabDblClick != null)
            {
                this.m_SheetTabDblClick(this, e);
            }
        }

        public event EventHandler<RowHeightChangedEventArgs> RowHeightChanged
        {
            add { this.m_RowHeightChanged += value; }
            remove { this.m_RowHeightChanged -= value; }
        }

        private event EventHandler<RowHeightChangedEventArgs> m_RowHeightChanged;

        protected internal void OnRowHeightChanged(RowHeightChangedEventArgs e)
        {
            if (this.m_RowHeightChanged != null)
            {
                this.m_RowHeightChanged(this, e);
            }
        }

        public event EventHandler<RowsVisibilityChangedEventArgs> RowsVisibilityChanged
        {
            add { this.m_RowsVisibilityChanged += value; }
            remove { this.m_RowsVisibilityChanged -= value; }
        }

        private event EventHandler<RowsVisibilityChangedEventArgs> m_RowsVisibilityChanged;

        protected internal void OnRowsVisibilityChanged(RowsVisibilityChangedEventArgs e)
        {
            if (this.m_RowsVisibilityChanged != null)
            {
                this.m_RowsVisibilityChanged(this, e);
            }
        }
        #endregion
        /// <summary>
        /// Gets the current selection.
        /// </summary>
        /// <remarks>Ignores any invalid selections.</remarks>
        internal CellRange Selection
        {
            // Reads the control only when the cache is outdated. The result is null when the
            // control reports no selection.
            get
            {
                if (m_CurrentSelectionOutdated)
                {
                    m_CurrentSelection = GetSelection();
                    m_CurrentSelectionOutdated = false;
                }

                return m_CurrentSelection;
            }
            set
            {
                // Marked outdated first, so the next read returns what the control actually ended
                // up with after clipping.
                m_CurrentSelectionOutdated = true;

                if (value == null)
                {
                    // A null value resets the selection to the single top-left cell, one-based
                    // (1,1,1,1).
                    this.F1Book.SetSelection(1, 1, 1, 1);
                    return;
                }

                // Clips the request to the grid. If nothing intersects, the control's selection is
                // left as it was.
                CellRange sheetRange = value.Intersect(0,
                    0, 255, 16383);
                if (sheetRange != null)
                {
                    // SetSelection replaces the selection with the first part, and AddSelection
                    // appends the rest. For example, parts rows 0-1 column 0 and row 5 column 2
                    // become SetSelection(1,1,2,1) and AddSelection(6,3,6,3).
                    if (sheetRange.NumberOfSubRanges > 0)
                    {
                        bool isFirstSubRange = true;
                        foreach (CellRange cellRange in sheetRange.SubRanges)
                        {
                            if (isFirstSubRange)
                            {
                                this.F1Book.SetSelection(
                                    cellRange.Top + 1, cellRange.Left + 1, cellRange.Bottom + 1, cellRange.Right + 1);
                                isFirstSubRange = false;
                            }
                            else
                            {
                                this.F1Book.AddSelection(
                                    cellRange.Top + 1, cellRange.Left + 1, cellRange.Bottom + 1, cellRange.Right + 1);
                            }
                        }
                    }
                    else
                    {
                        this.F1Book.SetSelection(
                            sheetRange.Top + 1, sheetRange.Left + 1, sheetRange.Bottom + 1, sheetRange.Right + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets if this sheet is and should be set to ReadOnly. The setter has only an effect
        /// if the sheet is also the workbooks CurrentSheet.
        /// </summary>
        internal bool ReadOnly
        {
            // Same rule as Protected: the value is always stored, but it reaches the control only
            // while this sheet is current.
            get { return this.m_ReadOnly; }
            set
            {
                this.m_ReadOnly = value;
                if (this == this.Workbook.CurrentSheet)
                {
                    // Either flag keeps protection on. For example, ReadOnly false with Protected
                    // true stays protected.
                    this.F1Book.EnableProtection = value || this.Protected;
                    this.SetF1Flags();
                }
            }
        }
        #endregion

        /// <summary>
        /// Fires the RowsColumnChanged event from the FormulaOne RowsColumnsChanged event.
        /// </summary>
        internal void FireRowsColumnsChangedEvent(object sender, SheetChangedEventArgs e)
        {
            // The workbook is notified first, with args that wrap this sheet. Sheet subscribers
            // then receive the original sender, not this sheet.
            this.m_Workbook.OnRowsColumnsChangedEvent(sender, new WorkbookRowsColumnsChangedEventArgs(this, e));

            if (m_RowsColumnsChanged != null)
            {
                m_RowsColumnsChanged(sender, e);
            }
        }

        /// <summary>
        /// Fires the RangeCleared event from the FormulaOne ClearRangeChange event.
        /// </summary>
        internal void FireRangeClearedEvent(object sender, RangeClearedEventArgs e)
        {
            // Re-raises with this sheet as sender, replacing the incoming sender.
            if (m_RangeCleared != null)
            {
                m_RangeCleared(this, e);
            }
        }

        /// <summary>
        /// Determines if any of the given sheet names are referred to in the given formula.
        /// </summary>
        /// <param name="sheetNames">A collection of sheet names.</param>
        /// <param name="formula">A string formula.</param>
        /// <returns>True or false denoting whether the formula references any of the sheets.</returns>
        private bool IsExternalReference(IEnumerable<string> sheetNames, string formula)
        {
            // Each entry ends with "!". The ADDRESS check strips that character and quotes the
            // rest, so "Sheet3!" becomes "\"Sheet3\"". The method returns at the first match, and
            // an empty list gives false.
            foreach (string sheetName in sheetNames)
            {
                if (formula.Contains(sheetName))
                {
                    return true;
                }
                // Potential external reference with ADDRESS, for example  (ADDRESS(1;1; 1;1; "Sheet3") ) 
                // which refers to Sheet3
                if (formula.Contains("ADDRESS"))
                {
                    string wsname = sheetName.Substring(0, sheetName.Length - 1);
                    string wsnameAsAdressReference = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", wsname);
                    if (formula.Contains(wsnameAsAdressReference))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the selection validated against the the 0/0 and {MaxRow}/{MaxCol} constraints.
        /// </summary>
        private CellRange GetSelection()
        {
            // The control's GetSelection returns left, top, right and bottom, one-based. Each
            // rectangle is rebuilt as a zero-based CellRange(top, left, bottom, right). For
            // example, left 2, top 3, right 4, bottom 5 gives (2,1,4,3). The rectangles are
            // combined into one multi-part range, or null when there are none.
            IList<CellRange> ranges = new List<CellRange>();
            short iSelection;
            int iLeftCol = 0;
            int iRightCol = 0;
            int iTopRow = 0;
            int iBottomRow = 0;
            if (this.F1Book.SelectionCount > 0)
            {
                for (iSelection = 0; iSelection < this.F1Book.SelectionCount; iSelection++)
                {
                    this.F1Book.GetSelection(iSelection, ref iLeftCol, ref iTopRow, ref iRightCol, ref iBottomRow);
                    ranges.Add(new CellRange(iTopRow - 1, iLeftCol - 1, iBottomRow - 1, iRightCol - 1));
                }
                return new CellRange(ranges);
            }
            return null;
        }

        /// <summary>
        /// Only marks the cache stale. The control is queried on the next Selection read.
        /// </summary>
        internal void SelectionChanged()
        {
            m_CurrentSelectionOutdated = true;
        }

        internal void GenerateNewId()
        {
            // Each call replaces the Id with a new GUID string.
            this.m_Id = Guid.NewGuid().ToString();
        }

        private bool HasExternalReferencesExcludingRange(CellRange excludingRange, bool replaceExternalReferences)
        {
            // Each other sheet's name gets a trailing "!", the form the private
            // IsExternalReference expects.
            IList<string> allSheetNames = new List<string>();

            // if a formula references a sheet name, we need to add the exclamation point after each name.
            // we do this so that there isn't a problem with partial name matches later
            foreach (ISheet sheet in Workbook.Sheets)
            {
                if (sheet != this)
                {
                    allSheetNames.Add("" + sheet.Name + "!");
                }
            }

            AxF1Book f1Book = this.F1Book;
            {
                bool foundExternalRefs = false;

                int lastRow = f1Book.LastRow;
                int lastColumn;
                string formula;
                int maxFormulaLength;

                for (int intRow = 1; intRow <= lastRow; intRow++)
                {
                    lastColumn = f1Book.get_LastColForRow(intRow);
                    for (int intCol = 1; intCol <= lastColumn; intCol++)
                    {
                        if (f1Book.get_TypeRC(intRow, intCol) < 0)
                        {
                            //get the formula only, not the value
                            formula = f1Book.get_FormulaRC(intRow, intCol);
                            // A cell is skipped only when excludingRange equals the one-cell
                            // CellRange built from its zero-based column and row. A null range
                            // skips nothing.
                            if (excludingRange == null || !excludingRange.Equals(new CellRange(intCol - 1, intRow - 1)))
                            {
                                if (IsExternalReference(allSheetNames, formula))
                                {
                                    foundExternalRefs = true;

                                    if (replaceExternalReferences)
                                    {
                                        // The limit is 255 minus the length of the replacement
                                        // format string, and longer formulas keep maxFormulaLength
                                        // - 1 characters. For example, with a 20-character format
                                        // string the limit is 235, and a 300-character formula
                                        // keeps its first 234 characters.
                                        maxFormulaLength = 255 - SpreadsheetControlResources.ExternalReferenceReplaceString.Length;
                                        if (formula.Length > maxFormulaLength)
                                        {
                                            //abbreviate, if necessary, to avoid getting an exception when replacing
                                            formula = formula.Substring(0, maxFormulaLength - 1);
                                        }
                                        // The formula is replaced by text formatted with the
                                        // current culture, so the cell no longer holds a formula.
                                        f1Book.set_TextRC(intRow, intCol, string.Format(CultureInfo.CurrentCulture, SpreadsheetControlResources.ExternalReferenceReplaceString, formula));
                                    }
                                    else
                                    {
                                        return foundExternalRefs;
                                    }
                                }
                            }
                        }
                    }
                }

                return foundExternalRefs;
            }
        }

        /// <summary>
        /// RangeMoved and RangeFilled are raised with this sheet as sender. These raisers are
        /// public, so code outside the class can trigger them.
        /// </summary>
        public virtual void OnRangeMoved(RangeMovedEventArgs e)
        {
            if (this.m_RangeMoved != null)
            {
                this.m_RangeMoved(this, e);
            }
        }
        public virtual void OnRangeFilled(RangeFilledEventArgs e)
        {
            if (this.m_RangeFilled != null)
            {
                this.m_RangeFilled(this, e);
            }
        }

        /// <summary>
        /// The control-wide flags hold the values of whichever sheet last applied them, so they are
        /// recomputed when this sheet becomes current. Nothing happens for a sheet that is not
        /// current.
        /// </summary>
        public void OnCurrentSheetChanged()
        {
            if (this == this.Workbook.CurrentSheet)
            {
                this.SetF1Flags();
                this.F1Book.EnableProtection = this.Protected || this.ReadOnly;
            }
        }

        #region ICmSerializable Members

        /// <summary>
        /// When the clipboard condition is defined, the stored Id is not read and this instance
        /// keeps its own. The page setup is read unless that condition is defined and no printer is
        /// installed. View options are always read.
        /// </summary>
        public void ReadFrom(ICmSerializationSource source)
        {
            if (source.Conditions.GetDefinedValue("ClipboardSerializationCondition") == null)
            {
                source.ReadString("Id", out this.m_Id, true);
            }

            if (source.Conditions.GetDefinedValue("ClipboardSerializationCondition") == null ||
                PrintEngineUtilities.IsAnyPrinterInstalled())
            {
                source.ReadObject<FormulaOnePageSetup>("PageSetup", this.m_PageSetup, true);
            }
            source.ReadObject<ISheetViewOptions>("ViewOptions", this.m_ViewOptions, true);

            // The flags are recomputed from the values just read, but protection is applied to the
            // control only when this sheet is current.
            this.SetF1Flags();
            if (this == this.Workbook.CurrentSheet)
            {
                this.F1Book.EnableProtection = this.Protected || this.ReadOnly;
            }
        }

        /// <summary>
        /// Uses the same conditions as ReadFrom, so everything written here is read back in the
        /// same order.
        /// </summary>
        public void WriteTo(ICmSerializationTarget target)
        {
            if (target.Conditions.GetDefinedValue("ClipboardSerializationCondition") == null)
            {
                target.WriteString("Id", this.m_Id);
            }

            if (target.Conditions.GetDefinedValue("ClipboardSerializationCondition") == null ||
                PrintEngineUtilities.IsAnyPrinterInstalled())
            {
                target.WriteObject("PageSetup", this.m_PageSetup);
            }
            target.WriteObject("ViewOptions", this.m_ViewOptions);
        }

        #endregion
    }
}
