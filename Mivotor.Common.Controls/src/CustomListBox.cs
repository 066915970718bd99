/*
 * Implements a user-painted, scrollable list control over a BindingList of IListBoxItem rows, with
 * single, simple-multi and extended-multi selection driven by mouse and keyboard. Selection state
 * is kept in three places that move together: the SelectedIndexCollection's inner list,
 * m_SelectedIndex (the highest selected index in the multi modes) and m_FocusIndex (the row that
 * gets the focus rectangle). Input handlers first rewrite the index set through a Handle*Selection
 * helper, which uses the Internal collection methods while m_RaiseIndexChanged is false. They then
 * call SetSelectedIndex to derive SelectedIndex and focus, and finish with EnsureVisible and
 * Invalidate. Mouse gestures snapshot the selection on button down and raise SelectedIndexChanged
 * once on button up if anything differs, while keyboard handlers raise it as they go. Painting
 * recomputes AutoScrollMinSize from the widest item and the item count, then draws each row at
 * ItemHeight times its index, offset by AutoScrollPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// UI control that displays items in a selectable list
    /// </summary>
    public class CustomListBox : ScrollableControl
    {
        #region Static Constants and Fields

        /// <summary>
        /// Win32 key-down message id; ProcessCmdKey checks it together with WM_SYSKEYDOWN before
        /// treating keyData as a navigation key.
        /// </summary>
        protected const int WM_KEYDOWN = 0x100;
        /// <summary>
        /// Extended window style for the sunken 3D edge; CreateParams sets it only for
        /// BorderStyle.Fixed3D.
        /// </summary>
        protected const int WS_EX_CLIENTEDGE = 0x200;
        /// <summary>
        /// Window style for a thin line border; CreateParams sets it only for
        /// BorderStyle.FixedSingle.
        /// </summary>
        protected const int WS_BORDER = 0x00800000;

        /// <summary>
        /// Pixel inset: GetItemRectangle moves each row right by this amount and narrows it by
        /// twice this, and PaintItem adds it once more before an item's image.
        /// </summary>
        private const int ImageLeftSpace = 1;

        /// <summary>
        /// Text is vertically centred in its row, and NoPrefix makes an ampersand in item text draw
        /// literally instead of becoming a mnemonic underline.
        /// </summary>
        protected const TextFormatFlags DrawTextFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the CustomListBox class.</summary>
        public CustomListBox()
        {
            // All drawing happens in OnPaint into a back buffer, and ResizeRedraw repaints the
            // whole control on resize because row widths follow the client width.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Both collections keep a back reference to this control, and they exist before the
            // item list is hooked up, because OnItemListChanged reaches SelectedIndices.
            m_IndexCollection = new SelectedIndexCollection(this);
            m_ItemCollection = new SelectedItemCollection(this);
            m_ItemList = new BindingList<IListBoxItem>();
            // Routing list changes here lets removals and resets prune or clear the selection so
            // it does not point past the end of the list.
            m_ItemList.ListChanged += OnItemListChanged;

            // ItemHeight starts at 16 to match its DefaultValue attribute, and AutoScroll is
            // enabled so the AutoScrollMinSize set during painting produces scroll bars.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter falls back to 0 when the stored value is out of range, for example after
        /// items were removed; with 3 items and a stored 7, reads return 0. The setter only clamps
        /// negatives and does not repaint, so callers invalidate themselves.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected int FocusIndex
        {
            get { return m_FocusIndex < Items.Count && m_FocusIndex >= 0 ? m_FocusIndex : 0; }
            set
            {
                if (value != m_FocusIndex)
                {
                    m_FocusIndex = value < 0 ? 0 : value;
                }
            }
        }

        /// <summary>
        /// When true, HandleToolTip shows a row's tooltip only while the pointer is over the
        /// SelectedIndex row and clears it elsewhere.
        /// </summary>
        [Browsable(true)]
        public bool ToolTipOnSelectedIndexOnly { get; set; }

        /// <summary>Gets or sets the border style of the control.</summary>
        /// <exception cref="InvalidEnumArgumentException">
        /// Exception thrown when value assigned is not a valid member of <see cref="BorderStyle"/>.
        /// </exception>
        [Browsable(true), DefaultValue(BorderStyle.None), EditorBrowsable(EditorBrowsableState.Always)]
        public BorderStyle BorderStyle
        {
            get { return m_BorderStyle; }
            // The enum check runs only when the value changes; UpdateStyles makes WinForms read
            // CreateParams again, which is where the border style is turned into window style
            // bits.
            set
            {
                if (m_BorderStyle != value)
                {
                    if (!Enum.IsDefined(typeof (BorderStyle), value))
                        throw new InvalidEnumArgumentException("value", (int) value, typeof (BorderStyle));

                    m_BorderStyle = value;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Created lazily on first read, so it is not null; there is no setter, so callers fill the
        /// returned list, and items refer to its images by ImageIndex.
        /// </summary>
        public ImageList ImageList
        {
            get { return m_ImageList ?? (m_ImageList = new ImageList()); }
        }

        /// <summary>
        /// Background fill for selected rows while the control is enabled; HighlightTextColor
        /// colours their text unless the item supplies its own colours.
        /// </summary>
        public Color HighlightColor { get; set; }
        public Color HighlightTextColor { get; set; }

        /// <summary>
        /// The setter clears SelectedIndices before storing the mode, even when the mode is
        /// unchanged, which resets SelectedIndex to -1 and may raise SelectedIndexChanged.
        /// </summary>
        [Browsable(true), DefaultValue(SelectionMode.None)]
        public SelectionMode SelectionMode
        {
            get { return m_SelectionMode; }
            set
            {
                SelectedIndices.Clear();
                m_SelectionMode = value;
            }
        }

        /// <summary>
        /// Exposes the BindingList itself, so adds, removes and resets made through it reach
        /// OnItemListChanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IList<IListBoxItem> Items
        {
            get { return m_ItemList; }
        }

        /// <summary>
        /// Row height in pixels, shared by layout, hit testing in IndexFromPoint, paging and the
        /// scroll range.
        /// </summary>
        [Browsable(true), DefaultValue(16)]
        public int ItemHeight { get; set; }

        /// <summary>
        /// -1 means no selection; in the multi modes, internal updates store the highest selected
        /// index here.
        /// </summary>
        [Browsable(true), DefaultValue(-1)]
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                // Valid values run from -1 to Count - 1; with 5 items, 5 throws and -1 clears the
                // selection.
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException();

                // Compared before the assignment so the event is raised only for a real change.
                var fireIndexChanged = (m_SelectedIndex != value);
                m_SelectedIndex = value;

                // Assigning -1 leaves the focus row where it is.
                if (m_SelectedIndex >= 0) FocusIndex = m_SelectedIndex;

                // The index is added silently through AddInternal, because the public Add would
                // set SelectedIndex again.
                if (!SelectedIndices.Contains(m_SelectedIndex) && SelectedIndex >= 0)
                    SelectedIndices.AddInternal(m_SelectedIndex);

                // In One mode the new index becomes the only selected one; in the multi modes it
                // is added to the existing selection.
                if (SelectionMode == SelectionMode.One)
                {
                    foreach (var index in SelectedIndices.Where(item => item != m_SelectedIndex).ToList())
                    {
                        SelectedIndices.RemoveInternal(index);
                    }
                }

                // Goes through FireSelectedIndexChanged, so the event stays quiet while a
                // Handle*Selection helper has m_RaiseIndexChanged switched off.
                if (fireIndexChanged) FireSelectedIndexChanged();
                EnsureVisible(FocusIndex);
                Invalidate();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected int HorizontalExtend { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedIndexCollection SelectedIndices
        {
            get { return m_IndexCollection; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedItemCollection SelectedItems
        {
            get { return m_ItemCollection; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when nothing is selected; the upper-bound test also covers an index that
        /// lies beyond the current item count.
        /// </summary>
        public IListBoxItem GetSelectedItem()
        {
            return m_SelectedIndex >= 0 && m_SelectedIndex < m_ItemList.Count ? m_ItemList[m_SelectedIndex] : null;
        }

        /// <summary>
        /// Runs only while a mouse button is held; it hit-tests the current cursor position and
        /// ignores moves that stay on the focus row or leave the rows. It does not raise
        /// SelectedIndexChanged, because OnMouseUp compares against the snapshot taken on button
        /// down.
        /// </summary>
        private void HandleMouseMove()
        {
            var previousFocusIndex = FocusIndex;
            var p = PointToClient(MousePosition);
            var newSelectedIndex = IndexFromPoint(p);

            if (newSelectedIndex >= 0 && newSelectedIndex < Items.Count &&
                newSelectedIndex != previousFocusIndex)
            {
                HandleMouseMoveSelection(newSelectedIndex, previousFocusIndex);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Repaints because the focus rectangle is drawn only while the control has focus.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Repaints so the focus rectangle appears on the focus row.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Character keys drive the type-ahead search once the base handlers have run.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            HandleCharKey(e);
        }

        /// <summary>
        /// Navigation keys are handled here, before normal key events, so the form does not use
        /// them for focus movement; returning true marks the key as consumed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var ketDown = false;

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                // The switch lists only plain and Shift variants, so Ctrl or Alt combinations fall
                // to the default case and go to the base class.
                var isShiftDown = (((int)keyData) & ((int)Keys.Shift)) > 0;
                ketDown = true;

                switch (keyData)
                {
                    case Keys.Down:
                    case Keys.Down | Keys.Shift:
                        HandleKeyDown(isShiftDown);
                        break;

                    case Keys.Up:
                    case Keys.Up | Keys.Shift:
                        HandleKeyUp(isShiftDown);
                        break;

                    // Space has no Shift variant; it is reported as handled even in the modes
                    // where HandleKeySpace does nothing.
                    case Keys.Space:
                        HandleKeySpace();
                        break;

                    case Keys.End:
                    case Keys.End | Keys.Shift:
                        HandleKeyEnd(isShiftDown);
                        break;

                    case Keys.Home:
                    case Keys.Home | Keys.Shift:
                        HandleKeyHome(isShiftDown);
                        break;

                    // Keys.Next is Page Down and Keys.Prior is Page Up.
                    case Keys.Next:
                    case Keys.Next | Keys.Shift:
                        HandleKeyPageDown(isShiftDown);
                        break;

                    case Keys.Prior:
                    case Keys.Prior | Keys.Shift:
                        HandleKeyPageUp(isShiftDown);
                        break;
                    default:
                        ketDown = false;
                        break;
                }
            }

            // When no case matched, the base class gets the key.
            return ketDown || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Both left and right buttons select, so a right-click selects the row under the pointer
        /// before OnMouseUp shows the context menu.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                if (!Focused)
                    Focus();

                // Snapshot for OnMouseUp; indices are stored sorted in descending order so the
                // later SequenceEqual ignores insertion order.
                m_TempFocusIndex = FocusIndex;
                m_TempSelectedIndex = SelectedIndex;
                m_TempSelectedIndices.Clear();
                m_TempSelectedIndices.AddRange(SelectedIndices.OrderByDescending(i => i).ToList());

                var previousFocusIndex = FocusIndex;
                var newSelectedIndex = IndexFromPoint(e.Location);
                // A click below the last row or above the first leaves the selection unchanged.
                if (newSelectedIndex >= 0 && newSelectedIndex < Items.Count)
                {
                    HandleMouseDownSelection(newSelectedIndex, previousFocusIndex);
                    SetSelectedIndex(newSelectedIndex);

                    EnsureVisible(FocusIndex);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The tooltip is refreshed on every move; drag selection applies only while the left or
        /// right button is held.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            HandleToolTip();

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                HandleMouseMove();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                // Ends a press-drag-release gesture by raising at most one SelectedIndexChanged
                // and, for the right button, showing the context menu.
                try
                {
                    // Fire index changed event if required
                    if (m_TempFocusIndex != FocusIndex ||
                        m_TempSelectedIndex != SelectedIndex ||
                        !m_TempSelectedIndices.SequenceEqual(SelectedIndices.OrderByDescending(i => i)))
                    {
                        // Calls OnSelectedIndexChanged directly, so m_RaiseIndexChanged does not
                        // gate this event.
                        OnSelectedIndexChanged(EventArgs.Empty);
                    }

                    // Show context menu if right-click
                    if (e.Button == MouseButtons.Right && ContextMenuStrip != null)
                    {
                        // Shown at the click point only after the selection has been updated, so
                        // menu handlers see the row that was right-clicked.
                        ContextMenuStrip.Show(this, e.Location);
                    }
                }
                finally
                {
                    // The finally block resets the snapshot even when an event handler or the menu
                    // throws, leaving -1 and an empty list between gestures.
                    m_TempFocusIndex = -1;
                    m_TempSelectedIndex = -1;
                    m_TempSelectedIndices.Clear();
                }
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // Row rectangles depend on AutoScrollPosition, so every scroll needs a full repaint.
            Invalidate();
            base.OnScroll(se);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // An empty list removes the scroll range and draws nothing.
            if (Items.Count == 0)
            {
                AutoScrollMinSize = new Size(0, 0);
                return;
            }

            var newWidth = CalculateAutoScrollMinSizeWidth(e);
            // Virtual height is ItemHeight times the count; 40 items of 16 px give 640 px, and the
            // width comes from the widest item.
            AutoScrollMinSize = new Size(newWidth, ItemHeight*Items.Count);

            // Every row is painted, not only the visible ones; the Graphics clip discards drawing
            // outside the client area.
            for (int index = 0; index < Items.Count; index++)
            {
                var rect = GetItemRectangle(index);
                var itemArgs = new PaintItemArgs(e.Graphics, index, rect);
                PaintItem(itemArgs);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The double-click event is raised only when the pointer lands inside the currently
            // selected row.
            if (SelectedIndex != -1)
            {
                var rect = GetItemRectangle(SelectedIndex);
                if (rect.Contains(e.Location)) OnSelectedItemDoubleClicked(EventArgs.Empty);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Selected indices are not shifted when items move, they are only pruned. For example,
        /// with items 0 to 4 and {1, 4} selected, deleting item 2 leaves 4 items, so 4 is dropped
        /// and 1 stays; other change types only repaint.
        /// </summary>
        private void OnItemListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                SelectedIndices.Clear();
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                if (Items.Count == 0)
                {
                    SelectedIndices.Clear();
                }
                else
                {
                    // ToList takes a copy because Remove changes the collection; the public Remove
                    // also updates SelectedIndex and may raise the event.
                    foreach (var index in SelectedIndices.Where(index => index >= Items.Count).ToList())
                    {
                        SelectedIndices.Remove(index);
                    }
                }
            }

            Invalidate();
        }

        /// <summary>
        /// Moves the focus one row up and does nothing at the top. In MultiSimple and None the
        /// selection set is left as it is and only the focus moves, yet the event is still raised.
        /// </summary>
        private void HandleKeyUp(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex > 0)
            {
                var index = FocusIndex;
                var newSelectedIndex = FocusIndex - 1;

                // The selection set must be rewritten before SetSelectedIndex, which derives
                // SelectedIndex from that set.
                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirror of HandleKeyUp: moves one row down and does nothing on the last row.
        /// </summary>
        private void HandleKeyDown(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex < Items.Count - 1)
            {
                var index = FocusIndex;
                var newSelectedIndex = FocusIndex + 1;

                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// In MultiSimple, Space toggles the focus row in or out of the selection; the other modes
        /// ignore it.
        /// </summary>
        private void HandleKeySpace()
        {
            if (SelectionMode == SelectionMode.MultiSimple)
            {
                if (!SelectedIndices.Contains(FocusIndex))
                {
                    SelectedIndices.AddInternal(FocusIndex);
                }
                else
                {
                    SelectedIndices.RemoveInternal(FocusIndex);
                }

                SetSelectedIndex(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Jumps to the last row and does nothing when the focus is already there; with Shift it
        /// extends the range in MultiExtended.
        /// </summary>
        private void HandleKeyEnd(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex < Items.Count - 1)
            {
                var index = FocusIndex;
                var newSelectedIndex = Items.Count - 1;

                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Jumps to row 0 and does nothing when the focus is already there.
        /// </summary>
        private void HandleKeyHome(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex > 0)
            {
                var index = FocusIndex;
                var newSelectedIndex = 0;

                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// diff is the number of whole items that fit in the client height. For example, with
        /// height 100 and ItemHeight 16: 6 × 16 = 96 fits and 7 × 16 = 112 does not, so diff is 6.
        /// The new index is FocusIndex + 5, clamped to the last item.
        /// </summary>
        private void HandleKeyPageDown(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex < Items.Count - 1)
            {
                int diff = 0;
                // The loop is capped at Items.Count, so diff never exceeds the number of items
                // even in a tall window.
                for (int i = 1; i <= Items.Count; i++)
                {
                    var newHeight = ItemHeight * i;

                    if (newHeight > ClientRectangle.Height)
                        break;

                    diff = i;
                }

                var index = FocusIndex;
                var tmp = index + diff - 1;
                var newSelectedIndex = tmp >= Items.Count ? Items.Count - 1 : tmp;

                // When only one row fits, diff is 1, so tmp equals index and the key does nothing.
                if (index == newSelectedIndex) return;

                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Example with 6 rows fitting: FocusIndex 10 goes to 5, and FocusIndex 3 gives -2, which
        /// is clamped to 0.
        /// </summary>
        private void HandleKeyPageUp(bool shiftPressed)
        {
            if (Items.Count > 0 && FocusIndex > 0)
            {
                int diff = 0;
                for (int i = 1; i <= Items.Count; i++)
                {
                    var newHeight = ItemHeight * i;

                    if (newHeight > ClientRectangle.Height)
                        break;

                    diff = i;
                }

                var index = FocusIndex;
                // Mirror of page down: FocusIndex - (diff - 1), clamped to 0.
                var tmp = index - diff + 1;
                var newSelectedIndex = tmp < 0 ? 0 : tmp;

                // As in page down, a single-row client area leaves the focus where it is.
                if (index == newSelectedIndex) return;

                HandleKeySelection(shiftPressed, newSelectedIndex, index);
                SetSelectedIndex(newSelectedIndex);

                EnsureVisible(FocusIndex);
                Invalidate();
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Type-ahead searches circularly, starting with the row after the focus, for the first
        /// item whose text starts with the typed character, ignoring case. With 5 items and focus 3
        /// it checks rows 4, 0, 1, 2, then 3; when only the focus row matches, nothing moves.
        /// e.Handled is set only on a match.
        /// </summary>
        private void HandleCharKey(KeyPressEventArgs e)
        {
            var keyChar = e.KeyChar;

            if (Items.Count > 0 && FocusIndex >= 0)
            {
                // Snapshot used afterwards to decide whether the selection really changed.
                var oldSelectedIndex = SelectedIndex;
                var oldSelectedIndices = SelectedIndices.OrderByDescending(i => i).ToList();
                var indexBeforeFocusIndex = FocusIndex;
                var newSelectedIndex = FocusIndex;
                var tmpIndex = newSelectedIndex;

                for (int i = 0; i < Items.Count; i++)
                {
                    tmpIndex++;

                    if (tmpIndex >= Items.Count)
                        tmpIndex = 0;

                    var item = Items[tmpIndex];

                    if (!string.IsNullOrEmpty(item.Text)
                        && item.Text.StartsWith(keyChar.ToString(CultureInfo.InvariantCulture),
                                                StringComparison.OrdinalIgnoreCase))
                    {
                        newSelectedIndex = tmpIndex;

                        e.Handled = true;
                        break;
                    }
                }

                if (newSelectedIndex != indexBeforeFocusIndex &&
                    newSelectedIndex >= 0 && newSelectedIndex < Items.Count)
                {
                    // Holding Shift while typing extends the range in MultiExtended, as the arrow
                    // keys do.
                    var shiftPressed = (ModifierKeys & Keys.Shift) == Keys.Shift;
                    HandleKeySelection(shiftPressed, newSelectedIndex, indexBeforeFocusIndex);
                    SetSelectedIndex(newSelectedIndex);

                    Invalidate();

                    // The event and the scroll into view happen only when the selection changed,
                    // not when only the focus moved.
                    if (oldSelectedIndex != SelectedIndex ||
                        !oldSelectedIndices.SequenceEqual(SelectedIndices.OrderByDescending(i => i)))
                    {
                        OnSelectedIndexChanged(EventArgs.Empty);
                        EnsureVisible(FocusIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the selection set for a keyboard move from oldSelectedIndex (the previous focus
        /// row) to newSelectedIndex. Only Internal collection methods are used, and
        /// m_RaiseIndexChanged is off so no nested event fires. The finally block restores the flag
        /// even when an undefined mode throws.
        /// </summary>
        private void HandleKeySelection(bool shiftPressed, int newSelectedIndex, int oldSelectedIndex)
        {
            try
            {
                m_RaiseIndexChanged = false;
                switch (SelectionMode)
                {
                    // The new index is added first and every other index is then removed, leaving
                    // exactly one.
                    case SelectionMode.One:
                        SelectedIndices.AddInternal(newSelectedIndex);
                        foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                        {
                            SelectedIndices.RemoveInternal(index);
                        }
                        break;
                    case SelectionMode.MultiExtended:
                        // With Shift and an existing selection, the block is rebuilt from the old
                        // min and max. For example, with {3, 4, 5} selected and the focus on 5,
                        // Shift+Down to 6 gives 3..6; with the focus on 3, Shift+Down to 4 lands
                        // between min and max and gives 4..5, shrinking from the top.
                        if (shiftPressed)
                        {
                            if (SelectedIndices.Count > 0)
                            {
                                var selectedIndicesMin = SelectedIndices.Min();
                                var selectedIndicesMax = SelectedIndices.Max();

                                SelectedIndices.ClearInternal();

                                // Moving to or above the top: if the focus was on the top edge the
                                // block grows upward to the old max; otherwise it pivots on the
                                // old min. With {3..5} and focus 5, Home gives 0..3.
                                if (newSelectedIndex <= selectedIndicesMin)
                                {
                                    if (oldSelectedIndex == selectedIndicesMin)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMin; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else if (newSelectedIndex >= selectedIndicesMax)
                                {
                                    if (oldSelectedIndex == selectedIndicesMax)
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMax; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else
                                {
                                    // A move that stays inside the block trims it: moving down
                                    // keeps new..max and moving up keeps min..new.
                                    if (oldSelectedIndex < newSelectedIndex)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Shift with nothing selected starts a new selection at the target
                                // row.
                                SelectedIndices.AddInternal(newSelectedIndex);
                                foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                                {
                                    SelectedIndices.RemoveInternal(index);
                                }
                            }
                        }
                        else
                        {
                            // Without Shift the selection collapses to the target row.
                            SelectedIndices.AddInternal(newSelectedIndex);
                            foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                            {
                                SelectedIndices.RemoveInternal(index);
                            }
                        }
                        break;
                    // In MultiSimple, arrow keys move only the focus and Space toggles the
                    // selection.
                    case SelectionMode.MultiSimple:
                        break;
                    // Nothing is ever selected in None mode.
                    case SelectionMode.None:
                        break;
                    default:
                        // An undefined enum value throws, and the finally block still re-enables
                        // events.
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                m_RaiseIndexChanged = true;
            }
        }

        /// <summary>
        /// Applies a click at newSelectedIndex, with oldSelectedIndex being the focus row before
        /// the click. ModifierKeys is compared by equality, so Ctrl+Shift matches neither branch
        /// and acts as a plain click in MultiExtended.
        /// </summary>
        private void HandleMouseDownSelection(int newSelectedIndex, int oldSelectedIndex)
        {
            try
            {
                m_RaiseIndexChanged = false;
                switch (SelectionMode)
                {
                    case SelectionMode.One:
                        SelectedIndices.AddInternal(newSelectedIndex);
                        foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                        {
                            SelectedIndices.RemoveInternal(index);
                        }
                        break;
                    // In MultiSimple, a click toggles the row whatever modifiers are held.
                    case SelectionMode.MultiSimple:
                        if (SelectedIndices.Contains(newSelectedIndex))
                        {
                            SelectedIndices.RemoveInternal(newSelectedIndex);
                        }
                        else
                        {
                            SelectedIndices.AddInternal(newSelectedIndex);
                        }
                        break;
                    case SelectionMode.MultiExtended:
                        // Ctrl-click toggles a single row and keeps the rest of the selection.
                        if (ModifierKeys == Keys.Control)
                        {
                            if (SelectedIndices.Contains(newSelectedIndex))
                            {
                                SelectedIndices.RemoveInternal(newSelectedIndex);
                            }
                            else
                            {
                                SelectedIndices.AddInternal(newSelectedIndex);
                            }
                        }
                        else if (ModifierKeys == Keys.Shift)
                        {
                            // Shift-click rebuilds a contiguous block from the old min and max;
                            // for example, with {5..8} selected, focus 8 and a Shift-click on 2,
                            // the result is 2..5, while focus 5 gives 2..8.
                            if (SelectedIndices.Count > 0)
                            {
                                var selectedIndicesMin = SelectedIndices.Min();
                                var selectedIndicesMax = SelectedIndices.Max();

                                SelectedIndices.ClearInternal();

                                if (newSelectedIndex <= selectedIndicesMin)
                                {
                                    if (oldSelectedIndex > selectedIndicesMin)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMin; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else if (newSelectedIndex >= selectedIndicesMax)
                                {
                                    // With {5..8} selected, a Shift-click on 10 gives 8..10 when
                                    // the focus was on 5, and 5..10 when it was on 8.
                                    if (oldSelectedIndex < selectedIndicesMax)
                                    {
                                        for (int i = selectedIndicesMax; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else
                                {
                                    // A Shift-click inside the block trims it toward the click:
                                    // new..max when clicking below the focus, min..new when
                                    // clicking above it.
                                    if (newSelectedIndex > oldSelectedIndex)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Shift-click with nothing selected selects only the clicked row.
                                SelectedIndices.AddInternal(newSelectedIndex);
                                foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                                {
                                    SelectedIndices.RemoveInternal(index);
                                }
                            }
                        }
                        else
                        {
                            // A plain click replaces the selection with the clicked row.
                            SelectedIndices.AddInternal(newSelectedIndex);
                            foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                            {
                                SelectedIndices.RemoveInternal(index);
                            }
                        }
                        break;
                    case SelectionMode.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                m_RaiseIndexChanged = true;
            }
        }

        /// <summary>
        /// Extends the selection while dragging, with oldSelectedIndex being the row the pointer
        /// just left. In MultiExtended, any drag without exactly Ctrl grows or trims a block; for
        /// example, pressing on 4, dragging to 5 then 6 gives 4..6, and moving back to 5 gives
        /// 4..5. A Ctrl drag toggles each row it enters.
        /// </summary>
        private void HandleMouseMoveSelection(int newSelectedIndex, int oldSelectedIndex)
        {
            try
            {
                m_RaiseIndexChanged = false;
                switch (SelectionMode)
                {
                    case SelectionMode.One:
                        SelectedIndices.AddInternal(newSelectedIndex);
                        foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                        {
                            SelectedIndices.RemoveInternal(index);
                        }
                        break;
                    case SelectionMode.MultiExtended:
                        if (ModifierKeys == Keys.Control)
                        {
                            if (SelectedIndices.Contains(newSelectedIndex))
                            {
                                SelectedIndices.RemoveInternal(newSelectedIndex);
                            }
                            else
                            {
                                SelectedIndices.AddInternal(newSelectedIndex);
                            }
                        }
                        else
                        {
                            if (SelectedIndices.Count > 0)
                            {
                                var selectedIndicesMin = SelectedIndices.Min();
                                var selectedIndicesMax = SelectedIndices.Max();

                                SelectedIndices.ClearInternal();

                                if (newSelectedIndex <= selectedIndicesMin)
                                {
                                    if (oldSelectedIndex > selectedIndicesMin)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMin; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else if (newSelectedIndex >= selectedIndicesMax)
                                {
                                    if (oldSelectedIndex < selectedIndicesMax)
                                    {
                                        for (int i = selectedIndicesMax; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                                else
                                {
                                    if (newSelectedIndex > oldSelectedIndex)
                                    {
                                        for (int i = newSelectedIndex; i <= selectedIndicesMax; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                    else
                                    {
                                        for (int i = selectedIndicesMin; i <= newSelectedIndex; i++)
                                        {
                                            SelectedIndices.AddInternal(i);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With an empty selection, the row under the pointer becomes the
                                // only selected row.
                                SelectedIndices.Add(newSelectedIndex);
                                foreach (var index in SelectedIndices.Where(item => item != newSelectedIndex).ToList())
                                {
                                    SelectedIndices.RemoveInternal(index);
                                }
                            }
                        }
                        break;
                    // Dragging does not change the selection in MultiSimple.
                    case SelectionMode.MultiSimple:
                        break;
                    case SelectionMode.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                m_RaiseIndexChanged = true;
            }
        }

        /// <summary>
        /// Derives m_SelectedIndex from the selection set without raising any event: the multi
        /// modes take the highest index, so {2, 7, 4} gives 7 whichever row was clicked, and the
        /// other modes keep newIndex only if it is selected. The focus moves to any non-negative
        /// newIndex, even a row that was just deselected.
        /// </summary>
        private void SetSelectedIndex(int newIndex)
        {
            if (SelectedIndices.Count == 0)
            {
                m_SelectedIndex = -1;
            }
            else if (SelectionMode == SelectionMode.MultiSimple
                    || SelectionMode == SelectionMode.MultiExtended)
            {
                m_SelectedIndex = SelectedIndices.Max();
            }
            else if (!SelectedIndices.Contains(newIndex))
            {
                m_SelectedIndex = -1;
            }
            else
            {
                m_SelectedIndex = newIndex;
            }

            if (newIndex >= 0)
                FocusIndex = newIndex;
        }

        /// <summary>
        /// Overridable measure of the widest row: the text width measured in the control font plus
        /// the item's image width; ImageLeftSpace is not included. Items whose ImageIndex is out of
        /// range for the ImageList count as text only.
        /// </summary>
        protected virtual int CalculateAutoScrollMinSizeWidth(PaintEventArgs args)
        {
            if (Items.Count == 0)
                return ClientRectangle.Width;

            int maxWidth = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                int imgWidth = 0;

                if (item.ImageIndex >= 0 && ImageList.Images.Count > item.ImageIndex)
                {
                    var img = ImageList.Images[item.ImageIndex];
                    imgWidth = img.Width;
                }

                int width = TextRenderer.MeasureText(args.Graphics, item.Text, Font).Width + imgWidth;
                maxWidth = Math.Max(maxWidth, width);
            }

            return maxWidth;
        }

        /// <summary>
        /// Scrolls vertically until the given row is fully inside the client area and does nothing
        /// for an out-of-range index. The first and last rows snap to the very top and the very
        /// bottom of the scroll range.
        /// </summary>
        private void EnsureVisible(int index)
        {
            if (index < 0 || index >= Items.Count)
                return;

            var asp = AutoScrollPosition;
            var r = GetItemRectangle(index);

            // Example: ItemHeight 16, scrolled down 100 (asp.Y is -100), row 5 has top 80 - 100 =
            // -20, so the new offset is 100 - 20 = 80 and the row's top meets the client top.
            if (r.Top < 0)
            {
                if (index == 0)
                {
                    ScrollToVerticalPosition(0);
                    return;
                }

                ScrollToVerticalPosition(Math.Abs(asp.Y) - Math.Abs(r.Top));
            }
            else if (r.Bottom > ClientSize.Height)
            {
                if (index == Items.Count - 1)
                {
                    ScrollToVerticalPosition(AutoScrollMinSize.Height - ClientSize.Height);
                    return;
                }

                ScrollToVerticalPosition(Math.Abs(asp.Y) + (r.Bottom - ClientSize.Height));
            }
        }

        /// <summary>
        /// y is a positive distance from the top of the content, which is the form the
        /// AutoScrollPosition setter takes even though its getter reports negative values.
        /// </summary>
        private void ScrollToVerticalPosition(int y)
        {
            AutoScrollPosition = new Point(AutoScrollPosition.X, y);
        }

        /// <summary>
        /// Reads the cursor position itself rather than taking event arguments, so
        /// OnSelectedIndexChanged can call it too. The text is set only when it differs, so an
        /// unchanged tooltip is not reset on every mouse move, and the empty string clears it.
        /// </summary>
        private void HandleToolTip()
        {
            var p = PointToClient(MousePosition);
            int index = IndexFromPoint(p);

            if (index >= 0 && index < Items.Count)
            {
                bool showToolTip = !ToolTipOnSelectedIndexOnly || index == SelectedIndex;
                if (showToolTip)
                {
                    var item = Items[index];
                    var toolTipText = m_Tooltip.GetToolTip(this);
                    if (!string.Equals(toolTipText, item.ToolTipText))
                        m_Tooltip.SetToolTip(this, item.ToolTipText);
                }
                else
                {
                    m_Tooltip.SetToolTip(this, string.Empty);
                }
            }
            else
            {
                m_Tooltip.SetToolTip(this, string.Empty);
            }
        }

        /// <summary>
        /// Only Initialize sets these defaults, and only the constructor calls it, after the
        /// collections exist.
        /// </summary>
        private void Initialize()
        {
            ItemHeight = 16;
            AutoScroll = true;
            BackColor = Color.White;
            HighlightColor = Color.FromKnownColor(KnownColor.Highlight);
            HighlightTextColor = Color.White;
        }

        /// <summary>
        /// Returns a row's bounds in client coordinates: top is ItemHeight times the index plus the
        /// negative scroll offset. For example, ItemHeight 16 scrolled by 40 puts row 3 at 48 - 40
        /// = 8. Indices past the end are not rejected and give a rectangle below the list.
        /// </summary>
        protected virtual Rectangle GetItemRectangle(int index)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");

            var asp = AutoScrollPosition;
            var r = new Rectangle(
                asp.X + ImageLeftSpace,
                ItemHeight*index + AutoScrollPosition.Y,
                ClientRectangle.Width + Math.Abs(AutoScrollPosition.X) - (ImageLeftSpace*2),
                ItemHeight
                );

            return r;
        }

        /// <summary>
        /// Refreshes the tooltip before raising the event, since ToolTipOnSelectedIndexOnly depends
        /// on SelectedIndex; the delegate is copied to a local so an unsubscribe between the null
        /// check and the call cannot cause a null call.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            HandleToolTip();

            var e1 = this.SelectedIndexChanged;
            if (e1 != null) e1(this, e);
        }

        /// <summary>
        /// Raised only from OnMouseDoubleClick, when the double-click lands inside the selected
        /// row.
        /// </summary>
        protected virtual void OnSelectedItemDoubleClicked(EventArgs e)
        {
            var e1 = this.SelectedItemDoubleClicked;
            if (e1 != null) e1(this, e);
        }

        /// <summary>
        /// Draws one row in this order: highlight background, image, text, focus rectangle. A
        /// disabled control shows no highlight and gray text. Overridable, and receives bounds from
        /// GetItemRectangle.
        /// </summary>
        protected virtual void PaintItem(PaintItemArgs itemArgs)
        {
            var g = itemArgs.Graphics;
            if (itemArgs.Index < 0 || itemArgs.Index >= Items.Count)
            {
                return;
            }

            var item = Items[itemArgs.Index];
            // Selection is not drawn in None mode even if indices are present.
            var drawSelected = SelectedIndices.Contains(itemArgs.Index) && !(SelectionMode == SelectionMode.None);

            if (drawSelected && Enabled)
            {
                using (var brush = new SolidBrush(HighlightColor))
                {
                    g.FillRectangle(brush, itemArgs.Bounds);
                }
            }

            int imgWidth = 0;

            if (item.ImageIndex >= 0 && ImageList.Images.Count > item.ImageIndex)
            {
                var img = ImageList.Images[item.ImageIndex];
                Rectangle imgRect;

                // An image that fits is centred and drawn at its own size; for example, ItemHeight
                // 16 and a 10 px image give an offset of 8 - 5 = 3. A taller image is scaled into
                // the full row height while keeping its own width.
                if (ItemHeight / 2 >= img.Height / 2)
                {
                    imgRect = new Rectangle(itemArgs.Bounds.X + ImageLeftSpace,
                                            itemArgs.Bounds.Y + ((ItemHeight / 2) - (img.Height / 2)),
                                            img.Width,
                                            itemArgs.Bounds.Height);

                    g.DrawImageUnscaled(img, imgRect);
                }
                else
                {
                    imgRect = new Rectangle(itemArgs.Bounds.X + ImageLeftSpace,
                        itemArgs.Bounds.Y,
                        img.Width,
                        itemArgs.Bounds.Height);
                    g.DrawImage(ImageList.Images[item.ImageIndex], imgRect);
                }

                // The text starts after the image's width, so rows without an image start their
                // text at the row's left edge.
                imgWidth = imgRect.Width;
            }

            // Determine the text color
            Color currentTextColor;
            if (!Enabled)
            {
                currentTextColor = Color.Gray;
            }
            else
            {
                // Items that implement ISupportListBoxItemColors override the control's text
                // colours for both states.
                var item2 = item as ISupportListBoxItemColors;
                if (item2 != null)
                {
                    currentTextColor = drawSelected ? item2.HighlightTextColor : item2.TextColor;
                }
                else
                {
                    currentTextColor = drawSelected ? HighlightTextColor : ForeColor;
                }
            }

            var textBounds = new Rectangle(itemArgs.Bounds.X + imgWidth,
                                           itemArgs.Bounds.Y,
                                           itemArgs.Bounds.Width - imgWidth,
                                           itemArgs.Bounds.Height);

            TextRenderer.DrawText(g,
                                  item.Text,
                                  Font,
                                  textBounds,
                                  currentTextColor,
                                  DrawTextFlags);

            // The focus rectangle is drawn only while the control has keyboard focus, which is why
            // OnGotFocus and OnLostFocus repaint.
            if (Focused && itemArgs.Index == FocusIndex)
            {
                var focusRectangle = new Rectangle(itemArgs.Bounds.X,
                                                   itemArgs.Bounds.Y,
                                                   itemArgs.Bounds.Width,
                                                   itemArgs.Bounds.Height);

                ControlPaint.DrawFocusRectangle(g, focusRectangle);
            }
        }

        /// <summary>
        /// Maps a client point to a row, using Y only: the scroll offset is removed, the result is
        /// divided by ItemHeight, and the ceiling gives a 1-based row. With ItemHeight 16 and no
        /// scroll, y 20 gives 1.25, rounded up to 2, so row 1; y 16 gives row 0, and y 0 or any y
        /// past the last row gives -1.
        /// </summary>
        public int IndexFromPoint(Point p)
        {
            int index = -1;

            var tmp = (int)Math.Ceiling((p.Y - (double)AutoScrollPosition.Y) / ItemHeight);
            if (tmp >= 1 && tmp <= Items.Count)
            {
                index = tmp - 1;
            }

            return index;
        }

        /// <summary>
        /// Both border bits are cleared first so changing BorderStyle removes the previous border,
        /// and None leaves both off; this is read when the handle is created and on UpdateStyles.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var parameters = base.CreateParams;

                parameters.ExStyle &= ~WS_EX_CLIENTEDGE;
                parameters.Style &= ~WS_BORDER;

                switch (BorderStyle)
                {
                    case BorderStyle.Fixed3D:
                        parameters.ExStyle |= WS_EX_CLIENTEDGE;
                        break;
                    case BorderStyle.FixedSingle:
                        parameters.Style |= WS_BORDER;
                        break;
                }

                return parameters;
            }
        }

        /// <summary>
        /// The gate used by the SelectedIndex setter and the public collection methods; it is
        /// closed only while a Handle*Selection helper runs.
        /// </summary>
        private void FireSelectedIndexChanged()
        {
            if (m_RaiseIndexChanged)
                OnSelectedIndexChanged(EventArgs.Empty);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after selection changes, carrying EventArgs.Empty; mouse gestures raise it once
        /// on button up.
        /// </summary>
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedItemDoubleClicked;

        #endregion

        #region Protected Classes

        /// <summary>
        /// Per-row paint data built in OnPaint and handed to the overridable PaintItem.
        /// </summary>
        protected class PaintItemArgs
        {
            public PaintItemArgs(Graphics g, int index, Rectangle bounds)
            {
                Graphics = g;
                Index = index;
                Bounds = bounds;
            }

            public Graphics Graphics { get; private set; }
            public int Index { get; private set; }
            public Rectangle Bounds { get; private set; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Win32 key-down message id for keys pressed together with Alt.
        /// </summary>
        protected int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// A single tooltip whose text is swapped as the pointer moves between rows.
        /// </summary>
        private readonly ToolTip m_Tooltip = new ToolTip();

        /// <summary>
        /// -1 when nothing is selected; otherwise kept in step with SelectedIndices by
        /// SetSelectedIndex and the SelectedIndex setter.
        /// </summary>
        private int m_SelectedIndex = -1;
        /// <summary>
        /// May hold a value past the end after items are removed; reads go through FocusIndex,
        /// which falls back to 0.
        /// </summary>
        private int m_FocusIndex;
        private readonly BindingList<IListBoxItem> m_ItemList;
        private readonly SelectedIndexCollection m_IndexCollection;
        private readonly SelectedItemCollection m_ItemCollection;
        private ImageList m_ImageList;
        private BorderStyle m_BorderStyle;
        private SelectionMode m_SelectionMode;
        /// <summary>
        /// False only inside the Handle*Selection helpers, so that SelectedIndex changes made
        /// during a rebuild do not raise events.
        /// </summary>
        private bool m_RaiseIndexChanged = true;

        /// <summary>
        /// Gesture snapshot taken in OnMouseDown and compared in OnMouseUp; outside a gesture these
        /// hold -1 and an empty list.
        /// </summary>
        private int m_TempSelectedIndex = -1;
        private int m_TempFocusIndex = -1;
        private readonly List<int> m_TempSelectedIndices = new List<int>();

        #endregion

        #region List Box Item Collections

        /// <summary>
        /// Stores a set of indices representing the currently selected items.
        /// </summary>
        public class SelectedIndexCollection : IEnumerable<int>
        {
            /// <summary>
            /// Holds selected indices in insertion order without duplicates; an index is
            /// range-checked only when it is added.
            /// </summary>
            private readonly CustomListBox m_ListBox;
            private readonly IList<int> m_InnerList = new List<int>();

            internal SelectedIndexCollection(CustomListBox listBox)
            {
                if (listBox == null)
                    throw new ArgumentNullException("listBox");

                m_ListBox = listBox;
            }

            private void InvalidateListBox()
            {
                if (m_ListBox != null && !m_ListBox.IsDisposed)
                    m_ListBox.Invalidate();
            }

            /// <summary>The number of indices in the collection.</summary>
            /// <returns>The number of indices in the collection.</returns>
            public int Count
            {
                get { return m_InnerList.Count; }
            }

            /// <summary>Adds an index to the collection.</summary>
            /// <param name="index">The index to add to the collection.</param>
            public void Add(int index)
            {
                // Out-of-range and duplicate indices are ignored. When nothing was selected, the
                // new index becomes SelectedIndex through the property setter; otherwise the event
                // is raised directly.
                if (index >= 0 && index < m_ListBox.Items.Count)
                {
                    if (!m_InnerList.Contains(index))
                    {
                        m_InnerList.Add(index);

                        if (m_ListBox.SelectedIndex == -1)
                        {
                            m_ListBox.SelectedIndex = index;
                        }
                        else
                        {
                            m_ListBox.FireSelectedIndexChanged();
                        }

                        InvalidateListBox();
                    }
                }
            }

            /// <summary>Clears the indices from the list.</summary>
            public void Clear()
            {
                // Setting SelectedIndex to -1 raises SelectedIndexChanged if something was
                // selected and the gate is open.
                m_InnerList.Clear();
                m_ListBox.SelectedIndex = -1;
                InvalidateListBox();
            }

            /// <summary>Removes the specified index from the collection.</summary>
            /// <param name="index">The index to remove from the collection.</param>
            public void Remove(int index)
            {
                // When the current SelectedIndex is removed, the highest remaining index takes its
                // place; for example, with {2, 5, 7} selected and 7 as SelectedIndex, removing 7
                // makes 5 the SelectedIndex.
                m_InnerList.Remove(index);

                if (m_InnerList.Count == 0)
                {
                    m_ListBox.SelectedIndex = -1;
                }
                else if (m_ListBox.SelectedIndex == index)
                {
                    m_ListBox.SelectedIndex = m_InnerList.Max();
                }
                else
                {
                    m_ListBox.FireSelectedIndexChanged();
                }

                InvalidateListBox();
            }

            /// <summary>
            /// Determines whether the specified index is located in the collection.
            /// </summary>
            /// <returns>true if the specified index is in the collection; otherwise, false.</returns>
            public bool Contains(int selectedIndex)
            {
                return m_InnerList.Contains(selectedIndex);
            }

            /// <summary>
            /// Both enumerators return indices in insertion order, not list order.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return m_InnerList.GetEnumerator();
            }

            IEnumerator<int> IEnumerable<int>.GetEnumerator()
            {
                return m_InnerList.GetEnumerator();
            }

            /// <summary>Adds an index to the collection.</summary>
            /// <param name="index">The index to add to the collection.</param>
            internal void AddInternal(int index)
            {
                if (index >= 0 && index < m_ListBox.Items.Count)
                {
                    if (!m_InnerList.Contains(index))
                    {
                        m_InnerList.Add(index);
                        InvalidateListBox();
                    }
                }
            }

            /// <summary>Removes the specified index from the collection.</summary>
            /// <param name="index">The index to remove from the collection.</param>
            internal void RemoveInternal(int index)
            {
                // Removing an index that is absent changes nothing beyond a repaint.
                m_InnerList.Remove(index);
                InvalidateListBox();
            }

            /// <summary>Clears the indices from the list.</summary>
            internal void ClearInternal()
            {
                // Used by the range rebuilds, which clear the set and then add the new block index
                // by index.
                m_InnerList.Clear();
                InvalidateListBox();
            }
        }

        /// <summary>
        /// Represents the selected items of the CustomListBox.
        /// </summary>
        public class SelectedItemCollection : IEnumerable<IListBoxItem>
        {
            /// <summary>
            /// A view that maps SelectedIndices through Items; it stores no selection of its own.
            /// </summary>
            private readonly CustomListBox m_ListBox;

            internal SelectedItemCollection(CustomListBox listBox)
            {
                if (listBox == null)
                    throw new ArgumentNullException("listBox");

                m_ListBox = listBox;
            }

            private void InvalidateListBox()
            {
                if (m_ListBox != null && !m_ListBox.IsDisposed)
                    m_ListBox.Invalidate();
            }

            /// <summary>Retrieves the total number of items in the collection.</summary>
            /// <returns>The total number of items in the collection.</returns>
            public int Count
            {
                get { return m_ListBox.SelectedIndices.Count; }
            }

            /// <summary>Adds a new item to the end of the collection.</summary>
            /// <param name="item">The item to add to the collection.</param>
            public void Add(IListBoxItem item)
            {
                // IndexOf finds the first equal item, so an item that appears twice maps to its
                // first position, and an item not in the list is ignored.
                int index = m_ListBox.Items.IndexOf(item);

                if (index >= 0)
                {
                    m_ListBox.SelectedIndices.Add(index);
                    InvalidateListBox();
                }
            }

            /// <summary>Clears all the items from the collection.</summary>
            public void Clear()
            {
                m_ListBox.SelectedIndices.Clear();
                InvalidateListBox();
            }

            /// <summary>Determines whether a item is in the collection.</summary>
            /// <returns>
            /// true if the specified item is in the collection; otherwise, false.
            /// </returns>
            /// <param name="item">The item to locate in the collection.</param>
            public bool Contains(IListBoxItem item)
            {
                // An item that is not in Items counts as not selected.
                int index = m_ListBox.Items.IndexOf(item);
                return index >= 0 && m_ListBox.SelectedIndices.Contains(index);
            }

            /// <summary>Removes the specified item from the collection.</summary>
            /// <param name="item">The item to remove from the collection.</param>
            public void Remove(IListBoxItem item)
            {
                // Goes through the public SelectedIndices.Remove, so SelectedIndex is updated and
                // the event may fire.
                var index = m_ListBox.Items.IndexOf(item);

                if (index >= 0)
                {
                    m_ListBox.SelectedIndices.Remove(index);
                }

                InvalidateListBox();
            }

            /// <summary>
            /// Yields items in the order their indices were added to SelectedIndices, which is not
            /// necessarily list order.
            /// </summary>
            public IEnumerator<IListBoxItem> GetEnumerator()
            {
                foreach (int index in m_ListBox.SelectedIndices)
                {
                    yield return m_ListBox.Items[index];
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
        #endregion
    }
}
