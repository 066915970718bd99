/*
 * Base item for an owner-drawn rich list box. It stores text, image, font and colors, sizes itself
 * in MeasureItem, and paints in DrawItem as background, foreground, tail controls, then focus,
 * each step a virtual method that subclasses replace. Tail controls are laid out into row-relative
 * rectangles on each paint. Mouse moves and clicks are then hit-tested against those rectangles,
 * which drives hover state, the tool tip shown and the action type carried by ButtonClicked.
 * IsGroupOpen tells the owning list box to open or close this item's group before raising its own
 * change event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Text;

namespace Mivotor.Common.Controls
{
    public class RichListBoxItem : IRichListBoxItem
    {
        private Image m_Image;
        private string m_Text;
        private Font m_Font;
        private List<IRichListBoxItem> m_SubItems;
        /// <summary>
        /// Created on first use of TailControls; internal code tests the field for null so that
        /// painting and hit-testing don't allocate a list.
        /// </summary>
        private List<RichListBoxItemControl> m_TailControls;
        private VerticalAlignment m_TailControlAlignment = VerticalAlignment.Center;
        /// <summary>
        /// -1 means no tail control is hovered; otherwise an index into m_TailControls.
        /// </summary>
        private int m_HoveredControlIndex = -1;
        private object m_Tag;
        private RichListBox m_ListBox;
        /// <summary>
        /// Where the image was last painted, relative to the row; Empty when no image was drawn.
        /// </summary>
        private Rectangle m_RecentImageLocation = Rectangle.Empty;
        private int m_LeftMargin = 1;
        /// <summary>
        /// Groups start open.
        /// </summary>
        private bool m_IsOpen = true;
        private bool m_Selected = false;
        /// <summary>
        /// Empty means use the fore color that DrawItem receives.
        /// </summary>
        private Color m_ForeColor = Color.Empty;
        /// <summary>
        /// m_ToolTipText is the configured text; m_ActualToolTipText is what should show now,
        /// replaced by a hovered control's tool tip or by the item text when that text doesn't fit.
        /// </summary>
        private string m_ToolTipText;
        private string m_ActualToolTipText;

        public RichListBoxItem() 
        {
            this.m_Text = string.Empty;
        }

        public RichListBoxItem(string text)
        {
            this.m_Text = text;
        }

        public RichListBoxItem(string text, Image image)
        {
            this.m_Text = text;
            this.m_Image = image;
        }

        public virtual string Text
        {
            get { return this.m_Text; }
            set { this.m_Text = value; }
        }

        public virtual Image Image
        {
            get { return this.m_Image; }
            set { this.m_Image = value; }
        }

        public virtual Font Font
        {
            get { return this.m_Font; }
            set
            {
                // Reference comparison; FontChanged fires only when a different object is
                // assigned.
                if (this.m_Font == value) { return; }
                this.m_Font = value;
                OnFontChanged(EventArgs.Empty);
            }
        }

        public Color ForeColor
        {
            get { return this.m_ForeColor; }
            set { this.m_ForeColor = value; }
        }

        public virtual bool Selected
        {
            get { return m_Selected; }
            set 
            {
                // Same-value assignments return early, so SelectedChanged fires only on a real
                // change.
                if (m_Selected == value) { return; }
                m_Selected = value; 
                OnSelectedChanged(new RichListBoxItemEventArgs(this, RichListBoxItemEventArgs.ActionType.SelectedChanged));
            }
        }

        public IList<RichListBoxItemControl> TailControls
        {
            get
            {
                if (m_TailControls == null)
                {
                    m_TailControls = new List<RichListBoxItemControl>();
                }
                return m_TailControls;
            }
        }

        public VerticalAlignment TailControlAlignment
        {
            get { return m_TailControlAlignment; }
            set { m_TailControlAlignment = value; }
        }

        public int LeftMargin
        {
            get { return m_LeftMargin; }
            set { m_LeftMargin = value; }
        }

        protected Rectangle RecentImageLocation
        {
            get { return m_RecentImageLocation; }
            set { m_RecentImageLocation = value; }
        }

        public bool SpecialDoubleClickSupport
        {
            get;
            set;
        }

        public string ToolTipText
        {
            get { return m_ToolTipText; }
            set
            {
                // Setting the configured tool tip also resets the one currently shown.
                m_ToolTipText = value;
                m_ActualToolTipText = value;
            }
        }

        public string ActualToolTipText
        {
            get { return m_ActualToolTipText; }
            set { m_ActualToolTipText = value; }
        }

        /// <summary>
        /// Does nothing until the list box exists, isn't disposed and has a handle. If this item is
        /// found in Items, only its rectangle is repainted; otherwise the whole list box is.
        /// </summary>
        public void Invalidate()
        {
            if (this.ListBox != null && !this.ListBox.IsDisposed && this.ListBox.IsHandleCreated)
            {
                int index = this.ListBox.Items.IndexOf(this);
                if (index >= 0)
                {
                    this.ListBox.InvalidateItemRectangle(index);
                }
                else
                {
                    this.ListBox.Invalidate();
                }
            }
        }

        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Tallest tail control plus 4 pixels of padding, or 0 with no controls. For example,
        /// controls 16 and 20 high give 24. MeasureItem uses it as a minimum row height, and both
        /// layouts use it as the height of every control.
        /// </summary>
        private int MaxControlHeight
        {
            get
            {
                if (m_TailControls == null) { return 0; }
                int max = 0;
                int t;
                foreach (RichListBoxItemControl control in this.TailControls)
                {
                    t = control.Height + 4;
                    if (max < t) { max = t; }
                }
                return max;
            }
        }

        /// <summary>
        /// Places controls from the right edge leftwards in list order, so the first control is
        /// rightmost, with 2 pixels between them. Coordinates are relative to the row.
        /// </summary>
        private void ComputeControlLocations(int itemWidth, int itemHeight)
        {
            if (m_TailControls == null) { return; }
            int maxControlHeight = this.MaxControlHeight;

            // Room left after the margin and the image; controls wider than half of it are hidden.
            int maxWidthForControls = itemWidth - this.LeftMargin;
            if (this.Image != null)
            {
                maxWidthForControls -= this.Image.Width + 2;
            }

            int y;
            switch (this.m_TailControlAlignment)
            {
                case VerticalAlignment.Bottom:
                    // Bottom keeps a 2 pixel gap under the controls and Top a 2 pixel gap above.
                    // For example, a 24 pixel row with a 20 pixel control height gives y = 2 for
                    // Bottom, Top and Center alike.
                    y = itemHeight - maxControlHeight - 2;
                    break;
                case VerticalAlignment.Top:
                    y = 2;
                    break;
                case VerticalAlignment.Center:
                default:
                    y = (itemHeight - maxControlHeight) / 2;
                    break;
            }

            int currentX = itemWidth - 3;
            int tailwidth;
            int relativewidth;
            foreach (RichListBoxItemControl control in this.TailControls)
            {
                // A hidden control gets an empty rectangle, which FindControlAt skips, and takes
                // no space, so the next control moves into its slot.
                if (control.Width > maxWidthForControls / 2)
                {
                    control.DrawRectangle = Rectangle.Empty;
                    continue;
                }

                // Width is the control width plus 4, widened to RelativeWidth percent of the row
                // when that is larger. For example, a 200 pixel row, width 16 and RelativeWidth 20
                // give max(20, 40) = 40, so the rectangle spans x 157 to 197 and the next control
                // ends at 155.
                tailwidth = control.Width + 4;
                if (control.RelativeWidth > 0)
                {
                    relativewidth = (control.RelativeWidth * itemWidth) / 100;
                    if (relativewidth > tailwidth) { tailwidth = relativewidth; }
                }
                control.DrawRectangle = new Rectangle(currentX - tailwidth, y, tailwidth, maxControlHeight);
                currentX -= (tailwidth + 2);
            }
        }

        /// <summary>
        /// Used when the row has neither image nor text. Controls run left to right from the
        /// margin, always centered vertically regardless of TailControlAlignment, and none are
        /// hidden for width.
        /// </summary>
        private void ComputeInverseControlLocations(int itemLeft, int itemHeight)
        {
            if (m_TailControls == null) { return; }
            int maxControlHeight = this.MaxControlHeight;
            int y = (itemHeight - maxControlHeight) / 2;

            int currentX = itemLeft + this.LeftMargin;
            int tailwidth;
            foreach (RichListBoxItemControl control in this.TailControls)
            {
                tailwidth = control.Width + 4;
                control.DrawRectangle = new Rectangle(currentX, y, tailwidth, maxControlHeight);
                currentX += (tailwidth + 2);
            }
        }

        private bool IsValidTailControlIndex(int index)
        {
            // False whenever no control list exists, so -1 is rejected along with out-of-range
            // indexes.
            if (m_TailControls == null) { return false; }
            return (index >= 0) && (index < m_TailControls.Count);
        }

        /// <summary>
        /// Returns true only if a control was actually unhovered, telling the caller to repaint;
        /// the shown tool tip goes back to the item's own.
        /// </summary>
        private bool UnhoverControl()
        {
            if (!IsValidTailControlIndex(m_HoveredControlIndex)) { return false; }
            this.TailControls[m_HoveredControlIndex].Hovered = false;
            this.ActualToolTipText = this.ToolTipText;
            m_HoveredControlIndex = -1;
            return true;
        }

        /// <summary>
        /// Returns false when the hover target is unchanged, including staying on no control.
        /// Otherwise it moves hover and the tool tip to the new control, or clears them for -1, and
        /// returns true.
        /// </summary>
        private bool HoverControl(int index)
        {
            if (index == m_HoveredControlIndex) { return false; }
            UnhoverControl();
            if (IsValidTailControlIndex(index))
            {
                m_HoveredControlIndex = index;
                this.TailControls[m_HoveredControlIndex].Hovered = true;
                this.ActualToolTipText = this.TailControls[m_HoveredControlIndex].ToolTipText;
            }
            return true;
        }

        /// <summary>
        /// Returns the first control in list order whose last painted rectangle contains the point,
        /// or -1; hidden controls have empty rectangles and never match.
        /// </summary>
        private int FindControlAt(int x, int y)
        {
            if (m_TailControls == null) { return -1; }
            int total = this.TailControls.Count;
            for (int i = 0; i < total; i++)
            {
                RichListBoxItemControl control = this.TailControls[i];
                Rectangle r = control.DrawRectangle;
                if (r.IsEmpty) { continue; }
                if (control.DrawRectangle.Contains(x, y)) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// Only when nothing else supplies a tool tip: if the text plus margin, image and a
        /// vertical scroll bar is wider than the list box, the text itself becomes the tool tip.
        /// For example, margin 1, text 180, image 16 + 2 and scroll bar 17 sum to 216, which
        /// exceeds a 200 pixel list box. It stays until MouseLeave or an unhover restores
        /// ToolTipText.
        /// </summary>
        private void OptionallyShowTextAsToolTip()
        {
            if (string.IsNullOrEmpty(this.ActualToolTipText) && !string.IsNullOrEmpty(this.Text))
            {
                Font font = (this.Font != null) ? this.Font : this.ListBox.Font;
                Size textSize = TextRenderer.MeasureText(this.Text, font);
                int requiedWidth = this.LeftMargin + textSize.Width;
                if (this.Image != null)
                {
                    requiedWidth += this.Image.Width + 2;
                }
                requiedWidth += SystemInformation.VerticalScrollBarWidth;
                if (requiedWidth > this.ListBox.Width)
                {
                    this.ActualToolTipText = this.Text;
                }
            }
        }

        protected virtual void DrawItemBackground(DrawItemEventArgs e)
        {
            using (Brush brush = new SolidBrush(e.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        /// <summary>
        /// The image is centered vertically at the left margin, and the text starts 1 pixel after
        /// it, also centered using the font height.
        /// </summary>
        protected virtual void DrawItemForeground(DrawItemEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            int itemLeft = bounds.Left + this.LeftMargin;
            int itemTop = bounds.Top;

            Color foreColor;
            if (this.m_ForeColor.IsEmpty) { foreColor = e.ForeColor; }
            else { foreColor = this.ForeColor; }

            // draw image:
            if (this.Image != null)
            {
                Size imageSize = Image.Size;
                int imageTop = itemTop + (e.Bounds.Height - (imageSize.Height)) / 2;
                Rectangle r = new Rectangle(itemLeft, imageTop, Image.Width, Image.Height);
                // Saved relative to the row so later hit tests can use item coordinates.
                this.RecentImageLocation = new Rectangle(itemLeft - e.Bounds.Left, imageTop - e.Bounds.Top, Image.Width, Image.Height);
                e.Graphics.DrawImage(this.Image, r);
                itemLeft += (imageSize.Width + 1);
            }
            else
            {
                this.RecentImageLocation = Rectangle.Empty;
            }

            // draw text:
            if (!string.IsNullOrEmpty(this.Text))
            {
                // The item's own font wins over the list box font passed in the event.
                Font font = (this.Font == null) ? e.Font : this.Font;
                int textTop = itemTop + (e.Bounds.Height - (font.Height)) / 2;

                using (Brush brush = new SolidBrush(foreColor))
                {
                    e.Graphics.DrawString(this.Text, font, brush, (float)itemLeft, (float)textTop);
                }
            }
        }

        /// <summary>
        /// Layout is recomputed on every paint from the current bounds, so hit-testing uses the
        /// geometry of the last paint.
        /// </summary>
        protected virtual void DrawItemTailControls(DrawItemEventArgs e)
        {
            if (m_TailControls != null)
            {
                if (this.Image == null && string.IsNullOrEmpty(this.Text))
                {
                    ComputeInverseControlLocations(e.Bounds.X, e.Bounds.Height);
                }
                else
                {
                    ComputeControlLocations(e.Bounds.Width, e.Bounds.Height);
                }
                foreach (RichListBoxItemControl tailControl in this.TailControls)
                {
                    tailControl.DrawTo(e.Graphics, e.Bounds.Left, e.Bounds.Top);
                }
            }
        }

        protected virtual void DrawFocus(DrawItemEventArgs e)
        {
            ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
        }

        #region IRichListBoxItem Members

        public RichListBox ListBox
        {
            get { return this.m_ListBox; }
            set { this.m_ListBox = value; }
        }

        public bool IsGroupOpen
        {
            get { return m_IsOpen; }
            set
            {
                // Same-value assignments return early, so neither the list box call nor the event
                // happens.
                if (m_IsOpen == value) { return; }
                m_IsOpen = value;
                if (m_ListBox != null)
                {
                    // The list box is called first, and OnIsGroupOpenChanged runs after it
                    // returns, so overrides and IsGroupOpenChanged handlers come after the list
                    // box call.
                    if (m_IsOpen) { m_ListBox.OpenGroup((IRichListBoxItem)this); }
                    else { m_ListBox.CloseGroup((IRichListBoxItem)this); }
                }
                OnIsGroupOpenChanged(EventArgs.Empty);
            }
        }

        // private event dispatcher
        private event EventHandler m_IsGroupOpenChanged;

        // msg dispatcher
        protected virtual void OnIsGroupOpenChanged(EventArgs e)
        {
            this.m_IsGroupOpenChanged?.Invoke(this, e);
        }

        public event EventHandler IsGroupOpenChanged
        {
            add { this.m_IsGroupOpenChanged += value; }
            remove { this.m_IsGroupOpenChanged -= value; }
        }

        /// <summary>
        /// Width fills the client area. Height is the item font, or else the list box font, plus 2,
        /// raised to image height plus 2 and then to MaxControlHeight. For example, a 13 pixel
        /// font, a 16 pixel image and controls 20 high give 15, then 18, then 24. Without a list
        /// box the arguments are left unchanged.
        /// </summary>
        public virtual void MeasureItem(MeasureItemEventArgs e)
        {
            if (this.ListBox == null) { return; }

            e.ItemWidth = this.ListBox.ClientSize.Width;

            int itemHeight = this.ListBox.Font.Height + 2;
            if (this.Font != null) { itemHeight = this.Font.Height + 2; }
            if (this.Image != null)
            {
                if (itemHeight < (this.Image.Height + 2)) { itemHeight = this.Image.Height + 2; }
            }

            int controlHeight = this.MaxControlHeight;
            if (itemHeight < controlHeight) { itemHeight = controlHeight; }

            e.ItemHeight = itemHeight;
        }

        /// <summary>
        /// Order matters: the background covers the row first and the focus rectangle is drawn
        /// last, over everything. Nothing is painted without a list box.
        /// </summary>
        public virtual void DrawItem(DrawItemEventArgs e)
        {
            if (this.ListBox == null) { return; }

            DrawItemBackground(e);
            DrawItemForeground(e);
            DrawItemTailControls(e);

            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                this.DrawFocus(e);
            }
        }

        public IList<IRichListBoxItem> SubItems
        {
            get
            {
                if (m_SubItems == null)
                {
                    m_SubItems = new List<IRichListBoxItem>();
                }
                return m_SubItems;
            }
            set
            {
                // Closing first sends the list box a CloseGroup while the old items are still
                // present. The contents are then replaced, with null just clearing, and reopening
                // sends OpenGroup with the new items, but only if the group was open before.
                bool needOpen = this.IsGroupOpen;
                this.IsGroupOpen = false;
                this.SubItems.Clear();
                if (value != null)
                {
                    foreach (IRichListBoxItem item in value)
                    {
                        this.SubItems.Add(item);
                    }
                }
                this.IsGroupOpen = needOpen;
            }
        }

        public virtual object Tag
        {
            get { return this.m_Tag; }
            set { this.m_Tag = value; }
        }

        /// <summary>
        /// Returns true when hover moved, so the caller repaints the row; the tool tip check runs
        /// on every move.
        /// </summary>
        public virtual bool MouseMove(int x, int y)
        {
            bool changed = false;
            if (m_TailControls != null)
            {
                int foundIndex = FindControlAt(x, y);
                changed = HoverControl(foundIndex);
            }
            OptionallyShowTextAsToolTip();
            return changed; // to repaint the item.
        }

        /// <summary>
        /// Restores the configured tool tip and drops hover; true means the row needs a repaint.
        /// </summary>
        public virtual bool MouseLeave()
        {
            this.ActualToolTipText = this.ToolTipText;
            return (m_TailControls != null) ? UnhoverControl() : false; // to repaint the item.
        }

        /// <summary>
        /// Hover is updated to the clicked point first. A disabled control counts as no control, so
        /// its click is reported as an item click. Two clicks select the double-click action, while
        /// other buttons leave None and raise nothing. The return value only reports a hover
        /// change.
        /// </summary>
        public virtual bool MouseClick(int x, int y, MouseEventArgs e)
        {
            int foundIndex = FindControlAt(x, y);
            bool changed = HoverControl(foundIndex);

            RichListBoxItemControl clickedButton = null;
            if (IsValidTailControlIndex(foundIndex))
            {
                clickedButton = this.TailControls[foundIndex];
                if (!clickedButton.Enabled) { clickedButton = null; }
            }

            RichListBoxItemEventArgs.ActionType type = RichListBoxItemEventArgs.ActionType.None;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (e.Clicks == 2)
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemLeftDoubleClicked :
                            RichListBoxItemEventArgs.ActionType.ControlLeftDoubleClicked;
                    }
                    else
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemLeftClicked :
                            RichListBoxItemEventArgs.ActionType.ControlLeftClicked;
                    }
                    break;
                case MouseButtons.Middle:
                    if (e.Clicks == 2)
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemMiddleDoubleClicked :
                            RichListBoxItemEventArgs.ActionType.ControlMiddleDoubleClicked;
                    }
                    else
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemMiddleClicked :
                            RichListBoxItemEventArgs.ActionType.ControlMiddleClicked;
                    }
                    break;
                case MouseButtons.Right:
                    if (e.Clicks == 2)
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemRightDoubleClicked :
                            RichListBoxItemEventArgs.ActionType.ControlRightDoubleClicked;
                    }
                    else
                    {
                        type = (clickedButton == null) ?
                            RichListBoxItemEventArgs.ActionType.ItemRightClicked :
                            RichListBoxItemEventArgs.ActionType.ControlRightClicked;
                    }
                    break;
            }

            if (type != RichListBoxItemEventArgs.ActionType.None)
            {
                // Carries the control or null, the original mouse arguments and the row-relative
                // point, which subclasses can hit-test against their own painted areas.
                RichListBoxItemEventArgs eventArgs = new RichListBoxItemEventArgs(this, clickedButton, type, e, x, y);
                this.OnItemClicked(eventArgs);
            }
            return changed; // to repaint the item.
        }

        /// <summary>
        /// Wraps the key in item key arguments holding the list box and this item, raises
        /// KeyAction, and returns the Handled value the handlers leave.
        /// </summary>
        public virtual bool KeyDown(KeyEventArgs e)
        {
            RichListBoxItemKeyEventArgs eventArgs = new RichListBoxItemKeyEventArgs(e, this.ListBox, this);
            this.OnKeyAction(eventArgs);
            bool handled = eventArgs.Handled;
            return handled;
        }

        public virtual Cursor GetCursor(int x, int y)
        {
            int foundindex = FindControlAt(x, y);
            // With no tail controls, FindControlAt returns -1, so TailControls is never indexed
            // here.
            if ((foundindex >= 0) && (this.TailControls[foundindex].Enabled)) { return Cursors.Hand; }
            return Cursors.Default;
        }

        #endregion

        #region menu

        /// <summary>
        /// Returns no menu unless a subclass overrides it.
        /// </summary>
        public virtual ContextMenuStrip ContextMenu => null;

        #endregion

        #region drag and drop

        public virtual bool InitiateDragDrop()
        {
            return false;
        }

        #endregion

        #region event ButtonClicked

        // private event dispatcher
        private event EventHandler<RichListBoxItemEventArgs> m_ItemClicked;

        // msg dispatcher.
        protected virtual void OnItemClicked(RichListBoxItemEventArgs e)
        {
            this.m_ItemClicked?.Invoke(this, e);
        }

        // public usr callback registration
        public event EventHandler<RichListBoxItemEventArgs> ButtonClicked
        {
            add { this.m_ItemClicked += value; }
            remove { this.m_ItemClicked -= value; }
        }

        #endregion

        #region event KeyAction

        // private event dispatcher
        private event EventHandler<RichListBoxItemKeyEventArgs> m_KeyAction;

        // msg dispatcher
        protected virtual void OnKeyAction(RichListBoxItemKeyEventArgs e)
        {
            this.m_KeyAction?.Invoke(this, e);
        }

        // public usr callback registration
        public event EventHandler<RichListBoxItemKeyEventArgs> KeyAction
        {
            add { this.m_KeyAction += value; }
            remove { this.m_KeyAction -= value; }
        }

        #endregion

        #region event SelectedChanged

        // private event dispatcher
        private event EventHandler<RichListBoxItemEventArgs> m_SelectedChanged;

        // msg dispatcher.
        protected virtual void OnSelectedChanged(RichListBoxItemEventArgs e)
        {
            this.m_SelectedChanged?.Invoke(this, e);
        }

        // public usr callback registration
        public event EventHandler<RichListBoxItemEventArgs> SelectedChanged
        {
            add { this.m_SelectedChanged += value; }
            remove { this.m_SelectedChanged -= value; }
        }

        #endregion

        #region event FontChanged

        // private event dispatcher
        private event EventHandler m_FontChanged;

        // msg dispatcher.
        protected virtual void OnFontChanged(EventArgs e)
        {
            this.m_FontChanged?.Invoke(this, e);
        }

        // public usr callback registration
        public event EventHandler FontChanged
        {
            add { this.m_FontChanged += value; }
            remove { this.m_FontChanged -= value; }
        }

        #endregion

    }
}
