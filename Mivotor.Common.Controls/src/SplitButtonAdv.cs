/*
 * Builds a split button from two Syncfusion ButtonAdv children: a main button part and a narrow
 * drop-down part, each linked to the other. Most appearance properties and the IButtonControl
 * members pass straight through to the button part. The context menu is stored on the drop-down
 * part, which opens it when clicked and hooks its Opening and Closing events. Mouse events from
 * both parts are re-raised as this control's own, but only the button part's Click becomes this
 * control's Click. The linked parts copy hover state to each other so the pair highlights as one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Advanced SplitButton Control
    /// </summary>
    public class SplitButtonAdv : UserControl, IButtonControl
    {
        // Fields
        private System.ComponentModel.IContainer components;
        private DropDownButtonPartControl m_DropDownButtonPart;
        private ButtonPartControl m_ButtonPart;
        private ToolTip m_ToolTip;
        /// <summary>
        /// Pixel width by which the two parts overlap, so their shared border is counted once in
        /// GetPreferredSize.
        /// </summary>
        private static readonly int m_ButtonPartOverlapWidth = 1;

        // ContextMenuStrip
        [DefaultValue((string)null)]
        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // The menu lives on the drop-down part, not on this control, so setting it goes
                // through the drop-down part's override that subscribes to the menu's events.
                return m_DropDownButtonPart.ContextMenuStrip;
            }
            set
            {
                m_DropDownButtonPart.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                // Both parts are set explicitly because each paints from its own Enabled value;
                // the drop-down part uses it to choose the arrow colour.
                m_ButtonPart.Enabled = value;
                m_DropDownButtonPart.Enabled = value;
            }
        }

        [DefaultValue((string)null)]
        public Image Image
        {
            get
            {
                return m_ButtonPart.Image;
            }
            set
            {
                m_ButtonPart.Image = value;
            }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment ImageAlign
        {
            get
            {
                return m_ButtonPart.ImageAlign;
            }
            set
            {
                m_ButtonPart.ImageAlign = value;
            }
        }

        [DefaultValue(-1)]
        public int ImageIndex
        {
            get
            {
                return m_ButtonPart.ImageIndex;
            }
            set
            {
                m_ButtonPart.ImageIndex = value;
            }
        }

        [DefaultValue("")]
        public string ImageKey
        {
            get
            {
                return m_ButtonPart.ImageKey;
            }
            set
            {
                m_ButtonPart.ImageKey = value;
            }
        }

        [DefaultValue((string)null)]
        public ImageList ImageList
        {
            get
            {
                return m_ButtonPart.ImageList;
            }
            set
            {
                m_ButtonPart.ImageList = value;
            }
        }

        // KeepFocusRectangle
        [DefaultValue(true)]
        public bool KeepFocusRectangle
        {
            get
            {
                return m_ButtonPart.KeepFocusRectangle;
            }
            set
            {
                m_ButtonPart.KeepFocusRectangle = value;
            }
        }

        [DefaultValue(Office2007Theme.Default)]
        public Office2007Theme Office2007ColorScheme
        {
            get
            {
                return m_ButtonPart.Office2007ColorScheme;
            }
            set
            {
                m_ButtonPart.Office2007ColorScheme = value;
                // Both parts take the scheme so they render alike, and Invalidate repaints the
                // container around them.
                m_DropDownButtonPart.Office2007ColorScheme = value;
                Invalidate();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                // Text is stored on the button part; the attributes above make it show in the
                // designer and be serialized.
                return m_ButtonPart.Text;
            }
            set
            {
                m_ButtonPart.Text = value;
            }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment TextAlign
        {
            get
            {
                return m_ButtonPart.TextAlign;
            }
            set
            {
                m_ButtonPart.TextAlign = value;
            }
        }

        [DefaultValue(TextImageRelation.Overlay)]
        public TextImageRelation TextImageRelation
        {
            get
            {
                return m_ButtonPart.TextImageRelation;
            }
            set
            {
                m_ButtonPart.TextImageRelation = value;
            }
        }

        [DefaultValue("")]
        public string ToolTipText
        {
            get
            {
                // The tooltip is attached only to the button part, so hovering the drop-down part
                // shows no tooltip.
                return this.m_ToolTip.GetToolTip(this.m_ButtonPart);
            }
            set
            {
                this.m_ToolTip.SetToolTip(this.m_ButtonPart, value);
            }
        }

        // Constructor
        public SplitButtonAdv()
        {
            // Every property accessor dereferences the parts, so nothing may use them before this
            // call creates them.
            InitializeComponent();
        }

        // GetPreferredSize
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size preferredSize = m_ButtonPart.GetPreferredSize(proposedSize);
            // Width adds the drop-down part's width less the overlap, while height comes from the
            // button part alone; for example, 75 + 20 - 1 gives 94.
            preferredSize.Width += m_DropDownButtonPart.GetPreferredSize(proposedSize).Width - m_ButtonPartOverlapWidth;
            return preferredSize;
        }

        // Event Handlers
        private void OnButtonClick(object sender, EventArgs e)
        {
            // Only the button part is wired to this handler, so clicking the drop-down part opens
            // the menu without raising this control's Click.
            OnClick(e);
        }

        /// <summary>
        /// Both parts feed this handler, so moving from one part to the other can raise Leave and
        /// then Enter on this control.
        /// </summary>
        private void OnButtonMouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        private void OnButtonMouseHover(object sender, EventArgs e)
        {
            OnMouseHover(e);
        }

        private void OnButtonMouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void OnButtonMouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        // DialogResult
        [DefaultValue(DialogResult.None)]
        public System.Windows.Forms.DialogResult DialogResult
        {
            get
            {
                // DialogResult, NotifyDefault and PerformClick all go to the button part, which
                // acts as the form-level button.
                return this.m_ButtonPart.DialogResult;
            }
            set
            {
                this.m_ButtonPart.DialogResult = value;
            }
        }

        // NotifyDefault
        public void NotifyDefault(bool value)
        {
            this.m_ButtonPart.NotifyDefault(value);
        }

        // PerformClick
        public void PerformClick()
        {
            // The button part's Click is wired to OnButtonClick, so this also raises this
            // control's Click.
            this.m_ButtonPart.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // The container owns the tooltip, so disposing it releases the tooltip; the child
                // parts are disposed by the base class.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both parts and links them to each other before adding them, so
        /// SyncLinkedButtonState has a peer from the first event. Resources supply their bounds.
        /// The drop-down part takes no tab stop and no focus rectangle, and it forwards all mouse
        /// events except Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitButtonAdv));
            this.m_DropDownButtonPart = new SplitButtonAdv.DropDownButtonPartControl();
            this.m_ButtonPart = new SplitButtonAdv.ButtonPartControl();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
           
            // 
            // m_DropDownButtonPart
            // 
            this.m_DropDownButtonPart.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.OfficeXP;
            resources.ApplyResources(this.m_DropDownButtonPart, "m_DropDownButtonPart");
            this.m_DropDownButtonPart.KeepFocusRectangle = false;
            this.m_DropDownButtonPart.LinkedButton = this.m_ButtonPart;
            this.m_DropDownButtonPart.Name = "m_DropDownButtonPart";
            this.m_DropDownButtonPart.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Default;
            this.m_DropDownButtonPart.TabStop = false;
            this.m_DropDownButtonPart.UseVisualStyle = true;
            this.m_DropDownButtonPart.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
            this.m_DropDownButtonPart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnButtonMouseMove);
            this.m_DropDownButtonPart.MouseHover += new System.EventHandler(this.OnButtonMouseHover);
            this.m_DropDownButtonPart.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
            // 
            // m_ButtonPart
            // 
            resources.ApplyResources(this.m_ButtonPart, "m_ButtonPart");
            this.m_ButtonPart.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.OfficeXP;
            this.m_ButtonPart.LinkedButton = this.m_DropDownButtonPart;
            this.m_ButtonPart.Name = "m_ButtonPart";
            this.m_ButtonPart.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Default;
            this.m_ButtonPart.UseVisualStyle = true;
            this.m_ButtonPart.MouseLeave += new System.EventHandler(this.OnButtonMouseLeave);
            this.m_ButtonPart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnButtonMouseMove);
            this.m_ButtonPart.Click += new System.EventHandler(this.OnButtonClick);
            this.m_ButtonPart.MouseHover += new System.EventHandler(this.OnButtonMouseHover);
            this.m_ButtonPart.MouseEnter += new System.EventHandler(this.OnButtonMouseEnter);
            // 
            // SplitButtonAdv
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_ButtonPart);
            this.Controls.Add(this.m_DropDownButtonPart);
            this.DoubleBuffered = true;
            this.Name = "SplitButtonAdv";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ButtonAdv that copies its hover state to a peer part through LinkedButton.
        /// </summary>
        private class ButtonPartControl : ButtonAdv
        {
            // LinkedButton
            public ButtonPartControl LinkedButton { get; set; }

            protected bool ContextMenuStripVisible
            {
                get
                {
                    // True only while this part's own menu exists and is on screen.
                    return (ContextMenuStrip != null) && ContextMenuStrip.Visible;
                }
            }

            protected bool LinkedContextMenuStripVisible
            {
                get
                {
                    return (LinkedButton != null) && (LinkedButton.ContextMenuStrip != null) && LinkedButton.ContextMenuStrip.Visible;
                }
            }

            public ButtonPartControl()
            {
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // While the peer's menu is open, this part is forced to look hovered so both
                // halves stay highlighted.
                if ((this.State != ButtonAdvState.MouseOver) && LinkedContextMenuStripVisible)
                {
                    State = ButtonAdvState.MouseOver;
                }

                // The part under the cursor pushes its state to the peer, so the two parts do not
                // overwrite each other's state.
                if (ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                {
                   
                    SyncLinkedButtonState();
                }
                base.OnPaint(e);
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                // Raising the hovered part puts its border on top in the overlapping pixel column.
                BringToFront();
                SyncLinkedButtonState();
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                // State is kept only when both this part's menu and the peer's menu are visible;
                // otherwise the part resets to Normal and the peer follows.
                if (!ContextMenuStripVisible || !LinkedContextMenuStripVisible)
                {
                    this.State = ButtonAdvState.Normal;
                    SyncLinkedButtonState();
                }
            }

            protected void SyncLinkedButtonState()
            {
                
                if (LinkedButton != null)
                {
                    ButtonAdvState btnstate = State;
                    // ButtonAdvState is treated as flags here: Pressed is removed so the peer
                    // shows hover but never a press, for example MouseOver|Pressed becomes
                    // MouseOver.
                    btnstate &= ~ButtonAdvState.Pressed;
                    // Assigning only on change keeps two parts that call each other from setting
                    // the same state again and again.
                    if (LinkedButton.State != btnstate) LinkedButton.State = btnstate;
                }
            }
        }

        /// <summary>
        /// Right-hand part that owns the context menu, opens it on click and draws a down arrow
        /// over its face.
        /// </summary>
        private class DropDownButtonPartControl : ButtonPartControl
        {
            // ContextMenuStrip
            public override ContextMenuStrip ContextMenuStrip
            {
                get
                {
                    return base.ContextMenuStrip;
                }
                set
                {
                    // Handlers are removed from the old menu before the swap so it stops driving
                    // this part. Skipping an unchanged value keeps the same menu from being
                    // subscribed twice.
                    if (value != base.ContextMenuStrip)
                    {
                        if (base.ContextMenuStrip != null)
                        {
                            base.ContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripOpening);
                            base.ContextMenuStrip.Closing -= new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuStripClosing);
                        }
                        base.ContextMenuStrip = value;
                        if (base.ContextMenuStrip != null)
                        {
                            base.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripOpening);
                            base.ContextMenuStrip.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuStripClosing);
                        }
                    }
                }
            }

            // m_ClickedClosing
            private bool m_ClickedClosing = false;

            // Constructor
            public DropDownButtonPartControl()
            {
            }

            // OnPaint
            protected override void OnPaint(PaintEventArgs e)
            {
                // Update pressed state
                if ((ContextMenuStripVisible) && ((State & ButtonAdvState.Pressed) != ButtonAdvState.Pressed))
                {
                    // Pressed is held while the menu is open so the part looks pushed in.
                    State |= ButtonAdvState.Pressed;
                }
                
                // Fire base event
                base.OnPaint(e);
                    
                // Paint arrow
                PaintArrow(e.Graphics, ClientRectangle, Enabled);
            }

            // OnClick
            protected override void OnClick(EventArgs e)
            {
                // Fire context menu on dropdown click
                if (ContextMenuStrip != null)
                {
                    // Coordinates are relative to the parent SplitButtonAdv, so the menu opens at
                    // its left edge, just below this part's height.
                    ContextMenuStrip.Show(Parent, new Point(0, Height), ToolStripDropDownDirection.BelowRight);
                }

                // Bubble up
                base.OnClick(e);
            }

            // Dispose
            protected override void Dispose(bool disposing)
            {
                // Assigning null goes through the override and removes the Opening and Closing
                // handlers, so the menu no longer calls into this disposed part.
                if (disposing)
                {
                    // Release context menu event handles
                    ContextMenuStrip = null;
                }
                base.Dispose(disposing);
            }

            // OnContextMenuStripOpening
            void OnContextMenuStripOpening(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // Focus is busy with container, so block if user just clicked to close the menu
                if (m_ClickedClosing)
                {
                    // A left click on this part that closed the menu also fires OnClick, which
                    // would reopen it. Cancelling here turns that click into a plain close, and
                    // the flag resets for the next open.
                    e.Cancel = true;
                    m_ClickedClosing = false;
                }
            }

            // OnContextMenuStripClosing
            private void OnContextMenuStripClosing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
            {
                // Determine closing state
                bool hoveringButton = ClientRectangle.Contains(PointToClient(Control.MousePosition));
                // Set only when the left button is down and the cursor is over this part, which is
                // the case where OnClick will try to show the menu again.
                m_ClickedClosing = ((Control.MouseButtons == MouseButtons.Left) && hoveringButton);

                // Sync button states
                if (hoveringButton)
                {
                    // The cursor is still over the part, so it returns to the hover look rather
                    // than Pressed.
                    State = ButtonAdvState.MouseOver;                    
                }
                else
                {
                    State = ButtonAdvState.Normal;
                }
                // The peer button part is updated to match, minus Pressed.
                this.SyncLinkedButtonState();
            }

            // PaintArrow
            private static void PaintArrow(Graphics graphics, Rectangle dropDownRect, bool enabled)
            {
                // Paint Down facing arrow
                Point middle = new Point(dropDownRect.Left + dropDownRect.Width / 2, dropDownRect.Top + dropDownRect.Height / 2);
                // Small triangle around the centre: for a 20×23 rectangle the middle is (10,11)
                // and the points are (8,10), (13,10) and (10,13).
                Point[] arrow = new Point[]{ new Point(middle.X - 2, middle.Y - 1), 
											new Point(middle.X + 3, middle.Y - 1), 
											new Point(middle.X, middle.Y + 2)};
                // A disabled part draws the arrow in grey text colour.
                graphics.FillPolygon((enabled) ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
            }
        }

    }
}
