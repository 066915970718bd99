/*
 * A menu item that turns on CheckOnClick in every constructor and, when it has no image, paints a
 * themed check box glyph over the base rendering. The glyph's pressed, hot, normal or disabled
 * look comes from two mouse flags that the mouse overrides keep up to date. Outside design mode,
 * Enabled reads false while the owner item is an unchecked check-on-click menu item. The item also
 * repaints when that owner's checked state changes, so child items grey out and come back with the
 * parent toggle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Mivotor.Common.Controls
{

    /// <summary>
    /// Custom toolstripitem inherited from ToolStripMenuItem which was
    /// modified to handle checkbox display style to checkmenuitem.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ToolStripCheckBoxMenuItem :
        System.Windows.Forms.ToolStripMenuItem
    {

        #region Fields...

        // Mouse States...
        private bool m_MouseHoverState;
        /// <summary>
        /// Set in OnMouseDown and cleared in OnMouseUp; ButtonState gives it precedence over the
        /// hover flag.
        /// </summary>
        private bool m_MouseDownState;
        #endregion // Fields...

        #region Accessers...

        /// <summary>
        /// Maps the overridden Enabled, the two mouse flags and CheckState to one of twelve
        /// CheckBoxState values, with disabled winning over any mouse state and pressed over hover;
        /// for example an enabled, hovered, Indeterminate item yields MixedHot, and any item under
        /// an unchecked check-on-click parent yields a Disabled state.
        /// </summary>
        private CheckBoxState ButtonState
        {
            get
            {
                CheckBoxState newState = CheckBoxState.UncheckedNormal;

                if (Enabled)
                {
                    // ENABLED BUTTON...

                    // DOWN...
                    if (m_MouseDownState)
                    {
                        if (CheckState == CheckState.Checked)
                            newState = CheckBoxState.CheckedPressed;
                        else if (CheckState == CheckState.Indeterminate)
                            newState = CheckBoxState.MixedPressed;
                        else
                            newState = CheckBoxState.UncheckedPressed;
                    }

                    // HOVER...
                    else if (m_MouseHoverState)
                    {
                        if (CheckState == CheckState.Checked)
                            newState = CheckBoxState.CheckedHot;
                        else if (CheckState == CheckState.Indeterminate)
                            newState = CheckBoxState.MixedHot;
                        else
                            newState = CheckBoxState.UncheckedHot;
                    }

                    // NORMAL...
                    else
                    {
                        if (CheckState == CheckState.Checked)
                            newState = CheckBoxState.CheckedNormal;
                        else if (CheckState == CheckState.Indeterminate)
                            newState = CheckBoxState.MixedNormal;
                        else
                            newState = CheckBoxState.UncheckedNormal;
                    }
                }
                else
                {
                    // DISABLED BUTTON...

                    if (CheckState == CheckState.Checked)
                        newState = CheckBoxState.CheckedDisabled;
                    else if (CheckState == CheckState.Indeterminate)
                        newState = CheckBoxState.MixedDisabled;
                    else
                        newState = CheckBoxState.UncheckedDisabled;
                }

                return newState;
            }
        }

        #endregion // Accessers...

        #region Constructors...

        /// <summary>
        /// Parameter-less constructor.
        /// </summary>
        public ToolStripCheckBoxMenuItem()
        {
            // Every constructor calls Initialize, so all instances toggle on click regardless of
            // which base constructor ran.
            Initialize();
        }

        /// <summary>
        /// Constructor to set text only.
        /// </summary>
        /// <param name="text">Text.</param>
        public ToolStripCheckBoxMenuItem(string text)
            : base(text, null, (EventHandler)null)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor to set image only.
        /// </summary>
        /// <param name="image">Image.</param>
        public ToolStripCheckBoxMenuItem(Image image)
            : base(null, image, (EventHandler)null)
        {
            Initialize();
        }

        /// <summary>
        /// Constructor with text and image.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="image">Image.</param>
        public ToolStripCheckBoxMenuItem(string text, Image image)
            : base(text, image, (EventHandler)null)
        {
            Initialize();
        }

        /// <summary>
        /// Image, text and handler.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="image">Image.</param>
        /// <param name="onClick">Click handler.</param>
        public ToolStripCheckBoxMenuItem(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
            Initialize();
        }

        /// <summary>
        /// Image, text, click handler and name.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="image">Image.</param>
        /// <param name="onClick">Click handler.</param>
        /// <param name="name">Name.</param>
        public ToolStripCheckBoxMenuItem(string text, Image image, EventHandler onClick, string name)
            : base(text, image, onClick, name)
        {
            Initialize();
        }

        /// <summary>
        /// Image, text and drop-down items.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="image">Image.</param>
        /// <param name="dropDownItems">Drop-down items.</param>
        public ToolStripCheckBoxMenuItem(string text, Image image, params ToolStripItem[] dropDownItems)
            : base(text, image, dropDownItems)
        {
            Initialize();
        }

        public ToolStripCheckBoxMenuItem(string text, Image image, EventHandler onClick,
         Keys shortcutKeys)
            : base(text, image, onClick)
        {
            Initialize();
            // The base receives only text, image and handler here, so the shortcut is assigned
            // afterwards on the finished item.
            ShortcutKeys = shortcutKeys;
        }
        #endregion // Constructors...

        #region Base overridden members...

        private void Initialize()
        {
            // Makes the base flip Checked on each click, which changes CheckState and therefore
            // the glyph ButtonState chooses.
            CheckOnClick = true;
        }

        /// <summary>
        /// OnClick.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// OnPaint.
        /// </summary>
        /// <param name="e">PaintEventArgs.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints first so the glyph drawn below lies on top of the item's background
            // and text.
            base.OnPaint(e);

            // draw the check box only if there is no image
            if (Image != null)
            {
                // do nothing as checkbox will be displayed by base
                return;
            }

            // draw checkbox...
            int y = (ContentRectangle.Height - CheckBoxRenderer.GetGlyphSize(e.Graphics, ButtonState).Height) / 2;
            // The glyph is centred vertically and placed 4 pixels in from the content's left edge;
            // with a content height of 22 and a glyph height of 13, y = (22 - 13) / 2 = 4 by
            // integer division.
            Point p = new Point(ContentRectangle.Location.X + 4, ContentRectangle.Location.Y + y);
            // Only when checked and the themed glyph has transparent parts does a backing fill
            // happen.
            if (Checked && CheckBoxRenderer.IsBackgroundPartiallyTransparent(ButtonState))
            {
                // A fixed 24 by 32 area at the item's top-left corner is filled with the control
                // colour, so whatever the base drew there does not show through the transparent
                // parts of the glyph.
                Rectangle rect = new Rectangle(0, 0, 24, 32);
                e.Graphics.FillRectangle(SystemBrushes.Control, rect);
            }
            // Draws with the same ButtonState used to measure the glyph, so its size and its
            // centring agree.
            CheckBoxRenderer.DrawCheckBox(e.Graphics, p, ButtonState);
        }

        /// <summary>
        /// Hover is set and the item invalidated before the base call, so the next paint shows the
        /// hot glyph.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            m_MouseHoverState = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_MouseHoverState = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Marks the pressed state and invalidates so the pressed glyph appears while the button is
        /// held.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_MouseDownState = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_MouseDownState = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Ties this item's enabled state to a check-on-click parent without changing the stored
        /// base value.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                ToolStripMenuItem parent = OwnerItem as ToolStripMenuItem;
                if (!DesignMode && parent != null && parent.CheckOnClick)
                {
                    // Both must hold: the item's own setting and a checked parent; toggling the
                    // parent off makes every such child read as disabled.
                    return base.Enabled && parent.Checked;
                }
                else
                {
                    return base.Enabled;
                }
            }
            set
            {
                // Stores only the item's own setting, so after setting true under an unchecked
                // parent the getter still returns false.
                base.Enabled = value;
            }
        }

        /// <summary>
        /// When the new owner is a check-on-click menu item, this item listens for its toggle,
        /// since Enabled depends on the parent's Checked.
        /// </summary>
        protected override void OnOwnerChanged(EventArgs e)
        {
            ToolStripMenuItem parent = OwnerItem as ToolStripMenuItem;
            if (parent != null && parent.CheckOnClick)
            {
                parent.CheckedChanged += OnCheckedChanged;
            }

            base.OnOwnerChanged(e);
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            // Repainting makes ButtonState read Enabled again, so the glyph switches between its
            // disabled and enabled looks.
            Invalidate();
        }

        #endregion // Base overridden members...

    }
}
