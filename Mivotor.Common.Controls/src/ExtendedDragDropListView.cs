/*
 * Extends ListView so selected rows can be dragged to a new position, with a red line and end
 * arrows showing the drop point. OnItemDrag starts a drag that carries SelectedItems. OnDragOver
 * turns the cursor position into InsertionMarkIndex and InsertionMarkAfterItem, and starts a
 * one-shot timer that scrolls the view one row at a time. OnDragDrop moves the items and raises
 * RowsReordered. The mark is painted outside normal item drawing: setting InsertionMarkIndex
 * invalidates rows, OnDrawItem posts DrawInsertionMark for the marked row, and that method paints
 * on a cached Graphics and records m_InsertionMarkBounds so the next change can erase it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Common.Utilities;
using Timer = System.Windows.Forms.Timer;

namespace Mivotor.Common.Controls
{
    public class ExtendedDragDropListView : ListView
    {
        /// <summary>
        /// -1 means no mark; any other value is a row index, and InsertionMarkAfterItem picks
        /// whether the mark goes on that row's top or bottom edge.
        /// </summary>
        private int m_InsertionMarkIndex = -1;

        /// <summary>
        /// Backing delegate for RowsReordered, fired once per drop that moved at least one row.
        /// </summary>
        private EventHandler m_RowsReorderedHandler;
        public event EventHandler RowsReordered
        {
            add
            {
                this.m_RowsReorderedHandler += value;
            }
            remove
            {
                this.m_RowsReorderedHandler -= value;
            }
        }

        /// <summary>
        /// Reads a value through NativeMethods.GetWindowLong at index -16 and tests the 2097152
        /// bit; before the handle exists the value is taken as 0, so this returns false.
        /// </summary>
        private bool VerticalScrollbarVisible
        {
            get
            {
                var style = this.IsHandleCreated ? NativeMethods.GetWindowLong(this.Handle, -16) : 0;
                return (style & 2097152) == 2097152;
            }
        }

        private Timer m_ScrollTimer;
        /// <summary>
        /// Created on first use with a 150 ms interval. Each tick stops the timer, so it acts as a
        /// one-shot that OnDragOver restarts while the drag goes on.
        /// </summary>
        private Timer ScrollTimer
        {
            get
            {
                if (this.m_ScrollTimer == null)
                {
                    this.m_ScrollTimer = new Timer();
                    this.m_ScrollTimer.Interval = 150;
                    this.m_ScrollTimer.Tick += OnScrollTimerTick;
                }
                return this.m_ScrollTimer;
            }
        }

        private Graphics m_CachedGraphics;
        /// <summary>
        /// Created once the handle exists and kept until Dispose; DrawInsertionMark paints on it
        /// directly, outside any Paint event. It stays null before the handle is created, which
        /// makes DrawInsertionMark do nothing.
        /// </summary>
        private Graphics CachedGraphics
        {
            get
            {
                if (this.m_CachedGraphics == null && this.IsHandleCreated)
                {
                    this.m_CachedGraphics = this.CreateGraphics();
                }
                return this.m_CachedGraphics;
            }
        }

        /// <summary>
        /// True puts the mark on the bottom edge of the marked row, false on its top edge;
        /// OnDragOver sets it from which half of the row the cursor is over.
        /// </summary>
        private bool InsertionMarkAfterItem { get; set; }

        private int InsertionMarkIndex
        {
            get { return this.m_InsertionMarkIndex; }
            // Erases the previous mark by invalidating the strip it was drawn in, then invalidates
            // the new row so OnDrawItem runs for it and posts the mark again. Out-of-range values,
            // including -1, only clear the mark.
            set
            {
                this.m_InsertionMarkIndex = value;

                if (!this.m_InsertionMarkBounds.IsEmpty)
                {
                    this.Invalidate(this.m_InsertionMarkBounds);
                    this.m_InsertionMarkBounds = Rectangle.Empty;
                }

                if (this.m_InsertionMarkIndex > -1 && this.m_InsertionMarkIndex < this.Items.Count)
                {
                    this.Invalidate(this.GetItemRect(this.m_InsertionMarkIndex, ItemBoundsPortion.Entire));
                }
            }
        }

        /// <summary>
        /// Only OnItemDrag reads this; when false, no drag is started from this list.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowRowReorder { get; set; }

        /// <summary>
        /// Hidden from the designer, and the setter discards the value, so the owner drawing turned
        /// on in the constructor, which OnDrawItem depends on, stays on.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public new bool OwnerDraw
        {
            get { return base.OwnerDraw; }
            set { }
        }

        /// <summary>
        /// Area covered by the last drawn mark, 9 pixels high; empty when no mark is on screen.
        /// </summary>
        private Rectangle m_InsertionMarkBounds;

        public ExtendedDragDropListView()
            : base()
        {
            this.DoubleBuffered = true;
            this.AllowDrop = true;
            // Keeps the selected rows highlighted when the control loses focus.
            this.HideSelection = false;
            this.AllowRowReorder = true;
            // Set through base because the new OwnerDraw setter ignores values; without owner
            // drawing OnDrawItem is never called and no mark appears.
            base.OwnerDraw = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer exists only if a drag has used it, so it may be null here.
                if (this.m_ScrollTimer != null)
                {
                    this.m_ScrollTimer.Tick -= OnScrollTimerTick;
                    this.m_ScrollTimer.Dispose();
                    this.m_ScrollTimer = null;
                }
                // The cached Graphics is null if the handle was never created.
                if (this.m_CachedGraphics != null)
                {
                    this.m_CachedGraphics.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            // Nothing moves unless drag-over left a valid mark; a drop on a selected row or next
            // to one leaves the index at -1.
            if (this.InsertionMarkIndex > -1)
            {
                // Turns the mark into a position in Items: the marked row itself for a top-edge
                // mark, the row after it for a bottom-edge mark.
                int insertionPoint = this.InsertionMarkAfterItem ? this.InsertionMarkIndex + 1 : this.InsertionMarkIndex;

                // Only data stored as a SelectedListViewItemCollection, which OnItemDrag supplies,
                // is moved; other data only clears the mark.
                var selectedItems = drgevent.Data.GetData(typeof(SelectedListViewItemCollection)) as SelectedListViewItemCollection;

                if (selectedItems != null)
                {
                    bool reordered = false;

                    ListViewItem clonedItem;

                    // Reverse the list to preserve source order of the selected items.
                    foreach (ListViewItem item in selectedItems.OfType<ListViewItem>().Reverse())
                    {
                        // Each item is cloned, the clone is inserted, and then the original is
                        // removed. The next insertion goes at the clone's index. Example: rows A B
                        // C D E with B and C selected and a top-edge mark on E give a start point
                        // of 4. C' goes in at 4, and removing C leaves C' at 3. B' goes in at 3,
                        // and removing B gives A D B C E.
                        clonedItem = item.Clone() as ListViewItem;

                        this.Items.Insert(insertionPoint, clonedItem);
                        this.Items.Remove(item);

                        // The clones are selected and focused so the moved rows stay selected
                        // after the drop.
                        clonedItem.Selected = true;
                        clonedItem.Focused = true;

                        insertionPoint = clonedItem.Index;

                        reordered = true;
                    }

                    if (reordered)
                    {
                        EventsHelper.Fire(this.m_RowsReorderedHandler, this, EventArgs.Empty);
                    }
                }

                // Clears the mark and erases its drawing after every drop that had one, whether
                // rows moved or not.
                this.InsertionMarkIndex = -1;
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Accepts whatever effect the source allows before base raises DragEnter, so handlers
            // see it and can change it.
            drgevent.Effect = drgevent.AllowedEffect;
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Removes the mark when the cursor leaves the control.
            this.InsertionMarkIndex = -1;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            bool startScrolling = false;
            // Drag coordinates come in screen space and are converted to client space for hit
            // tests.
            Point cp = this.PointToClient(new Point(drgevent.X, drgevent.Y));

            int targetIndex = this.GetInsertionIndex(cp);

            if (targetIndex > -1)
            {
                // Scrolling up is wanted when the cursor is over the top visible row and rows are
                // hidden above it.
                startScrolling = this.TopItem != null && this.TopItem.Index > 0 && this.TopItem.Index == targetIndex;

                // Dropping onto a selected row would not move it, so no mark is shown there.
                if (!this.SelectedIndices.Contains(targetIndex))
                {
                    Rectangle targetRect = this.GetItemRect(targetIndex);
                    // The lower half of a row marks its bottom edge. Example: a row at Y 40 with
                    // height 20 and the cursor at Y 55, which is more than 50, gives a bottom-edge
                    // mark.
                    this.InsertionMarkAfterItem = cp.Y > targetRect.Y + targetRect.Height / 2 ? true : false;

                    int neighbourIndex = this.InsertionMarkAfterItem ? targetIndex + 1 : targetIndex - 1;

                    // Neighbour rows if die are going to be moved too!!
                    if (neighbourIndex >= 0 && neighbourIndex < this.Items.Count && this.SelectedIndices.Contains(neighbourIndex))
                    {
                        // A mark between this row and a selected neighbour would leave the order
                        // as it is, so it is cleared.
                        targetIndex = -1;
                    }
                }
                else
                {
                    targetIndex = -1;
                }
            }

            this.InsertionMarkIndex = targetIndex;

            // Move is offered only while a mark is shown; the effect is set before base raises
            // DragOver so handlers see it and can change it.
            drgevent.Effect = this.InsertionMarkIndex > -1 ? DragDropEffects.Move : DragDropEffects.None;

            base.OnDragOver(drgevent);

            // If not scrolling up, the timer is also started whenever rows exist below the last
            // visible one, wherever the cursor is; OnScrollTimerTick then picks the direction from
            // the mark.
            if (!startScrolling)
            {
                var lastVisible = this.GetLastVisibleItem();

                startScrolling = lastVisible != null && lastVisible.Index < this.Items.Count - 1;
            }

            if (startScrolling && !this.ScrollTimer.Enabled)
            {
                this.ScrollTimer.Start();
            }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (this.AllowRowReorder)
            {
                // DoDragDrop blocks until the drag ends, so the drop and any reorder are done
                // before base raises ItemDrag.
                this.DoDragDrop(this.SelectedItems, DragDropEffects.Move);
            }

            base.OnItemDrag(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // The system draws the row as usual; only the mark is added on top.
            e.DrawDefault = true;

            base.OnDrawItem(e);

            // The mark is posted rather than drawn here, so it is painted after the current
            // drawing pass and is not covered by it. Without a current SynchronizationContext no
            // mark is drawn.
            if (this.InsertionMarkIndex == e.ItemIndex && SynchronizationContext.Current != null)
            {
                SynchronizationContext.Current.Post(new SendOrPostCallback(DrawInsertionMark), e.ItemIndex);
            }
        }

        private void OnScrollTimerTick(object sender, EventArgs e)
        {
            // Stopping first means each tick scrolls by at most one row; OnDragOver starts the
            // timer again on the next drag event.
            this.ScrollTimer.Stop();

            int targetIndex = -1;

            // With a mark past the first row: on the top visible row, scroll up one row; otherwise
            // bring the row after the mark into view, capped at the last row. Example: mark 5
            // equal to TopItem gives target 4; mark 5 with 10 rows and a lower top row gives 6.
            if (this.InsertionMarkIndex > 0 && this.InsertionMarkIndex < this.Items.Count)
            {
                if (this.InsertionMarkIndex == this.TopItem.Index)
                {
                    targetIndex = this.InsertionMarkIndex - 1;
                }
                else
                {
                    targetIndex = this.InsertionMarkIndex < this.Items.Count - 1
                                    ? this.InsertionMarkIndex + 1
                                    : this.Items.Count - 1;
                }
            }
            else if (this.TopItem != null && this.TopItem.Index > 0)
            {
                // With no mark, or a mark on row 0, scroll up one row from the top if there is
                // one.
                targetIndex = this.TopItem.Index - 1;
            }

            if (targetIndex >= 0 && targetIndex < this.Items.Count)
            {
                this.EnsureVisible(targetIndex);
                // Repaints the whole control after scrolling, which also redraws the mark at its
                // row's new position through OnDrawItem.
                this.Invalidate();
            }
        }

        private void DrawInsertionMark(object state)
        {
            if (this.CachedGraphics != null)
            {
                int itemIndex = (int)state;

                // The mark may have moved or been cleared between the Post and this call; only a
                // row that is still current gets drawn.
                if (this.InsertionMarkIndex == itemIndex)
                {
                    int itemWidth;
                    var smode = this.CachedGraphics.SmoothingMode;
                    // Smoothing is turned off so the 2-pixel line and the arrows have hard edges;
                    // the old mode is restored at the end.
                    this.CachedGraphics.SmoothingMode = SmoothingMode.None;

                    var itemBounds = this.GetItemRect(itemIndex, ItemBoundsPortion.Entire);
                    // The 9-pixel strip starts 4 pixels above the chosen edge, so the 2-pixel line
                    // at offset 4 lies on the edge. Example: a row at Y 40 with height 20 and a
                    // bottom-edge mark gives a strip at Y 56 and a line at 60 to 61.
                    int markLocation = this.InsertionMarkAfterItem ? itemBounds.Y + itemBounds.Height - 4 : itemBounds.Y - 4;

                    // With a vertical scrollbar the mark spans the full client width instead of
                    // the row width.
                    if (!this.VerticalScrollbarVisible)
                    {
                        itemWidth = itemBounds.Width;
                    }
                    else
                    {
                        var controlBounds = this.ClientRectangle;
                        itemWidth = controlBounds.Width;
                    }

                    // A location of zero or less, as for a top-edge mark on a row at the very top,
                    // becomes -4 so the line sits at Y 0.
                    this.m_InsertionMarkBounds = new Rectangle(itemBounds.X, markLocation > 0 ? markLocation : -4, itemWidth, 9);

                    this.CachedGraphics.FillRectangle(Brushes.Red, this.m_InsertionMarkBounds.X, this.m_InsertionMarkBounds.Y + 4, this.m_InsertionMarkBounds.Width, 2);

                    // Left arrow: a triangle 4 pixels wide pointing right, over the full 9-pixel
                    // height; the next polygon mirrors it at the right end.
                    this.CachedGraphics.FillPolygon(Brushes.Red,
                        new Point[]
                        {
                            new Point(this.m_InsertionMarkBounds.X, this.m_InsertionMarkBounds.Y),
                            new Point(this.m_InsertionMarkBounds.X + 4, this.m_InsertionMarkBounds.Y + 4),
                            new Point(this.m_InsertionMarkBounds.X + 4, this.m_InsertionMarkBounds.Y + 5),
                            new Point(this.m_InsertionMarkBounds.X, this.m_InsertionMarkBounds.Y + 9),
                            new Point(this.m_InsertionMarkBounds.X, this.m_InsertionMarkBounds.Y)
                        });

                    // Right end of the strip, where the mirrored arrow points left.
                    int index = this.m_InsertionMarkBounds.X + this.m_InsertionMarkBounds.Width;

                    this.CachedGraphics.FillPolygon(Brushes.Red,
                        new Point[]
                        {
                            new Point(index, this.m_InsertionMarkBounds.Y),
                            new Point(index - 4, this.m_InsertionMarkBounds.Y + 4),
                            new Point(index - 4, this.m_InsertionMarkBounds.Y + 5),
                            new Point(index, this.m_InsertionMarkBounds.Y + 9),
                            new Point(index, this.m_InsertionMarkBounds.Y)
                        });

                    this.CachedGraphics.SmoothingMode = smode;
                }
            }
        }

        private int GetInsertionIndex(Point location)
        {
            // Tries the row under the point first, then GetNearestItem; the result is -1 only when
            // neither finds a row, as in an empty list.
            var item = this.GetItemAt(location.X, location.Y);

            // No item is found at the location. Empty region.
            if (item == null)
            {
                item = this.GetNearestItem(location);
            }

            if (item == null)
            {
                return -1;
            }

            return item.Index;
        }

        private ListViewItem GetNearestItem(Point location)
        {
            ListViewItem nearestItem = null;

            // Above the client area the top visible row counts as nearest, which also triggers
            // upward scrolling in OnDragOver.
            if (location.Y < 0)
            {
                nearestItem = this.TopItem;
            }
            else
            {
                // Scans down from the top visible row for one whose full bounds contain the point;
                // a null TopItem gives -1 and skips the scan.
                int itemIndex = this.TopItem != null ? this.TopItem.Index : -1;

                for (; itemIndex > -1 && itemIndex < this.Items.Count; itemIndex++)
                {
                    if (this.Items[itemIndex].GetBounds(ItemBoundsPortion.Entire).Contains(location))
                    {
                        nearestItem = this.Items[itemIndex];
                        break;
                    }
                }
                // Below every row the last row is used, so a drop under the list targets its end;
                // an empty list gives null.
                if (nearestItem == null)
                {
                    nearestItem = this.Items.OfType<ListViewItem>().LastOrDefault();
                }
            }
            return nearestItem;
        }

        /// <summary>
        /// Scans down from the top visible row for the first one whose bottom is within one row
        /// height of the client bottom, or else returns the last row, or null for an empty list.
        /// Example: client height 200 and rows 20 high: a row at Y 160 has bottom 180, which is at
        /// least 180, so it is returned.
        /// </summary>
        private ListViewItem GetLastVisibleItem()
        {
            ListViewItem lastVisibleItem = null;
            int itemIndex = this.TopItem != null ? this.TopItem.Index : -1;

            for (; itemIndex > -1 && itemIndex < this.Items.Count; itemIndex++)
            {
                var itemBounds = this.Items[itemIndex].GetBounds(ItemBoundsPortion.ItemOnly);

                if (itemBounds.Y + itemBounds.Height >= this.ClientSize.Height - itemBounds.Height)
                {
                    lastVisibleItem = this.Items[itemIndex];
                    break;
                }
            }

            if (lastVisibleItem == null)
            {
                return this.Items.OfType<ListViewItem>().LastOrDefault();
            }

            return lastVisibleItem;
        }
    }
}
