/*
 * Draws a list box whose rows each show a check box, an optional image from ImageList and text,
 * and lets the user toggle an item's IsChecked by mouse or the space key. PaintItem and
 * CalculateAutoScrollMinSizeWidth lay out each row the same way: check box, then image, then text.
 * GetState turns an item's check value, the Enabled flag and the hover index kept by OnMouseMove
 * into a CheckBoxState. Mouse clicks and the space key both go through HandleCheckChangeRequest,
 * which asks CanChangeCheck, flips the item, repaints its row and raises ItemChecked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Mivotor.Common.Controls
{
    public class CheckedListBox : CustomListBox
    {
        private const int CheckBoxRightMargin = 3;
        private const int CheckBoxLeftMargin = 2;

        public event EventHandler<ListBoxItemCheckedEventArgs> ItemChecked;

        /// <summary>
        /// Gets or sets a value that determines whether when an item is clicked will toggle the CheckState of the item.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool CheckOnItemClick { get; set; }
        /// <summary>
        /// Created on first read of Items, so the wrapper over the base list box's items is built
        /// at most once.
        /// </summary>
        private IList<ICheckedListBoxItem> m_Items;
        /// <summary>
        /// These are the items that are displayed in this list box
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<ICheckedListBoxItem> Items
        {
            get
            {
                return m_Items ?? (m_Items = new ItemList<ICheckedListBoxItem>(this));
            }
        }

        /// <summary>
        /// Index of the item whose check box is under the mouse, or -1 when there is none; GetState
        /// uses it to pick the Hot glyph.
        /// </summary>
        private int m_CheckBoxHover = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public CheckedListBox()
        {
        }

        /// <summary>
        /// Calculate the minimum width required to display all objects on one line.
        /// </summary>
        /// <param name="args">Paint event arguments should contain a graphics object.</param>
        /// <returns>Minimum width of the list.</returns>
        protected override int CalculateAutoScrollMinSizeWidth(PaintEventArgs args)
        {
            // With no items, the visible client width is used, so no horizontal scroll range is
            // added.
            if (Items.Count == 0)
            {
                return ClientRectangle.Width;
            }

            int minWidth = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                ICheckedListBoxItem item = Items[i];
                Rectangle rect = GetItemRectangle(i);
                CheckBoxState state = GetState(i);
                Size checkBoxPradding = CheckBoxRenderer.GetGlyphSize(args.Graphics, state);
                Point point = GetCheckBoxLocation(rect, args.Graphics, state);
                // Uses the same check-box width as PaintItem: a 2 px left margin, a 13 px glyph
                // and a 3 px right margin give 18.
                int checkBoundsWidth = point.X - rect.X + checkBoxPradding.Width + CheckBoxRightMargin;
                int imageWidth = 0;
                if (item.ImageIndex >= 0 && ImageList.Images.Count > item.ImageIndex)
                {
                    Image image = ImageList.Images[item.ImageIndex];
                    imageWidth = image.Width;
                }

                // Each row needs its text, image and check-box widths side by side, and the widest
                // row sets the minimum.
                int width = TextRenderer.MeasureText(args.Graphics, item.Text, Font).Width + imageWidth + checkBoundsWidth;
                minWidth = Math.Max(width, minWidth);
            }

            return minWidth;
        }

        /// <summary>
        /// Paint Item
        /// </summary>
        /// <param name="itemArgs">contains the bounds of the item itself, the overall bounds of the control, and the graphics object to paint the item.</param>
        protected override void PaintItem(PaintItemArgs itemArgs)
        {
            var g = itemArgs.Graphics;
            if (itemArgs.Index < 0 || itemArgs.Index >= Items.Count)
            {
                return;
            }

            ICheckedListBoxItem item = Items[itemArgs.Index];

            // Selection is ignored when SelectionMode is None, so such rows get neither the
            // highlight fill nor the highlight text color.
            var selected = SelectedIndices.Contains(itemArgs.Index) && SelectionMode != SelectionMode.None;
            if (selected && Enabled)
            {
                using (SolidBrush backBrush = new SolidBrush(HighlightColor))
                {
                    g.FillRectangle(backBrush, itemArgs.Bounds);
                }
            }

            int checkBoundsWidth = 0;
            CheckBoxState state = GetState(itemArgs.Index);
            Size size = CheckBoxRenderer.GetGlyphSize(g, state);
            Point point = GetCheckBoxLocation(itemArgs.Bounds, g, state);
            // Without visual styles, the CheckBoxState is mapped to a flat ButtonState; the three
            // Checked states add Checked, and a disabled control adds Inactive; hover gives no
            // separate look here.
            if (!VisualStyleRenderer.IsSupported)
            {
                var buttonState = ButtonState.Flat;
                switch (state)
                {
                    case CheckBoxState.CheckedNormal:
                    case CheckBoxState.CheckedHot:
                    case CheckBoxState.CheckedDisabled:
                        buttonState |= ButtonState.Checked;
                        break;
                }

                if (!Enabled)
                {
                    buttonState |= ButtonState.Inactive;
                }

                ControlPaint.DrawCheckBox(g, point.X, point.Y, size.Width, size.Height, buttonState);
            }
            else
            {
                CheckBoxRenderer.DrawCheckBox(g, point, state);
            }

            // Row-relative x where the image, or the text if there is no image, starts.
            checkBoundsWidth = (point.X + size.Width) - itemArgs.Bounds.X + CheckBoxRightMargin;

            int imageWidth = 0;
            if (item.ImageIndex >= 0 && ImageList.Images.Count > item.ImageIndex)
            {
                Image image = ImageList.Images[item.ImageIndex];
                Rectangle drawImageRect;
                // For ItemHeight 20 and an image 16 high, 10 >= 8, so the image is drawn at its
                // own size 2 px below the row top.
                if ((ItemHeight / 2) >= (image.Height / 2))
                {
                    // Center the image in the item rectangle.
                    drawImageRect = new Rectangle(
                        checkBoundsWidth + itemArgs.Bounds.X,
                        itemArgs.Bounds.Y + ((ItemHeight / 2) - (image.Height / 2)),
                        image.Width,
                        itemArgs.Bounds.Height);

                    g.DrawImageUnscaled(image, drawImageRect);
                }
                else
                {                    
                    // Default, just draws the image with the top left corner staying aligned. 
                    drawImageRect = new Rectangle(
                        checkBoundsWidth + itemArgs.Bounds.X,
                        itemArgs.Bounds.Y,
                        image.Width,
                        itemArgs.Bounds.Height);

                    g.DrawImage(ImageList.Images[item.ImageIndex], drawImageRect);
                }

                imageWidth = drawImageRect.Width;
            }

            Color fontColor;
            // A disabled control always uses gray text; otherwise an item implementing
            // ISupportListBoxItemColors supplies its own normal and highlight colors.
            if (!Enabled)
            {
                fontColor = Color.Gray;
            }
            else
            {
                var itemColors = item as ISupportListBoxItemColors;
                if (itemColors != null)
                {
                    fontColor = selected ? itemColors.HighlightTextColor : itemColors.TextColor;
                }
                else
                {
                    fontColor = selected ? HighlightTextColor : ForeColor;
                }
            }

            // The text starts after the check box and the image.
            var textBounds = new Rectangle(itemArgs.Bounds.X + imageWidth + checkBoundsWidth, itemArgs.Bounds.Y, itemArgs.Bounds.Width - imageWidth, itemArgs.Bounds.Height);
            // NoPrefix keeps an '&' in the text from being drawn as a mnemonic underline.
            TextRenderer.DrawText(g, item.Text, Font, textBounds, fontColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);

            // The focus rectangle surrounds the whole row, and only while the control has focus.
            if (Focused && itemArgs.Index == FocusIndex)
            {
                var focusBounds = new Rectangle(itemArgs.Bounds.X, itemArgs.Bounds.Y, itemArgs.Bounds.Width, itemArgs.Bounds.Height);
                ControlPaint.DrawFocusRectangle(g, focusBounds);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Stays -1 unless the pointer is inside the hovered item's check-box rectangle.
            int controlHover = -1;
            var pt = new Point(e.X, e.Y);
            int item = IndexFromPoint(pt);
            if (item >= 0 && item < Items.Count)
            {
                Rectangle check = GetCheckBoxRectangle(item);
                if (check.Contains(e.Location))
                {
                    controlHover = item;
                }

                // Only when the hovered check box changes are the old and new check-box areas
                // invalidated, so they repaint with the normal or Hot glyph.
                if (controlHover != m_CheckBoxHover)
                {
                    if (m_CheckBoxHover >= 0 && m_CheckBoxHover < Items.Count)
                    {
                        var previous = GetCheckBoxRectangle(m_CheckBoxHover);
                        Invalidate(previous);
                    }

                    m_CheckBoxHover = controlHover;
                    Invalidate(check);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                int item = IndexFromPoint(e.Location);
                if (item >= 0)
                {
                    Rectangle rectItem = GetItemRectangle(item);
                    Rectangle check = GetCheckBoxRectangle(item);
                    // A left click on the check box always asks for a toggle; a click anywhere
                    // else in the row does so only when CheckOnItemClick is set.
                    if ((CheckOnItemClick && rectItem.Contains(e.Location)) || check.Contains(e.Location))
                    {
                        HandleCheckChangeRequest(item, rectItem);
                    }
                }
            }
        }

        /// <summary>
        /// Shared default that allows every change.
        /// </summary>
        private static readonly Func<int, CheckState, bool> m_DefaultCanChangeCheck = (index, state) => true;
        private Func<int, CheckState, bool> m_CanChangeCheck;

        /// <summary>
        /// True to allow a user to change the check state of the item.  The two paramaters are the index and the requested check state.
        /// </summary>
        public Func<int, CheckState, bool> CanChangeCheck
        {
            // Setting null brings back the default, so the getter never returns null.
            get { return m_CanChangeCheck ?? m_DefaultCanChangeCheck; }
            set { m_CanChangeCheck = value; }
        }

        private void HandleCheckChangeRequest(int index, Rectangle itemRect)
        {
            ICheckedListBoxItem item = Items[index];
            // The callback receives the state the item would move to, not its current one.
            if (CanChangeCheck(index, item.IsChecked ? CheckState.Unchecked : CheckState.Checked))
            {
                // The item is changed before ItemChecked is raised, so handlers see the new value.
                item.IsChecked = !item.IsChecked;
                Invalidate(itemRect);
                OnItemChecked(new ListBoxItemCheckedEventArgs(item));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            // Space, with or without Shift or Control, toggles the selected item, but only in
            // SelectionMode.One with a valid SelectedIndex; other keys and modes go to the base
            // class.
            switch (keyData)
            {
                case Keys.Space:
                case Keys.Space | Keys.Shift:
                case Keys.Space | Keys.Control:
                    int index = SelectedIndex;
                    if (SelectionMode == SelectionMode.One && index >= 0 && index < Items.Count)
                    {
                        Rectangle rect = GetItemRectangle(index);
                        HandleCheckChangeRequest(index, rect);
                        handled = true;
                    }
                    break;
            }

            // Returning true stops the base class from also processing the space key it handled.
            return handled || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Get the current CheckBoxState of the given item
        /// </summary>
        /// <param name="index">Item index</param>
        /// <returns>The current CheckBoxState value for the item</returns>
        private CheckBoxState GetState(int index)
        {
            // Callers must pass a valid index, since an out-of-range one throws.
            if (index < 0 || index >= Items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            ICheckedListBoxItem item = Items[index];
            CheckBoxState result;
            // Disabled wins over hover: a disabled control always gets a Disabled state, even for
            // the hovered index.
            if (Enabled)
            {
                if (index == m_CheckBoxHover)
                {
                    result = item.IsChecked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
                }
                else
                {
                    result = item.IsChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
                }
            }
            else
            {
                result = item.IsChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
            }

            return result;
        }

        protected static Point GetCheckBoxLocation(Rectangle rect, Graphics g, CheckBoxState state)
        {
            Size checkBoxSize = CheckBoxRenderer.GetGlyphSize(g, state);
            // The glyph sits 2 px from the row's left edge and is centered vertically: a 20 px row
            // and a 13 px glyph give |20 - 13| / 2 = 3, so rect.Y + 3.
            return new Point(rect.X + CheckBoxLeftMargin, Math.Abs(rect.Height - checkBoxSize.Height) / 2 + rect.Y);
        }

        /// <summary>
        /// The checkbox bounds when drawn.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected Rectangle GetCheckBoxRectangle(int index)
        {
            // A Graphics object is created and disposed on each call to measure the glyph, and
            // this method runs on every mouse move over an item.
            using (Graphics g = CreateGraphics())
            {
                CheckBoxState state = GetState(index);
                Rectangle itemRect = GetItemRectangle(index);
                Point point = GetCheckBoxLocation(itemRect, g, state);
                Size checkBoxSize = CheckBoxRenderer.GetGlyphSize(g, state);
                return new Rectangle(point, checkBoxSize);
            }
        }

        protected void OnItemChecked(ListBoxItemCheckedEventArgs args)
        {
            // Copying the delegate to a local means it cannot turn null between the check and the
            // call.
            var handler = ItemChecked;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }

    public class ListBoxItemCheckedEventArgs : EventArgs
    {
        public ListBoxItemCheckedEventArgs(ICheckedListBoxItem item)
        {
            AffectedItem = item;
        }

        public ICheckedListBoxItem AffectedItem { get; private set; }
    }
}
