using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Syncfusion.ComponentModel;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls.AuditTrailViewer
{
    /// <summary>
    /// A viewer for audit trails.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The viewer displays the data from an existing audit trail and allows
    /// to select a time range.
    /// </para>
    /// <para>
    /// The viewer  supports images as part of the data that an audit trail
    /// item can contain. Images are rendered inside the cell that
    /// belongs to the value of the additon data object.
    /// </para>
    /// <para>
    /// The viewer also support a customer controller that can replace the
    /// the standard time range selection. This is useful if the audit trail
    /// shall not be limited by a time range but by a count of data items.
    /// </para>
    /// <para>
    /// The host of the audit trail viewer control is responsible for
    /// accessing the viewer's <see cref="Grid"/> to customize the layout of
    /// the audit trail items.
    /// </para>
    /// </remarks>
    public partial class AuditTrailViewerControl : UserControl
    {
        /// <summary>
        /// The minimum column width used when a column is about to be hidden.
        /// </summary>
        /// <remarks>
        /// Whenever a column is about to be hidden, we actually set the column width
        /// to this minimum value. This is necessary in order to preserve the column sorting.
        /// </remarks>
        private const int MinimumColumnWidth = 1;


        /// <summary>
        /// A separator character used for string conversion
        /// for the Clipboard Copy operation.
        /// </summary>
        private static readonly char s_ClipboardColumnSeparator = '\t';

        private Timer m_DelayedReadTimer;
        private IAuditTrailViewable m_AuditTrail;
        private IAuditTrailData m_AuditTrailData;
        private List<AuditTrailColumnInfo> m_Columns;
        private Color m_NumericUpDownRecentMonthsBackColor;
        private DataTable m_DataTable;
        /// <summary>
        /// This is true while code sets the date or month controls; their ValueChanged handlers
        /// then do nothing.
        /// </summary>
        private bool m_InitializingSelf;
        private ImageList m_ImageList;
        /// <summary>
        /// This maps each Image object already in m_ImageList to its index there.
        /// </summary>
        private Dictionary<Image, int> m_ImageListIndexLookup;
        /// <summary>
        /// This is the inserted custom control; the grid is shifted down by its height.
        /// </summary>
        private Control m_CustomControl;


        /// <summary>
        /// Creates a new audit trail viewer control.
        /// </summary>
        public AuditTrailViewerControl()
        {
            // This must run first, because the code below uses the designer-created grid and
            // controls.
            this.InitializeComponent();

            m_ImageList = new ImageList();
            // 32-bit depth keeps the alpha channel of images drawn in cells.
            m_ImageList.ColorDepth = ColorDepth.Depth32Bit;

            m_ImageListIndexLookup = new Dictionary<Image, int>();

            // This saves the original color so the month control can be restored after a picker
            // change grays it.
            m_NumericUpDownRecentMonthsBackColor = this.numericUpDownRecentMonths.BackColor;

            // Configure Grid

            this.Grid.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Silver;

            this.Grid.ShowGroupDropArea = true;
            this.Grid.GridGroupDropArea.DragColumnHeaderText = Resources.DragColumnHeaderText;

            this.Grid.TableOptions.ShowRowHeader = true;
            this.Grid.TableOptions.ShowRecordPreviewRow = false;

            this.Grid.TopLevelGroupOptions.ShowColumnHeaders = true;
            this.Grid.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = false;
            this.Grid.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.Grid.TopLevelGroupOptions.ShowGroupFooter = false; // per group summaries
            this.Grid.TopLevelGroupOptions.ShowEmptyGroups = false;
            this.Grid.TopLevelGroupOptions.ShowFilterBar = true;
            this.Grid.TopLevelGroupOptions.ShowCaption = false;
            this.Grid.TopLevelGroupOptions.ShowStackedHeaders = false; // workaround for header issues
            this.Grid.TopLevelGroupOptions.ShowSummaries = false;

            // The cell model calls back into this control to assign images, which is why it
            // receives this instance.
            this.Grid.TableModel.CellModels.Add("AuditTrailImageCell",
                new AuditTrailViewerCellModel(this.Grid.TableModel, this));

            // Hiding a column is turned into a one-pixel width so that its sort is kept.
            this.Grid.TableModel.ColsHiding += OnTableModelColsHiding;
            this.Grid.TableControlCurrentCellStartEditing += OnGridTableControlCurrentCellStartEditing;

            this.BackColor = Grid.BackColor;
        }


        /// <summary>
        /// The audit trail or <c>null</c> (nothing to display).
        /// </summary>
        public IAuditTrailViewable AuditTrail
        {
            get { return m_AuditTrail; }
            set
            {
                // Every assignment reinitializes, even with the same instance. It resets the range
                // to one month and rebuilds the columns.
                m_AuditTrail = value;
                this.InitializeAuditTrailViewer();
            }
        }


        /// <summary>
        /// The <see cref="GridGroupingControl"/> to whiche the audit trail is displayed.
        /// </summary>
        public GridGroupingControl Grid { get { return this.gridGroupingControl1; } }


        #region Events
        /// <summary>
        /// Occurs after the user double-clicked on a cell.
        /// </summary>
        public event GridTableControlCellClickEventHandler TableControlCellDoubleClick
        {
            // Handlers attach directly to the grid's event, so their sender is the grid, not this
            // control.
            add { this.Grid.TableControlCellDoubleClick += value; }
            remove { this.Grid.TableControlCellDoubleClick -= value; }
        }
        #endregion


        /// <summary>
        /// Assigns the image of the cell's data row, if any, to the cell style.
        /// </summary>
        /// <param name="e">The event arguments of the cell being prepared.</param>
        internal void OnPrepareViewStyleInfo(GridPrepareViewStyleInfoEventArgs e)
        {
            var columnName = GetColumnName(e.Style);
            if (string.IsNullOrEmpty(columnName))
            {
                return;
            }

            var dataRow = GetDataRow(e.Style);
            if (dataRow == null)
            {
                return;
            }

            // Only columns with MayHaveImages have an image column in m_DataTable, and this lookup
            // relies on that.
            columnName = MakeImageColumnName(columnName);
            var image = dataRow[columnName] as Image;
            if (image == null)
            {
                return;
            }

            // All image cells share one image list and are told apart only by index.
            e.Style.ImageList = m_ImageList;
            e.Style.ImageIndex = LookupImageIndex(image);
        }


        #region StartDate, EndDate and RecentMonthCount

        /// <summary>
        /// Gets or sets the start date of the range to display.
        /// </summary>
        private DateTime StartDate
        {
            get { return this.dateTimePickerStart.Value.Date; }
            set
            {
                // The previous flag is saved and restored rather than cleared, so a setter called
                // while another setter or initialization is running does not end that suppression
                // early.
                var initializing = m_InitializingSelf;
                try
                {
                    // While the flag is set, the ValueChanged handlers return at once. Without it,
                    // a change made in code would gray the recent-months control and schedule
                    // another reload.
                    m_InitializingSelf = true;
                    this.dateTimePickerStart.Value = value;
                }
                finally
                {
                    m_InitializingSelf = initializing;
                }
            }
        }


        /// <summary>
        /// Gets or sets the end date of the range to display.
        /// </summary>
        private DateTime EndDate
        {
            // Adding 23:59:59.999 to the picker's date makes the whole end day part of the range.
            // A picker date at midnight of day D reads back as the last millisecond of D.
            get { return this.dateTimePickerEnd.Value.Date + new TimeSpan(0, 23, 59, 59, 999); }
            set
            {
                var initializing = m_InitializingSelf;
                try
                {
                    m_InitializingSelf = true;
                    this.dateTimePickerEnd.Value = value;
                }
                finally
                {
                    m_InitializingSelf = initializing;
                }
            }
        }


        /// <summary>
        /// Gets or sets the value of the recent months numeric up/down control.
        /// </summary>
        private int RecentMonthCount
        {
            get { return (int)this.numericUpDownRecentMonths.Value; }
            set
            {
                var initializing = m_InitializingSelf;
                try
                {
                    m_InitializingSelf = true;
                    numericUpDownRecentMonths.Value = value;
                }
                finally
                {
                    m_InitializingSelf = initializing;
                }
            }
        }

        #endregion

        /// <summary>
        /// Initializes the audit trail viewer based on the <see cref="AuditTrail"/>
        /// object.
        /// </summary>
        /// <remarks>
        /// If <see cref="AuditTrail"/> is <c>null</c>, this method
        /// resets the audit trail viewer to a default state.
        /// </remarks>
        private void InitializeAuditTrailViewer()
        {
            // Initialize time range
            //
            this.RecentMonthCount = 1;
            this.ComputeStartEndDateFromRecentMonths();

            // Get column information, using an empty list if there is no audit trail
            //
            if (m_AuditTrail != null)
            {
                m_Columns = new List<AuditTrailColumnInfo>(m_AuditTrail.Columns);
            }
            else
            {
                m_Columns = new List<AuditTrailColumnInfo>();
            }

            // Create a new table for the data
            //
            // The columns of the data table are created from the audit trail
            // columns. Images are stored inside an additional "__IMAGE__"-suffixed
            // columns.
            //
            m_DataTable = new DataTable();
            this.Grid.DataSource = m_DataTable;
            foreach (var column in m_Columns)
            {
                var tableColumn = new DataColumn(column.Name, column.ValueType);
                m_DataTable.Columns.Add(tableColumn);
            }

            // Create the desciptor columns (must match the column count of m_DataTable)
            this.Grid.TableDescriptor.Columns.Clear();

            int tableDescriptorColIndex;
            GridColumnDescriptor tableDescriptorColumn;
            foreach (var col in m_Columns)
            {
                // Only audit trail columns get descriptor columns. The image columns added below
                // exist only in m_DataTable, where OnPrepareViewStyleInfo reads them.
                tableDescriptorColIndex = Grid.TableDescriptor.Columns.Add(col.Name);
                tableDescriptorColumn = Grid.TableDescriptor.Columns[tableDescriptorColIndex];
                tableDescriptorColumn.HeaderText = col.DisplayName;
                tableDescriptorColumn.Width = col.PreferredWidth;
                tableDescriptorColumn.ReadOnly = true;
                tableDescriptorColumn.AllowFilter = true;

                if (col.MayHaveImages)
                {
                    // This name must match the cell model registered in the constructor.
                    tableDescriptorColumn.Appearance.AnyRecordFieldCell.CellType = "AuditTrailImageCell";

                    // Images are stored inside an additional column
                    var colImage = new DataColumn(MakeImageColumnName(col.Name), typeof(Image));
                    // ReadData and OnPrepareViewStyleInfo find this column through the same
                    // MakeImageColumnName, so the suffix must stay in that one place.
                    m_DataTable.Columns.Add(colImage);
                }
            }

            // Place the custom control at the top of this control
            if (m_AuditTrail != null)
            {
                // If the audit trail is null, any previously placed custom control stays where it
                // is.
                this.PlaceCustomControl(m_AuditTrail.CustomViewerControl);
            }

            // Read data
            this.StartTimer(1);
        }


        /// <summary>
        /// Inserts the custom control into this control at the top.
        /// </summary>
        /// <param name="control">The custom control or <c>null</c>.</param>
        /// <remarks>
        /// The custom control cannot be explicitly docked to the top,
        /// as doing this would prevent the user to configure the Grid's
        /// <see cref="Control.Dock"/> value to <see cref="DockStyle.Top"/> or
        /// <see cref="DockStyle.Fill"/>.
        /// </remarks>
        private void PlaceCustomControl(Control control)
        {
            // Returning for the same control, including null for null, keeps the grid from being
            // shifted twice.
            if (m_CustomControl == control)
            {
                return; // No change
            }

            var removeOffset = 0;

            // Remove the old custom control if not null
            if (m_CustomControl != null)
            {
                // When it was inserted, the grid was moved down and shortened by the control's
                // height. That shift is undone here.
                removeOffset = m_CustomControl.Height;

                this.Controls.Remove(m_CustomControl);
                m_CustomControl = null;

                this.Grid.Top -= removeOffset;
                this.Grid.Height += removeOffset;
            }

            // Insert the new custom control, if control is not null
            if (control != null)
            {
                var insertOffset = control.Height;
                // The grid's top is taken before the shift, so the custom control takes the place
                // the grid had.
                var newTop = Grid.Top;

                Grid.Top += insertOffset;
                Grid.Height -= insertOffset;

                m_CustomControl = control;

                this.Controls.Add(m_CustomControl);
                m_CustomControl.Size = new Size(this.Width, insertOffset);
                m_CustomControl.Location = new Point(0, newTop);
                // The control is anchored rather than docked, as the method remarks explain. Left
                // and right anchoring keeps it as wide as this control.
                m_CustomControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
        }


        /// <summary>
        /// Computes the <see cref="StartDate"/> and <see cref="EndDate"/> range
        /// based on the <see cref="RecentMonthCount"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="RecentMonthCount"/> denotes the number of months prior
        /// to the current date. For example:
        /// If the current date is 2010-01-17
        /// and <see cref="RecentMonthCount"/> is 1, then <see cref="StartDate"/> will be
        /// set to 2009-12-01 and <see cref="EndDate"/> will be set to 2010-01-17.
        /// </remarks>
        private void ComputeStartEndDateFromRecentMonths()
        {
            var now = DateTime.Now;
            var year = now.Year;
            var month = now.Month;

            // The loop carries the month back across year ends. In month 2 with a count of 3, 2 -
            // 3 = -1 becomes 11 of the previous year. The designer limits the count to 1..99, so
            // this can span up to nine years.
            month = month - RecentMonthCount;
            while (month < 1)
            {
                month += 12;
                year--;
            }

            this.StartDate = new DateTime(year, month, 1);
            // The picker receives the current time, but EndDate reads it back as the end of the
            // current day.
            this.EndDate = now;
        }

        /// <summary>
        /// Start the delay timer using a dfeault delay.
        /// </summary>
        private void StartTimer()
        {
            this.StartTimer(AuditTrailViewerControl.DefaultTimerDelay);
        }


        /// <summary>
        /// Start the delay timer.
        /// </summary>
        private void StartTimer(int delay)
        {
            if (m_DelayedReadTimer == null)
            {
                m_DelayedReadTimer = new Timer();
                m_DelayedReadTimer.Tick += DelayedReadTimer_Tick;
            }

            // Stopping before restarting resets the countdown, so each change within the delay
            // postpones the read. Several quick changes therefore lead to one read.
            m_DelayedReadTimer.Stop();
            m_DelayedReadTimer.Interval = delay;
            m_DelayedReadTimer.Start();
        }


        /// <summary>
        /// Stops the delayed timer.
        /// </summary>
        private void StopTimer()
        {
            if (m_DelayedReadTimer == null)
            {
                return;
            }

            m_DelayedReadTimer.Stop();
        }


        /// <summary>
        /// Clears <see cref="m_DataTable"/> and retrieves audit trail data
        /// for the current date range.
        /// </summary>
        /// <remarks>
        /// If <see cref="AuditTrail"/> is <c>null</c>, this method resets the
        /// <see cref="m_DataTable"/> to an empty data table with zero rows.
        /// </remarks>
        private void ReadData()
        {
            // The previous cursor is restored in finally, even when reading throws or returns
            // early.
            var cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The Windows Forms timer keeps firing until stopped. Stopping it here makes one
                // tick cause exactly one read, including when ReadData is called directly.
                this.StopTimer();

                if (m_DataTable != null)
                {
                    // Rows are cleared before the null checks, so setting AuditTrail to null
                    // leaves an empty grid.
                    m_DataTable.Rows.Clear();
                }

                // If we don't have an audit trail, we are done and return an
                // empty table.
                // Note: We leave this.m_CustomControl untouched, since this method
                // may have been called by the custom control itself.
                //
                if (this.AuditTrail == null)
                {
                    return;
                }

                // Be super safe in case something went wrong during InitializeAuditTrailViewer
                if (m_Columns == null || m_DataTable == null)
                {
                    return;
                }


                // Retrieve Data and fill m_DataTable
                //
                m_AuditTrailData = AuditTrail.GetData(StartDate, EndDate);
                for (var rowIndex = 0; rowIndex < m_AuditTrailData.RowCount; rowIndex++)
                {
                    var audTrlDataRow = m_AuditTrailData.GetRow(rowIndex);
                    var tableRow = m_DataTable.NewRow();
                    foreach (var column in m_Columns)
                    {
                        // Values are matched by column name. An image is read only for columns
                        // with MayHaveImages, because only those have an image column.
                        tableRow[column.Name] = audTrlDataRow.GetValue(column.Name);

                        if (column.MayHaveImages)
                        {
                            tableRow[MakeImageColumnName(column.Name)] =
                                audTrlDataRow.GetImage(column.Name);
                        }
                    }
                    m_DataTable.Rows.Add(tableRow);
                }
            }
            finally
            {
                this.Cursor = cursor;
            }
        }


        /// <summary>
        /// Gets the column name for the given visible column index.
        /// </summary>
        /// <param name="colIndex">The zero-based index.</param>
        /// <returns>The column name or <c>null</c> if the index is invalid.</returns>
        private string GetColumnNameByIndex(int colIndex)
        {
            // Note: Field is the inner 0-based equivalent of the 1-based col index.
            // Use field, not descriptorColumn.Index.
            var field = this.Grid.TableDescriptor.ColIndexToField(colIndex);
            if (field >= 0 && field < this.Grid.TableDescriptor.Columns.Count)
            {
                return (this.Grid.TableDescriptor.Columns[field].Name);
            }
            return null;
        }


        /// <summary>
        /// Gets the column name for the current cell identity.
        /// </summary>
        /// <param name="style">The current grid style info or <c>null</c>.</param>
        /// <returns></returns>
        private string GetColumnName(GridStyleInfo style)
        {
            if (style == null || style.CellIdentity == null)
            {
                return null;
            }
            return GetColumnNameByIndex(style.CellIdentity.ColIndex);
        }


        /// <summary>
        /// Gets the data row associated with the given grid style info.
        /// </summary>
        /// <param name="styleInfo">The current grid style info or <c>null</c>.</param>
        /// <returns>The data row or <c>null</c> if the is no such row.</returns>
        private static DataRow GetDataRow(GridStyleInfo styleInfo)
        {
            var tableCellStyleInfo = styleInfo as GridTableCellStyleInfo;
            if (tableCellStyleInfo == null)
            {
                return null;
            }

            var record = tableCellStyleInfo.TableCellIdentity.DisplayElement.GetRecord();
            return GetDataRow(record);
        }


        /// <summary>
        /// Gets the data row associated with the given grid record.
        /// </summary>
        /// <param name="record">The current grid record or <c>null</c>.</param>
        /// <returns>The data row or <c>null</c> if the is no such row.</returns>
        private static DataRow GetDataRow(Record record)
        {
            // The grid is bound to m_DataTable, so records carry DataRowView objects. Anything
            // else yields null.
            var dataRowView = record.GetData() as DataRowView;
            if (dataRowView == null)
            {
                return null;
            }
            return dataRowView.Row;
        }


        /// <summary>
        /// Puts the given image into the viewer's image list and keeps track
        /// of the image to not put the same image twice.
        /// </summary>
        /// <param name="image">The image to lookup or <c>null</c>.</param>
        /// <returns>The index of the image within <see cref="m_ImageList"/> or <c>-1</c>.</returns>
        private int LookupImageIndex(Image image)
        {
            if (image == null)
            {
                return -1;
            }
            else if (m_ImageListIndexLookup.ContainsKey(image))
            {
                // Entries are never removed from the list or the lookup, so an index stays valid
                // across reloads.
                return m_ImageListIndexLookup[image];
            }
            else
            {
                // The count before the Add is the position the new image gets. With three images
                // already stored, the new one has index 3.
                var index = m_ImageList.Images.Count;
                m_ImageList.Images.Add(image);
                m_ImageListIndexLookup.Add(image, index);
                return index;
            }
        }

        /// <summary>
        /// Makes the name of the additional image column.
        /// </summary>
        /// <param name="name">The monenclature name of the column.</param>
        /// <returns>The name of the additional image column.</returns>
        private static string MakeImageColumnName(string name)
        {
            System.Diagnostics.Debug.Assert(name != null);
            return name + ImageColumnSuffix;
        }

        #region Event Handlers


        /// <summary>
        /// This handler is invoked when a date time picker value has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// The event handler sets the <see see="numericUpDownRecentMonths.BackColor"/>
        /// to gray, so that users understand that the recent-months numeric up/down
        /// does no longer control the date range.
        /// </remarks>
        private void dateTimePickerStart_ValueChanged(object sender, EventArgs e)
        {
            if (m_InitializingSelf)
            {
                return; // Setting because of initialization or due to re-entry
            }

            // Silver shows that the pickers, not the month count, now set the range.
            numericUpDownRecentMonths.BackColor = Color.Silver;
            if (EndDate < StartDate)
            {
                // The setter suppresses re-entry, so this adjustment raises no second handler run.
                // The new end then reads back as the end of the start day.
                EndDate = StartDate;
            }

            StartTimer();
        }


        /// <summary>
        /// This handler is invoked when a date time picker value has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// The event handler sets the <see see="numericUpDownRecentMonths.BackColor"/>
        /// to gray, so that users understand that the recent-months numeric up/down
        /// does no longer control the date range.
        /// </remarks>
        private void dateTimePickerEnd_ValueChanged(object sender, EventArgs e)
        {
            if (m_InitializingSelf)
            {
                return; // Setting because of initialization or due to re-entry
            }

            numericUpDownRecentMonths.BackColor = Color.Silver;
            if (EndDate < StartDate)
            {
                // The end value includes 23:59:59.999, but StartDate reads back only the date, so
                // the start becomes midnight of the end day.
                this.StartDate = EndDate;
            }

            StartTimer();
        }


        /// <summary>
        /// This handler is invoked when the recent month numeric up/down value has changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// The event handler resets the <see cref="numericUpDownRecentMonths.BackColor"/>,
        /// so that users understand the recent-months control controls the date range.
        /// </remarks>
        private void numericUpDownRecentMonths_ValueChanged(object sender, EventArgs e)
        {
            if (m_InitializingSelf)
            {
                return; // Setting because of initialization or due to re-entry
            }

            // This restores the original color saved in the constructor, ending the silver that
            // marks a picker-chosen range.
            if (numericUpDownRecentMonths.BackColor != m_NumericUpDownRecentMonthsBackColor)
            {
                numericUpDownRecentMonths.BackColor = m_NumericUpDownRecentMonthsBackColor;
            }

            // The computed dates are set through setters that suppress the picker handlers, so the
            // month control keeps its normal color.
            ComputeStartEndDateFromRecentMonths();
            StartTimer();
        }


        /// <summary>
        /// This handler is invoked by a delay timer to start reloading the data.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// For unkown reasons: Reading the data may take a long time. Therefore
        /// we start reading the data after a short delay. The delay time will
        /// be restarted when any of the date controls has changed.
        /// </remarks>
        private void DelayedReadTimer_Tick(object sender, EventArgs e)
        {
            // Exceptions are reported here instead of escaping the timer tick into the message
            // loop.
            try
            {
                ReadData();
            }
            catch (Exception ex)
            {
                ChromeleonExceptionHandler.ReportError(ex);
            }
        }

        private void OnAuditTrailViewerControlLoad(object sender, EventArgs e)
        {
            // The clipboard hook is registered on Load, together with the key handler, which must
            // wait for the grid's table control.
            Grid.TableModel.ClipboardCopy += OnGridGroupingControlClipboardCopy;

            // Note: This registration must take place after the OnTableControlLoad event
            Grid.TableControl.KeyUp += OnTableControlKeyUp;
        }

        private void OnTableControlKeyUp(object sender, KeyEventArgs e)
        {
            // Control.ModifierKeys reads the current Ctrl state from the keyboard rather than from
            // the event.
            var keyDownCtrlState = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            if (keyDownCtrlState && e.KeyCode == Keys.A)
            {
                this.SelectAll();
            }
        }

        private void OnGridGroupingControlClipboardCopy(object sender, GridCutPasteEventArgs e)
        {
            // The copy command of the grid would copy the stuff into the clipboard
            // in HTML format and would fill the headers to copied range.

            // Suppress the default behavior and put a simple string into the clipboard

            this.CopySelectedToClipboard();
            // Handled suppresses the grid's own copy, so only the plain tab-separated text reaches
            // the clipboard.
            e.Handled = true;
        }



        private void OnTableModelColsHiding(object sender, GridRowColHidingEventArgs e)
        {
            // Note: Handling this event is neccesary to preserve column sorting, which is
            // bound to the visibility of the column.

            if (e.Values.Length > 0 && e.Values[0])
            {
                // Some columns are about to be hidden, instruct the event source not
                // to do so, and instead force the column to a very small size.
                //
                // Note: e.From denotes the one-based grid col index

                // Calculate descriptor column (0-based)
                var field = this.Grid.TableDescriptor.ColIndexToField(e.From);

                // Check bounds against visisble columns, not all columns.
                if (field > 0 && field < this.Grid.TableDescriptor.VisibleColumns.Count)
                {
                    // Retrieve the associated column
                    var colName = this.Grid.TableDescriptor.VisibleColumns[field].Name;
                    var col = this.Grid.TableDescriptor.GetColumnDescriptor(colName);

                    if (col != null)
                    {
                        // A one-pixel width hides the column visually, while cancelling the hide
                        // keeps its sort in effect.
                        col.Width = AuditTrailViewerControl.MinimumColumnWidth;
                        e.Cancel = true;
                    }
                }
            }
        }

        private void OnGridTableControlCurrentCellStartEditing(object sender, GridTableControlCancelEventArgs e)
        {
            // This control does not support any kind of editing. Therefore
            // we redirect all attempts to edit to nowhere.
            e.Inner.Cancel = true;
        }
        #endregion

        #region Macros
        /// <remarks>
        /// Note: This implementation manually copies the grid content, and leaves the
        /// whole grid.TableControl.CurrentCell.Activate() stuff out.
        ///
        /// The reason is missing support for copying to the clipboard.
        /// </remarks>
        private void CopySelectedToClipboard()
        {
            var selectedContent = new StringBuilder();

            // First line: headings
            foreach (var descriptor in this.gridGroupingControl1.TableDescriptor.VisibleColumns)
            {
                // Use visible column index here, not the descriptor index
                int visibleColIndex = this.gridGroupingControl1.TableDescriptor.VisibleColumns.IndexOf(descriptor);
                // The separator goes before every column but the first, so each line has one tab
                // fewer than the visible column count.
                if (visibleColIndex != 0)
                {
                    selectedContent.Append(AuditTrailViewerControl.s_ClipboardColumnSeparator);
                }

                // The header uses the audit trail display name where one exists, otherwise the
                // descriptor name.
                var col = m_Columns.FirstOrDefault(info => info.Name == descriptor.Name);
                if (col != null)
                {
                    selectedContent.Append(col.DisplayName);
                }
                else
                {
                    selectedContent.Append(descriptor.Name);
                }
            }

            selectedContent.AppendLine();

            // Subsequent lines: selected records
            //
            // This implementation also uses the advanced descriptors to
            // access the record's values.

            foreach (SelectedRecord selectedRecord in this.gridGroupingControl1.Table.SelectedRecords)
            {
                // Records are written in the grid's selection order, each on its own line below
                // the header line.
                this.CopySelectedRecord(selectedContent, selectedRecord.Record,
                    this.gridGroupingControl1.TableDescriptor);
            }

            // Put into clipboard,
            //
            // Note: We use SetDataObject (with the second copy argument) instead of
            // Clipboard.SetText, because the latter one sometimes complains about
            // COM apartement problems.
            Clipboard.SetDataObject(new DataObject(selectedContent.ToString()), true);
        }


        /// <summary>
        /// Copies one selected record to the clipboard.
        /// </summary>
        /// <param name="selectedContent">The content to be shipped into the clipboard.</param>
        /// <param name="record">The selected record.</param>
        /// <param name="tableDescriptor">The table descriptor.</param>
        private void CopySelectedRecord(StringBuilder selectedContent, Record record,
            GridTableDescriptor tableDescriptor)
        {
            // Use the advanced descriptors to access the record's values
            for (int visibleColIndex = 0; visibleColIndex < tableDescriptor.VisibleColumns.Count; visibleColIndex++)
            {
                var descriptor = tableDescriptor.VisibleColumns[visibleColIndex];

                if (visibleColIndex != 0)
                {
                    selectedContent.Append(AuditTrailViewerControl.s_ClipboardColumnSeparator);
                }

                selectedContent.Append(record.GetValue(descriptor.Name).ToString());
            }

            // End of record
            selectedContent.AppendLine();
        }


        /// <summary>
        /// Selects all rows (of visible records).
        /// </summary>
        private void SelectAll()
        {
            // Select visible reecords only
            foreach (Record record in this.gridGroupingControl1.Table.FilteredRecords)
            {
                // Only FilteredRecords are selected, so records hidden by the filter bar stay
                // unselected.
                record.SetSelected(true);
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// The suffix for the colum name that belongs to the image column.
        /// </summary>
        private const string ImageColumnSuffix = "__IMAGE__";


        /// <summary>
        /// The default delay in milliseconds used after a date controller value
        /// has been changed before the audit trail data is re-read.
        /// </summary>
        private const int DefaultTimerDelay = 1200;



        #endregion

        /// <summary>
        /// Reloads the audit trail viewer control.
        /// </summary>
        /// <param name="delayInMilliseconds">
        /// If set to 0, reload is called immediately.
        /// If negative, the default delay is used.
        /// Otherwise a timer is used to delay the execution by the requested number
        /// of milliseconds.
        /// </param>
        /// <remarks>
        /// The audit trail viewer uses a time to delay the loading of the data.
        /// The purpose of the delay is to ensure the data is loaded only once if
        /// several parameters have changed quickly one after the other.
        /// </remarks>
        public void ReloadData(int delayInMilliseconds)
        {
            // Zero reads at once. ReadData also stops any pending timer, so no second read
            // follows. Any negative value uses the 1200 ms default.
            if (delayInMilliseconds == 0)
            {
                this.ReadData();
            }
            else if (delayInMilliseconds == -1)
            {
                this.StartTimer();
            }
            else if (delayInMilliseconds < 0)
            {
                this.StartTimer();
            }
            else
            {
                this.StartTimer(delayInMilliseconds);
            }
        }

    }

}
