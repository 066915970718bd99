using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// A control to display and modify an ordered collection of changes status to be made permanent.
    /// One or more column descriptions may be selected in conjunction with the OS control key and shift key commands.
    /// </summary>
    public class ColumnsVisibilityControl: UserControl
    {
        /// <summary>
        /// Selects which offset helper and which end-of-list bound the in-place move uses.
        /// </summary>
        private enum Direction
        {
            Up,
            Down
        }

        #region Constructors

        ///<summary>
        /// This is a constructor of the ColumnsVisibilityControl object
        ///</summary>
        public ColumnsVisibilityControl()
        {            
            InitializeComponent();
        }
        #endregion

        #region Public properties

        #region AllowDrop

        /// <summary>
        ///    Gets or sets a value indicating whether the control can accept data that the user drags onto it.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }

            set
            {
                // The inner list view is the real drop target, so the setting is pushed to it; the
                // getter reports only the base value.
                m_DragDropListViewColumns.AllowDrop = value;
                base.AllowDrop = value;
            }
        }

        #endregion

        #region VisibleColumnCount

        /// <summary>
        ///    Gets the visible column count.
        /// </summary>
        [Browsable(false)]
        public int VisibleColumnCount
        {
            get 
            {
                // Rows above the delimiter row are the visible columns, so its index is the
                // visible count; for example, two visible columns put the delimiter at index 2.
                // With no delimiter row the lookup yields null and the result is -1.
                ListViewItem item = m_DragDropListViewColumns.FindItemWithText(Properties.Resources.VisibleHiddenListViewSplit);
                var visibleColumnCount = m_DragDropListViewColumns.Items.IndexOf(item);

                return visibleColumnCount; 
            }            
        }

        #endregion

        #region VisibleCountUpdate

        private EventHandler<DataEventArgs<int>> m_VisibleCountUpdate;

        /// <summary>
        /// Event to communicate what is the visible column count
        /// </summary>
        public event EventHandler<DataEventArgs<int>> VisibleCountUpdate
        {
            add
            {
                m_VisibleCountUpdate += value;
            }
            remove
            {
                m_VisibleCountUpdate -= value;
            }
        }

        #endregion

        #region SelectionChange

        private EventHandler<DataEventArgs<ReadOnlyCollection<IColumnVisibilityManagement>>> m_SelectionChange;

        /// <summary>
        /// Event signal to pass the information about selected columns.
        /// </summary>
        public event EventHandler<DataEventArgs<ReadOnlyCollection<IColumnVisibilityManagement>>> SelectionChange
        { 
            add
            {
                m_SelectionChange += value;
            }
            remove
            {
                m_SelectionChange -= value;
            }
        }

        #endregion
        #endregion

        #region Public methods

        #region SetColumnsVisibilityManagement
        /// <summary>
        /// Method to deserializing IColumnVisibilityManagement.
        /// </summary>
        /// <param name="columnsVisibility">IColumnVisibilityManagement to Deserialize</param>
        public void SetColumnsVisibilityManagement(ReadOnlyCollection<IColumnVisibilityManagement> columnsVisibility)
        {
            // Clearing comes first, so a null collection leaves the list empty, without even the
            // delimiter row.
            m_DragDropListViewColumns.Items.Clear();

            if (columnsVisibility == null)
            {
                return;
            }

            // First pass: visible, non-removed columns go above the delimiter in input order.
            foreach (var iColumnVisibility in columnsVisibility)
            {
                if (iColumnVisibility.ColumnChangeState != ColumnChangeState.Removed)
                {
                    if (iColumnVisibility.Visible)
                    {
                        ListViewItem item = m_DragDropListViewColumns.Items.Add(iColumnVisibility.HeaderText);
                        item.Tag = iColumnVisibility;
                    }
                }
                else
                {
                    // Removed columns are never listed, but their Visible flag is set to true on
                    // the caller's object. That also keeps them out of the hidden pass below.
                    iColumnVisibility.Visible = true;
                }
            }
            const int imageIndex = 0;
            // The delimiter row splits visible (above) from hidden (below). Other methods find it
            // only by this text, and it has no Tag.
            var additionalList = m_DragDropListViewColumns.Items.Add(Properties.Resources.VisibleHiddenListViewSplit);
            // Index 0 is the triangle image that OnLoad adds to the image list.
            additionalList.ImageIndex = imageIndex;
            // Equals the number of visible rows, which is reported to VisibleCountUpdate below.
            var delimiterCount = m_DragDropListViewColumns.Items.IndexOf(additionalList);

            // Second pass: hidden, non-removed columns go below the delimiter in input order,
            // drawn gray.
            foreach (var iColumnVisibility in columnsVisibility)
            {
                if (!iColumnVisibility.Visible)
                {
                    if (iColumnVisibility.ColumnChangeState != ColumnChangeState.Removed)
                    {
                         ListViewItem item = m_DragDropListViewColumns.Items.Add(iColumnVisibility.HeaderText);
                         item.Tag = iColumnVisibility;
                         item.ForeColor = Color.Gray;
                    }
                }
            }

            var args = new DataEventArgs<int>(delimiterCount);
            Mivotor.Common.Utilities.EventsHelper.Fire(m_VisibleCountUpdate, this, args);

            // The delimiter row guarantees index 0 exists. Selecting it raises
            // SelectedIndexChanged, so SelectionChange fires after VisibleCountUpdate.
            m_DragDropListViewColumns.Items[0].Selected = true;            
        }

        #endregion

        #region GetColumnsVisibilityManagement

        /// <summary>
        /// Method to Serializing IColumnVisibilityManagement.
        /// </summary>
        public IColumnVisibilityManagement[] GetColumnsVisibilityManagement()
        {
            // Stays null, not an empty array, when the list holds only the delimiter or nothing.
            IColumnVisibilityManagement[] columnsVisibility = null;

            if (m_DragDropListViewColumns.Items.Count > 1)
            {
                // One slot fewer than the rows, to leave out the delimiter; order is display
                // order, visible first. Example: 3 visible, delimiter, 2 hidden is 6 rows, giving
                // an array of 5.
                columnsVisibility = new IColumnVisibilityManagement[m_DragDropListViewColumns.Items.Count - 1];

                int i = 0;

                foreach (ListViewItem item in m_DragDropListViewColumns.Items)
                {
                    if (item.Text != Properties.Resources.VisibleHiddenListViewSplit)
                    {
                        IColumnVisibilityManagement columnVisibility = item.Tag as IColumnVisibilityManagement;
                        columnsVisibility[i++] = columnVisibility;
                    }
                }
            }

            return columnsVisibility;
        }


        #endregion

        #endregion

        #region Event handlers

        /// <summary>
        ///    Method to do to all the event control initializations after the control has been loaded.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // With the header hidden, the single column is widened to the client width so text
            // uses the whole row.
            m_ColumnName.Width = m_DragDropListViewColumns.ClientSize.Width;
            // This becomes image index 0, which the delimiter row refers to.
            m_ImageList.Images.Add(Properties.Resources.blackuppointingtriangle);
        }

        /// <summary>
        ///    Event to handle the mouse move on List view Columns.
        /// </summary>
        private void OnListViewColumnsMouseMove(object sender, MouseEventArgs e)
        {
            // The hand cursor shows only over a row, as a cue that rows can be dragged.
            ListViewItem item = m_DragDropListViewColumns.GetItemAt(e.X, e.Y);

            if (item != null)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                ResetCursor();
            }
        }

        /// <summary>
        ///    Event to handle the mouse leave from List view.
        /// </summary>
        private void OnListViewMouseLeave(object sender, EventArgs e)
        {
            ResetCursor();
        }

        /// <summary>
        ///    Updates the list when rows records reorderd
        /// </summary>
        private void OnListViewRowsReordered(object sender, EventArgs e)
        {
            // A drag can move rows across the delimiter, so visibility is recomputed from the new
            // positions.
            UpdateList();
        }

        /// <summary>
        ///    Method to fire an event with the current selection of columns.
        /// </summary>
        private void OnListViewSelectionChanged(object sender, EventArgs e)
        {
            // The delimiter row has no Tag, so selecting it adds a null entry to the reported
            // collection.
            ListView selectedItems = sender as ListView;
            List<IColumnVisibilityManagement> columns = new List<IColumnVisibilityManagement>();

            foreach (ListViewItem item in selectedItems.SelectedItems)
            {
                columns.Add(item.Tag as IColumnVisibilityManagement);
            }

            var eventArgs = new DataEventArgs<ReadOnlyCollection<IColumnVisibilityManagement>>(new ReadOnlyCollection<IColumnVisibilityManagement>(columns));
            Mivotor.Common.Utilities.EventsHelper.Fire(m_SelectionChange, this, eventArgs);
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Used to calculate movements count to reach the end of the list or the last unselected item in the list (down).
        /// </summary>
        private static int GetMoveDownCount(ListView sourceListView, ListViewItem item)
        {
            // Counts from the item itself down to and including the first unselected row. Example:
            // item at 2 with row 3 unselected gives 2; inserting at 4 and removing the original
            // leaves the row at 3. Returns 0 when every row from the item to the end is selected.
            var availableUnselectedAfterThisItem = false;
            var moveDownCount = 0;

            for (int i = item.Index; i < sourceListView.Items.Count; i++)
            {
                moveDownCount = moveDownCount + 1;

                if (!sourceListView.Items[i].Selected)
                {
                    availableUnselectedAfterThisItem = true;
                    break;
                }
            }

            if (!availableUnselectedAfterThisItem)
            {
                return 0;
            }
            else
            {
                return moveDownCount;
            }
        }


        /// <summary>
        /// Used to calculate movements count to reach the start of the list or the last unselected item in the list (up).
        /// </summary>
        private static int GetMoveUpCount(ListView sourceListView, ListViewItem item)
        {
            // Returns a negative offset: minus one for each selected row from the item upward,
            // stopping at the first unselected row. Example: item at 3 with row 2 unselected gives
            // -1, and the insert at 2 lands it there. Returns 0 when every row from the top to the
            // item is selected.
            var availableUnselectedBeforeThisItem = false;
            var moveUpCount = 0;

            for (int i = item.Index; i > -1; i--)
            {
                if (!sourceListView.Items[i].Selected)
                {
                    availableUnselectedBeforeThisItem = true;
                    break;
                }

                moveUpCount = moveUpCount - 1;
            }

            if (!availableUnselectedBeforeThisItem)
            {
                return 0;
            }
            else
            {
                return moveUpCount;
            }
        }

        #region CopyListViewSelectedItems
        /// <summary>
        /// Method to copy the items in the source list view to the dest list view
        /// </summary>
        /// <param name="sourceListView">Source List View from which items need to be copied</param>
        /// <param name="destListView">Destination List View to which the selected items bet the source listview need to be copied.</param>
        private static void MoveListViewSelectedItems(ListView sourceListView, ListView destListView)
        {
            if (sourceListView.SelectedItems.Count > 0)
            {
                destListView.SelectedItems.Clear();

                foreach (ListViewItem item in sourceListView.SelectedItems)
                {
                    var newListViewItem = destListView.Items.Add(item.Clone() as ListViewItem);
                    SelectListViewItem(newListViewItem);

                    item.Remove();
                }

                destListView.Select();
            }
        }


        /// <summary>
        /// Method to copy the items in the source list view to the dest list view.
        /// </summary>
        /// <param name="sourceListView">Source List View from which items need to be copied</param>
        /// <param name="direction">Selected item movement direction</param>
        private static void MoveListViewSelectedItems(ListView sourceListView, Direction direction)
        {
            if (sourceListView.SelectedItems.Count > 0)
            {
                // Moving down is done bottom-up so adjacent selected rows keep their order.
                var selectedItems = new ListViewItem[sourceListView.SelectedItems.Count];
                sourceListView.SelectedItems.CopyTo(selectedItems, 0);

                if (direction == Direction.Down)
                {
                    Array.Reverse(selectedItems);
                }

                foreach (ListViewItem item in selectedItems)
                {
                    // The first row cannot move up and the last row cannot move down.
                    var isDirectionSupported = direction == Direction.Up ? item.Index > 0 : item.Index < sourceListView.Items.Count - 1;
                    var moveCount = direction == Direction.Up ? GetMoveUpCount(sourceListView, item) : GetMoveDownCount(sourceListView, item);

                    if (isDirectionSupported && moveCount != 0)
                    {
                        // The clone is inserted at the offset and then the original is removed.
                        // Remove uses the item reference, so the index shift caused by the insert
                        // does not matter.
                        var newListViewItem = sourceListView.Items.Insert(item.Index + moveCount, item.Clone() as ListViewItem);

                        SelectListViewItem(newListViewItem);

                        item.Remove();
                    }
                }

                sourceListView.Select();
            }
        }
        #endregion


        /// <summary>
        /// Method to select the dropped item on the list view.
        /// </summary>
        /// <param name="newItem">Dropped item.</param>
        private static void SelectListViewItem(ListViewItem newItem)
        {
            // Focus, selection and scrolling keep the moved row active and in view.
            newItem.Focused = true;
            newItem.Selected = true;
            newItem.EnsureVisible();
        }

        /// <summary>
        /// Method to get the all the current item properties and update the cell result.
        /// </summary>
        private void UpdateList()
        {
            string delimiter = Properties.Resources.VisibleHiddenListViewSplit;
            int i = 0;

            // Rows are walked until the delimiter, so the delimiter row must be present. Rows
            // above it become visible and black.
            while (i < m_DragDropListViewColumns.Items.Count && m_DragDropListViewColumns.Items[i].Text != delimiter)
            {
                var columnVisibilityItem = m_DragDropListViewColumns.Items[i].Tag as IColumnVisibilityManagement;
                columnVisibilityItem.Visible = true;
                m_DragDropListViewColumns.Items[i].ForeColor = Color.Black;
                i++;
            }

            int delimiterCount = i;
            i++;

            // Rows after the delimiter become hidden and gray.
            while (i < m_DragDropListViewColumns.Items.Count)
            {
                var columnVisibilityItem = m_DragDropListViewColumns.Items[i].Tag as IColumnVisibilityManagement;
                columnVisibilityItem.Visible = false;
                m_DragDropListViewColumns.Items[i].ForeColor = Color.Gray;
                i++;
            }

            if (delimiterCount == 0 && m_DragDropListViewColumns.Items.Count > 1)
            {
                // After the move up and move down, sometimes the visible columns will be missing,
                // this block ensures columns will be visible properly.
                var columnVisibilityManagement = this.GetColumnsVisibilityManagement();
                // Element 0 is the first row after the delimiter, since the delimiter is skipped.
                // Rebuilding places it alone above the delimiter, so the count is 1. The rebuild
                // also fires VisibleCountUpdate, so listeners receive the count twice.
                columnVisibilityManagement[0].Visible = true;
                this.SetColumnsVisibilityManagement(new ReadOnlyCollection<IColumnVisibilityManagement>(columnVisibilityManagement));
                delimiterCount = 1;
            }

            var eventArgs = new DataEventArgs<int>(delimiterCount);
            Mivotor.Common.Utilities.EventsHelper.Fire(m_VisibleCountUpdate, this, eventArgs);
        }

        #endregion

        #region Public method

        /// <summary>
        /// Method to move the selected columns one level up.
        /// </summary>
        public void MoveUp()
        {
            // Selected rows may cross the delimiter, so the Visible flags are refreshed after the
            // move.
            MoveListViewSelectedItems(m_DragDropListViewColumns, Direction.Up);
            UpdateList();
        }


        /// <summary>
        /// Method to move down the selected columns one level.
        /// </summary>
        public void MoveDown()
        {
            MoveListViewSelectedItems(m_DragDropListViewColumns, Direction.Down);
            UpdateList();
        }
        
        #endregion

        #region Dispose

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private ExtendedDragDropListView m_DragDropListViewColumns;
        private ColumnHeader m_ColumnName;
        private ImageList m_ImageList;

        /// <summary>
        ///  Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnsVisibilityControl));
            m_ImageList = new ImageList(components);
            m_DragDropListViewColumns = new ExtendedDragDropListView();
            m_ColumnName = new ColumnHeader();
            SuspendLayout();
            // 
            // m_ImageList
            // 
            m_ImageList.ColorDepth = ColorDepth.Depth8Bit;
            resources.ApplyResources(m_ImageList, "m_ImageList");
            m_ImageList.TransparentColor = Color.Transparent;
            // 
            // m_DragDropListViewColumns
            // 
            m_DragDropListViewColumns.AllowDrop = true;
            m_DragDropListViewColumns.AllowRowReorder = true;
            m_DragDropListViewColumns.Columns.AddRange(new ColumnHeader[] { m_ColumnName });
            resources.ApplyResources(m_DragDropListViewColumns, "m_DragDropListViewColumns");
            m_DragDropListViewColumns.HeaderStyle = ColumnHeaderStyle.None;
            m_DragDropListViewColumns.HideSelection = false;
            m_DragDropListViewColumns.Name = "m_DragDropListViewColumns";
            m_DragDropListViewColumns.SmallImageList = m_ImageList;
            m_DragDropListViewColumns.UseCompatibleStateImageBehavior = false;
            m_DragDropListViewColumns.View = View.Details;
            m_DragDropListViewColumns.RowsReordered += new EventHandler(OnListViewRowsReordered);
            m_DragDropListViewColumns.SelectedIndexChanged += new EventHandler(OnListViewSelectionChanged);
            m_DragDropListViewColumns.MouseMove += new MouseEventHandler(OnListViewColumnsMouseMove);
            m_DragDropListViewColumns.MouseLeave += new EventHandler(OnListViewMouseLeave);
            // 
            // m_ColumnName
            // 
            resources.ApplyResources(m_ColumnName, "m_ColumnName");
            // 
            // ColumnsVisibilityControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_DragDropListViewColumns);
            Name = "ColumnsVisibilityControl";
            Load += new EventHandler(OnLoad);
            ResumeLayout(false);
        }

        #endregion

    }

}
