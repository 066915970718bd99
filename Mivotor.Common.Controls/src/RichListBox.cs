/*
 * Extends ListBox so that each IRichListBoxItem measures, draws and handles its own input. Items
 * are reached through a typed wrapper around base.Items. Mouse handlers hit-test to get the item
 * index and item-local coordinates. DoHoverItem tracks the hovered index and sends leave and move
 * notifications. Whenever an item's handler returns true, only that item's rectangle is
 * invalidated. A mouse press records the item and point for the click and drag tests. Mouse up
 * then either shows a right-click menu, delays a single click on a timer for items with
 * SpecialDoubleClickSupport, or passes the click straight through. WndProc paints the empty area
 * below the items and swallows background erases.
 */
using System;



using System.Windows.Forms;

using System.Drawing;

using System.Drawing.Drawing2D;











namespace Mivotor.Common.Controls {
  public class RichListBox : ListBox {

  //------------------------------------------------------------------------------------------------

    public RichListBox () {
      // OwnerDrawVariable makes the ListBox call OnMeasureItem for each item, so every item
      // supplies its own height. Double buffering, together with swallowing WM_ERASEBKGND in
      // WndProc, keeps the whole paint in one buffered pass.
      SetStyle (ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      DrawMode = DrawMode.OwnerDrawVariable;
      DoubleBuffered = true;
      Font = SystemFonts.MenuFont;
    }


  //------------------------------------------------------------------------------------------------

    public System.Collections.Generic.IList<IRichListBoxItem> Items {
      // The wrapper is created on first access over base.Items. It hides the untyped
      // ListBox.Items.
      get {
        if (m_Items == null) {
          m_Items = new RichListBoxItemList(base.Items, this);
        }
        return m_Items;
      }
    }


  //------------------------------------------------------------------------------------------------

    public IRichListBoxItem SelectedItem {
      // Returns null when nothing is selected or when the selected object is not an
      // IRichListBoxItem.
      get { return base.SelectedItem as IRichListBoxItem; }
      set { base.SelectedItem = value; } 
    }


  //------------------------------------------------------------------------------------------------

    private Timer DoubleClickTimer {
      get {
        if (m_DoubleClickTimer == null) {
          m_DoubleClickTimer = new Timer();
          // Using the system double-click time means a delayed single click fires only once a
          // second click could no longer count as a double click.
          m_DoubleClickTimer.Interval = SystemInformation.DoubleClickTime;
          m_DoubleClickTimer.Tick += new EventHandler (OnDoubleClickTimerTick);
        }
        return m_DoubleClickTimer;
      }
    }


  //------------------------------------------------------------------------------------------------

    public ToolTip ToolTip {
      get {
        if (m_ToolTip == null) {
          m_ToolTip = new ToolTip();
        }
        return m_ToolTip;
      }
    }


  //------------------------------------------------------------------------------------------------

    private void DrawBackground() {

      // Sums the heights of all items, then subtracts the amount the first item is scrolled above
      // the top. This gives the y where the items end in the client area. For example, three
      // 20-high items with the first at y = -20 give 60 - 20 = 40, so a 100-high client gets the
      // band from 40 to 100 filled with BackColor.
      int min = 0;
      int i ;
      for (i = 0 ; i < Items.Count ; i++) {
        min += GetItemHeight (i);
      }

      if (Items.Count > 0) {
        Rectangle itemRect = GetItemRectangle (0);
        if (itemRect.Y < 0) {
          min -= Math.Abs (itemRect.Y);
        }
      }


      // Nothing is painted when the items reach or pass the bottom of the client area.
      if (min < ClientRectangle.Height) {

        // Drawn with its own Graphics from inside WndProc, before the base class handles WM_PAINT.
        using (Graphics graphics = CreateGraphics()) {
          using (SolidBrush brush = new SolidBrush (BackColor)) {

            Rectangle backgroundRect = new Rectangle (0, min, ClientRectangle.Width, ClientRectangle.Height - min);
            graphics.FillRectangle (brush, backgroundRect);

          }


        }

      }


    }



  //------------------------------------------------------------------------------------------------

    private bool IsValidItemIndex (int itemIndex) {
      return itemIndex >= 0 && itemIndex < Items.Count;
    }


  //------------------------------------------------------------------------------------------------

    private void DoHoverItem (int itemIndex, int itemX, int itemY) {

      // On a change of index, the previous item gets MouseLeave and the new one gets MouseMove. On
      // the same index, only MouseMove is sent. Passing -1 sends only the leave.
      if (m_CurrentlyHoveredItemIndex != itemIndex) {

        if (IsValidItemIndex (m_CurrentlyHoveredItemIndex)) {
          IRichListBoxItem item = Items[m_CurrentlyHoveredItemIndex];
          if (item.MouseLeave()) {
            InvalidateItemRectangle (m_CurrentlyHoveredItemIndex);
          }
        }



        // Updated between the two notifications, so the leave goes to the old index and the move
        // goes to the new one.
        m_CurrentlyHoveredItemIndex = itemIndex;

        if (IsValidItemIndex (m_CurrentlyHoveredItemIndex)) {
          IRichListBoxItem item = Items[m_CurrentlyHoveredItemIndex];
          if (item.MouseMove (itemX, itemY)) {
            InvalidateItemRectangle (m_CurrentlyHoveredItemIndex);
          }
        }


      }
      else if (IsValidItemIndex (m_CurrentlyHoveredItemIndex)) {

        IRichListBoxItem item = Items[m_CurrentlyHoveredItemIndex];
        if (item.MouseMove (itemX, itemY)) {
          InvalidateItemRectangle (m_CurrentlyHoveredItemIndex);
        }

      }




    }


  //------------------------------------------------------------------------------------------------

    private void ShowContextMenu (IRichListBoxItem item) {

      // Used for the Apps key, where there is no mouse position. The menu is anchored a quarter of
      // the item width in and at the item's vertical middle. For example, an item rectangle of
      // (0,40,200,20) gives the client point (50,50).
      ContextMenuStrip contextMenu = item.ContextMenu;
      if (contextMenu == null) {
        return;
      }

      int itemIndex = Items.IndexOf(item);
      // IndexOf gives -1 for an item not currently in the list. Such an item shows no menu.
      if (itemIndex < 0 || itemIndex >= Items.Count) {
        return;
      }

      Rectangle itemRect = GetItemRectangle (itemIndex);

      Point point = new Point( itemRect.Width / 4, itemRect.Y + itemRect.Height / 2);
      Point screenPoint = PointToScreen(point);

      contextMenu.Show (screenPoint);

    }




  //------------------------------------------------------------------------------------------------

    public bool HitTest (int x, int y, out int itemIndex, out int itemX, out int itemY) {

      // When no item is hit, all three out values stay -1. On a hit, itemX and itemY are relative
      // to the item's top-left corner.
      itemIndex = -1;
      itemX = -1;
      itemY = -1;

      Rectangle clientRect = ClientRectangle;
      if (!clientRect.Contains (x, y)) {
        return false;
      }

      int i;
      // The scan starts at TopIndex because earlier items are scrolled out of view. It stops at
      // the first item reaching the client bottom, so only visible rows are tested. Callers ignore
      // the return value and check itemIndex instead.
      for (i = TopIndex ; i < Items.Count ; i++) {
        Rectangle itemRect = GetItemRectangle (i);
        if (itemRect.Contains (x, y)) {
          itemIndex = i;
          itemX = x - itemRect.Left;
          itemY = y - itemRect.Top;
          return true;
        }

        if (itemRect.Bottom >= clientRect.Bottom) {
          break;
        }

      }

      return false;
    }


  //------------------------------------------------------------------------------------------------
    
    internal void OpenGroup (IRichListBoxItem groupItem) {
      // A group with no sub items leaves the list unchanged.
      int count = groupItem.SubItems.Count;
      if (count < 1) {
        return;
      }

      // Get the index of the group button item.
      int index = Items.IndexOf(groupItem) + 1;

      // Now insert all sub items of the group item into the list box
      int i;
      // Sub items go directly after the group item, in their own order. If groupItem is not in the
      // list, IndexOf gives -1 and the sub items go to the top.
      int itemIndex = index;
      for (i = 0 ; i < count ; i++) {

        IRichListBoxItem item = groupItem.SubItems[i];

        int itemCount = Items.Count;
        Items.Insert (itemIndex, groupItem.SubItems[i]);
        int newItemCount = Items.Count;

        int insertedCount = newItemCount - itemCount;
        // The insert position advances by the number of entries the insert actually added, not by
        // a fixed one. If an insert adds nothing, the next sub item takes the same position.
        itemIndex += insertedCount;

      }

      Invalidate();

    }


  //------------------------------------------------------------------------------------------------

    public void CloseGroup (IRichListBoxItem groupItem) {
      int count = groupItem.SubItems.Count;
      if (count < 1) {
        return;
      }

      // Each child's own sub items are closed first, so nested descendants leave the list along
      // with it.
      foreach (IRichListBoxItem child in groupItem.SubItems) {
        if (child.SubItems.Count > 0) {
          CloseGroup (child);
        }
        Items.Remove (child);
      }

      Invalidate();

    }


  //------------------------------------------------------------------------------------------------

    internal void InvalidateItemRectangle (int itemIndex) {

      // Out-of-range indices are ignored, so callers may pass -1 straight from IndexOf.
      if (!IsValidItemIndex (itemIndex)) {
        return;
      }

      Rectangle itemRect = GetItemRectangle(itemIndex);
      this.Invalidate (itemRect);
    }


  //------------------------------------------------------------------------------------------------

    protected override void OnMeasureItem (MeasureItemEventArgs e) {

      // Indices outside the list get the control's ItemHeight and the full client width.
      if (!IsValidItemIndex (e.Index)) {
        e.ItemHeight = ItemHeight;
        e.ItemWidth = ClientRectangle.Width;
        return;
      }

      Items[e.Index].MeasureItem (e);
    }


  //------------------------------------------------------------------------------------------------

    protected override void OnDrawItem (DrawItemEventArgs e) {

      // Out-of-range indices get the stock background, the control's Name as text and the focus
      // rectangle.
      if (!IsValidItemIndex (e.Index)) {
        e.DrawBackground();
        e.Graphics.DrawString (Name, e.Font, Brushes.Black, e.Bounds);
        e.DrawFocusRectangle();
        return;
      }

      IRichListBoxItem item = Items[e.Index];
      item.DrawItem(e);

    }


  //------------------------------------------------------------------------------------------------

    protected override void OnSizeChanged (EventArgs e) {
      base.OnSizeChanged (e);
      // A full repaint lets DrawBackground refill the empty band below the items at the new size.
      Invalidate();
    }

  //------------------------------------------------------------------------------------------------

    protected override void OnMouseMove (MouseEventArgs e) {

      try {

        base.OnMouseMove (e);

        int itemIndex;
        int itemX;
        int itemY;
        HitTest (e.X, e.Y, out itemIndex, out itemX, out itemY);

        // Must be computed before DoHoverItem changes m_CurrentlyHoveredItemIndex.
        bool firstTime = itemIndex != m_CurrentlyHoveredItemIndex;

        DoHoverItem (itemIndex, itemX, itemY);

        if (IsValidItemIndex (itemIndex)) {

          // A drag starts at most once per press. It needs a press on an item, the left button
          // held, and more than 2 pixels of movement from the press point. m_Dragging blocks
          // repeats until mouse up resets it.
          if (
            m_MouseDownItem != null &&
            !m_Dragging &&
            e.Button == MouseButtons.Left && 
            MouseMoved (e)) {

            m_Dragging = true;
            // The drag is started on the pressed item, even if the pointer is now over a different
            // one.
            m_MouseDownItem.InitiateDragDrop();
          }

          
          
          Cursor cursorToUse = Items[itemIndex].GetCursor (itemX, itemY);
          Cursor = cursorToUse;

        }
        else {
          Cursor = Cursors.Default;
        }



        if (IsValidItemIndex (itemIndex)) {
          string toolTipText = Items[itemIndex].ActualToolTipText;
          // The tooltip is set only on entering a new item or when the item's text differs from
          // the current one, so it is not reassigned on every mouse move.
          if (firstTime || !string.Equals (toolTipText, ToolTip.GetToolTip (this))) {
            ToolTip.SetToolTip (this, toolTipText);
          }
        }
        else {
          // Outside any item, every tooltip on this ToolTip instance is cleared.
          ToolTip.RemoveAll();
        }


      }
      catch (Exception) {}

    }


  //------------------------------------------------------------------------------------------------

    private bool MouseMoved (MouseEventArgs e) {
      // Point.Empty means no press is recorded, because OnMouseUp resets it. Movement must exceed
      // 2 pixels on at least one axis: a press at (10,10) and a pointer at (12,13) counts as
      // moved, since dy is 3.
      if (m_MouseDownPoint.IsEmpty) {
        return false;
      }

      if (Math.Abs (m_MouseDownPoint.X - e.X) <= 2 && Math.Abs (m_MouseDownPoint.Y - e.Y) <= 2) {
        return false;
      }

      return true;
    }


  //------------------------------------------------------------------------------------------------

    protected override void OnMouseLeave (EventArgs e) {
      try {
        base.OnMouseLeave (e);
        // Index -1 sends MouseLeave to the last hovered item and clears the hover state.
        DoHoverItem (-1, 0, 0);
      }
      catch (Exception) {}
    }


  //------------------------------------------------------------------------------------------------

    private void OnDoubleClickTimerTick (object sender, EventArgs e) {
      // The timer is stopped at once, so each Tick fires only once. If a click is still pending,
      // the stored MouseUp arguments are replayed as one click.
      DoubleClickTimer.Stop();
      if (m_MouseClicked) {
        MouseEventArgs me = DoubleClickTimer.Tag as MouseEventArgs;
        CallItemMouseClick (me, 1);
        m_MouseClicked = false;
      }
    }


  //------------------------------------------------------------------------------------------------

    private void CallItemMouseClick (MouseEventArgs me, int clicks) {
      int itemIndex;
      int itemX;
      int itemY;
      // Hit-testing is repeated at the stored position when the timer fires. The item receives a
      // copy of the arguments that carries the requested click count.
      HitTest (me.X, me.Y, out itemIndex, out itemX, out itemY);

      if (IsValidItemIndex (itemIndex)) {
        IRichListBoxItem item = Items[itemIndex];
        MouseEventArgs me1 = new MouseEventArgs (me.Button, clicks, me.X, me.Y, me.Delta);
        if (item.MouseClick (itemX, itemY, me1)) {
          InvalidateItemRectangle (itemIndex);
        }
      }


    }


  //------------------------------------------------------------------------------------------------

    protected override void OnMouseDown (MouseEventArgs e) {

      try {

        base.OnMouseDown (e);

        // Kept for the drag threshold in MouseMoved.
        m_MouseDownPoint = new Point (e.X, e.Y);

        int itemIndex;
        int itemX;
        int itemY;
        HitTest (e.X, e.Y, out itemIndex, out itemX, out itemY);

        DoHoverItem (itemIndex, itemX, itemY);

        if (IsValidItemIndex (itemIndex)) {
          IRichListBoxItem item = Items[itemIndex];
          // Remembered so that a release only clicks a non-special item when it lands on the same
          // item, and so a drag knows its source.
          m_MouseDownItem = item;
          m_Dragging = false;
        }

      }
      catch (Exception e1) {
        ChromeleonExceptionHandler.ReportError (e1);
      }


    }


  //------------------------------------------------------------------------------------------------

    protected override void OnMouseUp (MouseEventArgs e) {
      try {

        base.OnMouseUp (e);

        int itemIndex;
        int itemX;
        int itemY;
        HitTest (e.X, e.Y, out itemIndex, out itemX, out itemY);

        if (IsValidItemIndex (itemIndex)) {

          IRichListBoxItem item = Items[itemIndex];

          // A right-click on an item with a menu selects the item and shows the menu at the
          // pointer. It then returns without passing any click on to the item.
          if (e.Button == MouseButtons.Right) {
            ContextMenuStrip contextMenu = item.ContextMenu;
            if (contextMenu != null) {
              SelectedItem = item;
              Point screenPoint = PointToScreen(e.Location);
              contextMenu.Show (screenPoint);
              return;
            }
          }


          // Buttons support a double click, a single click is always
          // delayed on purpose. If a single click is pending and now a
          // second click arrives, both clicks are eaten. The second
          // click is not passed to the item.

          // Items without special double click support just get the single
          // click.


          if (item.SpecialDoubleClickSupport) {

            // The pending flag belongs to the control, not to an item. A second click on another
            // special item therefore completes the pair, and the double click is hit-tested at the
            // second click's position.
            if (!m_MouseClicked) {
              DoubleClickTimer.Tag = e;
              DoubleClickTimer.Start();
              m_MouseClicked = true;
            }
            else {
              m_MouseClicked = false;
              DoubleClickTimer.Stop();
              CallItemMouseClick (e, 2);
            }

          }
          else  if (m_MouseDownItem == item && item.MouseClick (itemX, itemY, e)) {
            InvalidateItemRectangle (itemIndex);
          }

        }

      }
      catch (Exception e1) {
        ChromeleonExceptionHandler.ReportError (e1);
      }

      // Reset mouse down state

      m_Dragging = false;
      // Resetting this on release means both MouseMoved and the drag test in OnMouseMove need a
      // fresh press.
      m_MouseDownItem = null;
      m_MouseDownPoint = Point.Empty;

    }




  //------------------------------------------------------------------------------------------------

    protected override void OnKeyDown (KeyEventArgs e) {
      try {
        // The selected item sees the key first. If it returns true, its row is repainted.
        // Otherwise the Apps key opens its context menu. base.OnKeyDown runs afterwards in both
        // cases, so normal ListBox key handling still applies.
        IRichListBoxItem selectedItem = SelectedItem;
        if (selectedItem != null) {
          if (selectedItem.KeyDown (e)) {
            InvalidateItemRectangle (Items.IndexOf(selectedItem));
          }
          else if (e.KeyCode == Keys.Apps) {
            ShowContextMenu (selectedItem);
          }
        }
        base.OnKeyDown (e);
      }
      catch (Exception e1) {
        ChromeleonExceptionHandler.ReportError (e1);
      }

    }


  //------------------------------------------------------------------------------------------------

    private const uint WM_PAINT = 0x000F;
    private const uint WM_MOUSEWHEEL = 0x020A;
    private const uint WM_VSCROLL = 0x0115;
    private const uint WM_ERASEBKGND = 0x0014;

    /// <summary>
    /// On WM_PAINT, the band below the items is filled before the base class draws the items.
    /// Scroll and wheel messages invalidate the whole control so everything is redrawn after the
    /// view moves.
    /// </summary>
    protected override void WndProc (ref Message m) {

      switch (m.Msg) {
        case (int)WM_PAINT: {
          DrawBackground();
          break;
        }

        case (int)WM_VSCROLL:
        case (int)WM_MOUSEWHEEL: {
          Invalidate();
          break;
        }

        // Returning without calling base.WndProc means the default background erase never happens.
        case (int)WM_ERASEBKGND: {
          // Dieses Event komplett schlucken, nicht weiterleiten!
          return;
        }

      }

      base.WndProc (ref m);
    }


  //------------------------------------------------------------------------------------------------

    protected override void Dispose (bool disposing) {
      // The ToolTip and the timer exist only if they were used, so each is checked for null. The
      // timer's Tick handler is removed before the timer is disposed.
      if (disposing) {
        if (m_ToolTip != null) {
          m_ToolTip.Dispose();
        }
        if (m_DoubleClickTimer != null) {
          m_DoubleClickTimer.Tick -= new EventHandler (OnDoubleClickTimerTick);
          m_DoubleClickTimer.Dispose();
        }
      }
      base.Dispose (disposing);
    }


  //------------------------------------------------------------------------------------------------

    private RichListBoxItemList m_Items;
    /// <summary>
    /// -1 means no item is hovered. DoHoverItem compares new indices against this.
    /// </summary>
    private int m_CurrentlyHoveredItemIndex = -1;
    /// <summary>
    /// True from the first click on a special item until a second click arrives or the timer fires.
    /// </summary>
    private bool m_MouseClicked;
    private Timer m_DoubleClickTimer;
    private ToolTip m_ToolTip;

    /// <summary>
    /// The item pressed on OnMouseDown. It is cleared on every mouse up.
    /// </summary>
    private IRichListBoxItem m_MouseDownItem;
    /// <summary>
    /// Point.Empty when no press is recorded, which makes MouseMoved return false.
    /// </summary>
    private Point m_MouseDownPoint;
    private bool m_Dragging;

  }


}
