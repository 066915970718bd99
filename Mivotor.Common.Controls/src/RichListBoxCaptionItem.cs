/*
 * Caption row for a rich list box that opens and closes a group of sub-items. In tree style the
 * toggle icon is the item's own Image and a left click on it toggles. Otherwise a tail button,
 * created on first measure, carries the icon and a left click on that button toggles. State
 * changes go through the base IsGroupOpen setter, and the OnIsGroupOpenChanged override swaps the
 * icon to match: an open group shows CloseGroupImage, a closed one OpenGroupImage. Left and Right
 * arrows and a left double-click on the row also toggle, and the row is painted as a white-to-blue
 * gradient with black text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms.VisualStyles;

namespace Mivotor.Common.Controls
{
    public class RichListBoxCaptionItem : RichListBoxItem
    {
        public RichListBoxCaptionItem() : base() { }

        /// <summary>
        /// treeStyle fixes the toggle presentation for the item's lifetime; m_TreeStyle is set only
        /// in constructors.
        /// </summary>
        public RichListBoxCaptionItem(bool treeStyle)
            : base()
        {
            this.m_TreeStyle = treeStyle;
        }

        public RichListBoxCaptionItem(string text) : base(text) { }

        public RichListBoxCaptionItem(string text, bool treeStyle)
            : base(text)
        {
            this.m_TreeStyle = treeStyle;
        }

        /// <summary>
        /// Not tree style, so the given image stays the row's icon and the toggle goes on a
        /// separate tail button.
        /// </summary>
        public RichListBoxCaptionItem(string text, Image image)
            : base(text, image)
        {
        }

        /// <summary>
        /// Default icons are loaded from resources on first access and then shared by every caption
        /// item.
        /// </summary>
        private static Image m_OpenGroupDefaultImage;
        private static Image m_CloseGroupDefaultImage;
        private static Image m_OpenTreeDefaultImage;
        private static Image m_CloseTreeDefaultImage;

        public static Image OpenGroupDefaultImage
        {
            get
            {
                if (m_OpenGroupDefaultImage == null)
                {
                    m_OpenGroupDefaultImage = global::Mivotor.Common.Controls.Properties.Resources.Group_Open_16x16;
                }
                return m_OpenGroupDefaultImage;
            }
        }

        public static Image CloseGroupDefaultImage
        {
            get
            {
                if (m_CloseGroupDefaultImage == null)
                {
                    m_CloseGroupDefaultImage = global::Mivotor.Common.Controls.Properties.Resources.Group_Close_16x16;
                }
                return m_CloseGroupDefaultImage;
            }
        }

        public static Image OpenTreeDefaultImage
        {
            get
            {
                if (m_OpenTreeDefaultImage == null)
                {
                    m_OpenTreeDefaultImage = global::Mivotor.Common.Controls.Properties.Resources.VistaClosedFolder;
                }
                return m_OpenTreeDefaultImage;
            }
        }

        public static Image CloseTreeDefaultImage
        {
            get
            {
                if (m_CloseTreeDefaultImage == null)
                {
                    m_CloseTreeDefaultImage = global::Mivotor.Common.Controls.Properties.Resources.VistaOpenFolder;
                }
                return m_CloseTreeDefaultImage;
            }
        }

        private Image m_OpenGroupImage;
        /// <summary>
        /// Falls back to the tree or group default on first read and caches it; assigning null
        /// makes the next read pick the default again. A newly assigned image appears only when the
        /// next open or close swaps the icon.
        /// </summary>
        public Image OpenGroupImage
        {
            get
            {
                if (m_OpenGroupImage == null)
                {
                    m_OpenGroupImage = this.m_TreeStyle ? OpenTreeDefaultImage : OpenGroupDefaultImage;
                }
                return m_OpenGroupImage;
            }
            set { m_OpenGroupImage = value; }
        }

        private Image m_CloseGroupImage;
        public Image CloseGroupImage
        {
            get
            {
                if (m_CloseGroupImage == null)
                {
                    m_CloseGroupImage = this.m_TreeStyle ? CloseTreeDefaultImage : CloseGroupDefaultImage;
                }
                return m_CloseGroupImage;
            }
            set { m_CloseGroupImage = value; }
        }

        private RichListBoxItemButton m_GroupButton;
        private bool m_TreeStyle;

        /// <summary>
        /// Swaps the icon right away, then sets IsGroupOpen; when the state really changes, the
        /// setter also notifies the list box and OnIsGroupOpenChanged re-checks the icon, finding
        /// it already set. In group style with no button yet, only the state changes;
        /// CreateGroupButton later reads the state to pick the icon.
        /// </summary>
        public void OpenGroup()
        {
            if (this.m_TreeStyle)
            {
                if (this.Image != this.CloseGroupImage)
                {
                    this.Image = this.CloseGroupImage;
                    this.Invalidate();
                }
            }
            else
            {
                if (this.m_GroupButton != null && this.m_GroupButton.EnabledImage != this.CloseGroupImage)
                {
                    this.m_GroupButton.EnabledImage = this.CloseGroupImage;
                    this.Invalidate();
                }
            }
            this.IsGroupOpen = true;
        }

        /// <summary>
        /// Mirror of OpenGroup: shows OpenGroupImage and marks the group closed.
        /// </summary>
        public void CloseGroup()
        {
            if (this.m_TreeStyle)
            {
                if (this.Image != this.OpenGroupImage)
                {
                    this.Image = this.OpenGroupImage;
                    this.Invalidate();
                }
            }
            else
            {
                if (this.m_GroupButton != null && this.m_GroupButton.EnabledImage != this.OpenGroupImage)
                {
                    this.m_GroupButton.EnabledImage = this.OpenGroupImage;
                    this.Invalidate();
                }
            }
            this.IsGroupOpen = false;
        }

        /// <summary>
        /// Flips the state through the setter, which notifies the list box and triggers the icon
        /// swap.
        /// </summary>
        public void OpenCloseGroup()
        {
            this.IsGroupOpen = !this.IsGroupOpen;
        }

        // msg dispatcher
        protected override void OnIsGroupOpenChanged(EventArgs e)
        {
            // The base raises IsGroupOpenChanged first, so handlers run before the icon is swapped
            // and repainted.
            base.OnIsGroupOpenChanged(e);
            // Open shows CloseGroupImage and closed shows OpenGroupImage, the same pairing as
            // OpenGroup and CloseGroup.
            Image image = this.IsGroupOpen ? this.CloseGroupImage : this.OpenGroupImage;

            if (this.m_TreeStyle)
            {
                // Invalidate runs only when the icon actually differs, so a repeated notification
                // causes no extra repaint.
                if (this.Image != image)
                {
                    this.Image = image;
                    this.Invalidate();
                }
            }
            else
            {
                if (this.m_GroupButton != null && this.m_GroupButton.EnabledImage != image)
                {
                    this.m_GroupButton.EnabledImage = image;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Runs before painting, so this is where tree style gets its initial icon when none was
        /// given and group style gets its button. The button then counts toward the base height
        /// through MaxControlHeight.
        /// </summary>
        public override void MeasureItem(MeasureItemEventArgs e)
        {
            if (this.m_TreeStyle)
            {
                if (this.Image == null)
                {
                    if (this.IsGroupOpen)
                    {
                        this.Image = this.CloseGroupImage;
                    }
                    else
                    {
                        this.Image = this.OpenGroupImage;
                    }
                }
            }
            else
            {
                if (this.m_GroupButton == null)
                {
                    this.CreateGroupButton();
                }
            }

            base.MeasureItem(e);
            // Four extra pixels over a normal item. For example, a 13 pixel font and a 16 pixel
            // icon give max(15, 18) = 18 in the base, then 22 here. Without a list box the base
            // leaves the height untouched and the 4 pixels are still added.
            e.ItemHeight += 4;
        }

        protected override void DrawItemBackground(DrawItemEventArgs e)
        {
            Color colorStart = Color.FromArgb(255, 255, 255);
            // Vertical gradient from white at the top to light blue; a selected row ends in orange
            // instead.
            Color colorEnd = Color.FromArgb(197, 222, 255);

            if ((e.State & DrawItemState.Selected) != 0)
            {
                colorEnd = Color.Orange;
            }

            using (Brush brush = new LinearGradientBrush(e.Bounds, colorStart, colorEnd, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            using (Pen border = new Pen(Color.FromArgb(101, 147, 207)))
            {
                // Width and height are reduced by one because DrawRectangle outlines one pixel
                // past its size, which would push the right and bottom edges outside the row.
                Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                e.Graphics.DrawRectangle(border, r);
            }
        }

        /// <summary>
        /// Same layout as the base foreground, but the text is always black, ignoring ForeColor and
        /// the event's fore color.
        /// </summary>
        protected override void DrawItemForeground(DrawItemEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            int itemLeft = bounds.Left + this.LeftMargin;
            int itemTop = bounds.Top;

            // draw image:
            if (this.Image != null)
            {
                Size imageSize = Image.Size;
                int imageTop = itemTop + (e.Bounds.Height - (imageSize.Height)) / 2;
                Rectangle r = new Rectangle(itemLeft, imageTop, Image.Width, Image.Height);
                // Stored relative to the row's top-left corner; GetCursor and OnItemClicked test
                // mouse points against it, so it reflects the last paint.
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
                Font font = (this.Font == null) ? e.Font : this.Font;
                int textTop = itemTop + (e.Bounds.Height - (font.Height)) / 2;
                e.Graphics.DrawString(this.Text, font, System.Drawing.Brushes.Black, (float)itemLeft, (float)textTop);
            }
        }

        /// <summary>
        /// Left closes and Right opens, but only when that changes the state; the key is then
        /// marked handled, its key press suppressed, and true returned. Any other key, or an arrow
        /// that changes nothing, goes to the base, which raises KeyAction. If Handled was already
        /// true on entry, the base is skipped and false is returned.
        /// </summary>
        public override bool KeyDown(KeyEventArgs e)
        {
            bool changed = false;
            if (e.KeyCode == Keys.Left)
            {
                if (this.IsGroupOpen)
                {
                    this.CloseGroup();
                    changed = true;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!this.IsGroupOpen)
                {
                    this.OpenGroup();
                    changed = true;
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            if (e.Handled) { return changed; }
            else { return base.KeyDown(e); }
        }

        /// <summary>
        /// Shows a hand over the last painted image area in either style; elsewhere the base gives
        /// a hand over enabled tail controls.
        /// </summary>
        public override Cursor GetCursor(int x, int y)
        {
            if (!this.RecentImageLocation.IsEmpty)
            {
                if (this.RecentImageLocation.Contains(x, y))
                {
                    return Cursors.Hand;
                }
            }
            return base.GetCursor(x, y);
        }

        /// <summary>
        /// Decides whether to toggle before the base raises ButtonClicked, so handlers already see
        /// the new state.
        /// </summary>
        protected override void OnItemClicked(RichListBoxItemEventArgs e)
        {
            bool openclosegroup = false;
            if (this.m_TreeStyle)
            {
                // An empty location means no image was painted, so there is nothing to hit.
                if (!this.RecentImageLocation.IsEmpty)
                {
                    if (e.Action == RichListBoxItemEventArgs.ActionType.ItemLeftClicked)
                    {
                        if (this.RecentImageLocation.Contains(e.X, e.Y))
                        {
                            openclosegroup = true;
                        }
                    }
                }   
            }
            else
            {
                // The base reports a disabled button's click as an item click, so a disabled group
                // button never matches here. A double-click on the button arrives as
                // ControlLeftDoubleClicked and does not match either.
                if ((e.Action == RichListBoxItemEventArgs.ActionType.ControlLeftClicked) && (e.Control == (RichListBoxItemControl)(this.m_GroupButton)))
                {
                    openclosegroup = true;
                }
            }

            // A left double-click on the row outside any enabled control toggles in both styles.
            if (e.Action == RichListBoxItemEventArgs.ActionType.ItemLeftDoubleClicked)
            {
                openclosegroup = true;
            }

            if (openclosegroup) { this.OpenCloseGroup(); }
            base.OnItemClicked(e);
        }

        /// <summary>
        /// Builds the group-style toggle with the icon for the current state and hover colors, then
        /// appends it to TailControls. The base layout places it and counts its height.
        /// </summary>
        private void CreateGroupButton()
        {
            this.m_GroupButton = new RichListBoxItemButton();
            this.m_GroupButton.EnabledImage = (this.IsGroupOpen ? this.CloseGroupImage : this.OpenGroupImage);
            this.m_GroupButton.FrameColorHovered = Color.Blue;
            this.m_GroupButton.BackgroundColorHovered = Color.Orange;
            this.TailControls.Add(this.m_GroupButton);
        }

    }

}
