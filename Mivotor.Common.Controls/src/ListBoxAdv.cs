/*
 * Extends ListBox into an always owner-drawn list that paints its own item backgrounds and text,
 * with a gradient highlight for selected items in the Office2007 style. OnDrawItem draws the
 * background and then the item's ToString text before the base call raises DrawItem, so
 * subscribers paint over that output. WndProc fills the client area below the last item before
 * each paint and skips background erasing. It also repaints the whole control on scrolling.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Syncfusion.Windows.Forms;
using Mivotor.Common.Controls;
namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Represents an advanced list box control supporting Office2007 style.
    /// </summary>
    [CLSCompliant(true)]
    [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    [Description("Represents an advanced combo box control supporting Office2007 style.")] 
    public class ListBoxAdv : ListBox
    {
        #region Fields

        // Border colors for Office2007 theme.
        private static readonly Color c_borderColorOffice2007 = Color.FromArgb(200, 177, 128);

        /// <summary>
        /// Gradient end colors for the lower half of a selected item, followed by the color of the
        /// lines framing that half.
        /// </summary>
        private static readonly Color c_foreColorBottomFirstOffice2007 = Color.FromArgb(255, 213, 98);
        private static readonly Color c_foreColorBottomLastOffice2007 = Color.FromArgb(255, 228, 145);
        private static readonly Color c_foreColorBottomLineOffice2007 = Color.FromArgb(255, 248, 181);

        // Background color for top portion of selected and hot tracking item for Office2007 theme.
        private static readonly Color c_foreColorTopFirstOffice2007 = Color.FromArgb(255, 253, 235);
        /// <summary>
        /// End color of the top-half gradient, paired with the start color above it.
        /// </summary>
        private static readonly Color c_foreColorTopLastOffice2007 = Color.FromArgb(255, 235, 178);

        // Text Color for hot tracked and selected item for Office2007 theme.
        private static readonly Color c_textColorOffice2007 = Color.Black;

        /// <summary>
        /// Office2007 selects the gradient drawing path; any other style falls back to the default
        /// background for the item state.
        /// </summary>
        private VisualStyle editorStyle = VisualStyle.Office2007;
        private Office2007Theme m_Office2007ColorSchema = Office2007Theme.Default;
        #endregion

        #region Constants
        /// <summary>
        /// Win32 message identifiers handled in WndProc.
        /// </summary>
        private const uint WM_PAINT = 0xF;
        private const uint WM_MOUSEWHEEL = 0x020A;
        private const uint WM_VSCROLL = 0x0115;
        private const uint WM_ERASEBKGND = 20;
        #endregion

        #region  Visual Styles
        /// <summary>
        /// Specifies an advanced appearance and behavior.
        /// </summary>
        [Description("Specifies an advanced appearance and behavior.")]
        [Category("Appearance")]
        [TypeConverter(typeof(Syncfusion.Windows.Forms.Design.DefaultVisualStyleEnumFilter))]
        [DefaultValue(VisualStyle.Office2007)]
        public VisualStyle Style
        {
            get
            {
                return this.editorStyle;
            }
            set
            {
                // Only a real change triggers restyling, and invalidation waits until a window
                // handle exists.
                if (this.editorStyle != value)
                {
                    this.editorStyle = value;
                    this.UpdateStyles();
                    if (this.IsHandleCreated)
                    {
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies an Office 2007 color schema.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(Office2007Theme.Default)]
        [Description("Specifies an Office 2007 color schema.")]
        public Office2007Theme Office2007ColorSchema
        {
            get
            {
                return this.m_Office2007ColorSchema;
            }
            set
            {
                // Each assignment repaints the control, even when the value is unchanged.
                this.m_Office2007ColorSchema = value;
                Invalidate();
            }
        }
        #endregion

        #region DrawMode Iherited Property Override
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DrawMode DrawMode
        {
            // The getter always reports OwnerDrawFixed, and the setter forces the base to
            // OwnerDrawFixed whatever value is passed. Item drawing therefore always goes through
            // OnDrawItem. The property is hidden from the designer and its serialization.
            get { return DrawMode.OwnerDrawFixed; }
            set
            {
                if (value == DrawMode.OwnerDrawFixed)
                {
                    base.DrawMode = value;
                    return;
                }
                base.DrawMode = DrawMode.OwnerDrawFixed;

            }
        }
        #endregion
        /// <summary>
        /// Exposes the base item collection, adding a custom collection editor in the designer.
        /// </summary>
        [Editor(typeof(ColorListItemCollectionEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public new System.Windows.Forms.ListBox.ObjectCollection Items
        {
            get
            {
                return base.Items;
            }
        }
        #region Constructor
        public ListBoxAdv()
            : base()
        {

            // Goes through the overriding property above, which pins the base mode to
            // OwnerDrawFixed.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }
        #endregion


        protected override void OnDrawItem(DrawItemEventArgs e)
        {
           
            DrawItemBackground(e);
            DrawItemText(e);
            // The base call comes last because it raises DrawItem, letting handlers draw on top of
            // the background and text drawn here.
            base.OnDrawItem(e);
        }
 
        protected override void OnSizeChanged(EventArgs e)
        {
            // Repaints the whole control on resize so the background filler and item highlights
            // are redrawn.
            base.OnSizeChanged(e);
            this.Invalidate();
        }
    

        protected virtual void DrawItemBackground(DrawItemEventArgs e)
        {
            // Office2007 draws the gradient highlight; any other style uses the default background
            // for the item state.
            if (Style == VisualStyle.Office2007)
                DrawItemBackgroundOffice2007(e);
            else
            {
                
                e.DrawBackground();
            }
        }
       
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case (int)WM_PAINT:
                    // Fills the unused area below the items before base processing paints the
                    // items themselves.
                    DrawBackground();
                    break;
                case (int)WM_VSCROLL:
                case (int)WM_MOUSEWHEEL:
                    // Scrolling shifts the items, so the whole control is invalidated to redraw
                    // highlights and the filler area.
                    this.Invalidate();
                    break;

               case (int)WM_ERASEBKGND:
                    // Returning without calling base skips the default background erase. The
                    // background is painted instead by DrawBackground and the per-item drawing.
                    return;
                default:
                     break;
            }
             base.WndProc(ref m);           
            
        }

        /// <summary>
        /// The bit test treats any state containing Selected as selected. Selected items get a
        /// one-pixel border whose lines stop one pixel short of each corner, then a 2 pixel inset
        /// split into top and bottom vertical gradients, then light lines along the sides and
        /// bottom of the lower half. For bounds (0,0,100,20) the top border runs from x 1 to 98 and
        /// the inset is (2,2,96,16). The halves start at y 2 and y 10 with height 8, and the lower
        /// lines lie at x 1, x 98 and y 18.
        /// </summary>
        protected virtual void DrawItemBackgroundOffice2007(DrawItemEventArgs e)
        {
            // Draw the Office 2007 theme item background for normal, hot tracked and selected states.
            if ((e.State & DrawItemState.Selected) != 0)
            {
                Rectangle rect = e.Bounds;

                // DrawBorder
                e.Graphics.FillRectangle(new SolidBrush(BackColor), rect);
                Pen outerPen = new Pen(c_borderColorOffice2007);
                e.Graphics.DrawLine(outerPen, rect.X + 1, rect.Y, rect.Right - 2, rect.Y);
                e.Graphics.DrawLine(outerPen, rect.X, rect.Y + 1, rect.X, rect.Bottom - 2);
                e.Graphics.DrawLine(outerPen, rect.X + 1, rect.Bottom - 1, rect.Right - 2, rect.Bottom - 1);
                e.Graphics.DrawLine(outerPen, rect.Right - 1, rect.Y + 1, rect.Right - 1, rect.Bottom - 2);

                rect.Inflate(-2, -2);

                // draw top gradient
                RectangleF topRect = new RectangleF(rect.X, rect.Y,  rect.Width, rect.Height / 2f);
                using (LinearGradientBrush topGradBrush =
                    new LinearGradientBrush(topRect, c_foreColorTopFirstOffice2007, c_foreColorTopLastOffice2007, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(topGradBrush, topRect);
                }

                // draw bottom gradient
                RectangleF bottomRect = new RectangleF(rect.X, rect.Y + rect.Height / 2f, rect.Width, rect.Height / 2f);
                using (LinearGradientBrush bottomGradBrush =
                    new LinearGradientBrush(bottomRect, c_foreColorBottomFirstOffice2007, c_foreColorBottomLastOffice2007, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(bottomGradBrush, bottomRect);
                }

                //Draw lines
                Pen lbr = new Pen(c_foreColorBottomLineOffice2007);
                e.Graphics.DrawLine(lbr, bottomRect.X - 1, bottomRect.Y, bottomRect.X - 1, bottomRect.Bottom);
                e.Graphics.DrawLine(lbr, bottomRect.Right, bottomRect.Y, bottomRect.Right, bottomRect.Bottom);
                e.Graphics.DrawLine(lbr, bottomRect.X, bottomRect.Bottom, bottomRect.Right, bottomRect.Bottom);                
            }

            else
            {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);
            }
        }

        protected virtual void DrawItemText(DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw.
            if (e.Index == -1)
                return;
         
            int left = e.Bounds.Left ;
            Font font = Font == null ? e.Font : Font;
            // Text starts at the row's left edge and is centered vertically with integer division.
            // For example, a 20 pixel row with a 13 pixel font puts the text 3 pixels below the
            // row top.
            int top = e.Bounds.Top + (e.Bounds.Height - font.Height) / 2;
            
            // Uses the item's ToString. A DrawItem subscriber may paint over it afterwards, as the
            // line width controls do.
            string itemText = Items[e.Index].ToString();
           
            if (!string.IsNullOrEmpty(itemText))
            {
                // The Office2007 style forces black text; otherwise the state's foreground color
                // is used.
                Color textColor = Style == VisualStyle.Office2007 ? c_textColorOffice2007 : e.ForeColor;
                Brush textBrush = new SolidBrush(textColor);

                try
                {
                    e.Graphics.DrawString(itemText, font, textBrush, left, top);
                }
                finally
                {
                    // The brush is created per item and disposed here even if DrawString throws.
                    if (textBrush != null)
                    {
                        textBrush.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws controls background exclude the items area.
        /// In designing stage we could have space between and bellow the items,
        /// so we have to fill this space with controls background color.
        /// </summary>
        private void DrawBackground()
        {
            // calculate item bounds
            int itemBoundsHeight = 0;
            // Sums the heights of all items, including those scrolled out of view.
            for (int i = 0; i < this.Items.Count; i++)
            {
                itemBoundsHeight += GetItemHeight(i);
            }
            

            // if the first of the items area is not listbox top line then 
            // we have to recalculate items area height because
            // items area is begin painted from negative position 
            // and main height not same as included height.
            if (Items.Count > 0)
            {                
                Rectangle irect = GetItemRectangle(0);
                if (irect.Y < 0)
                {                    
                    // When the list is scrolled, item 0 sits above the client area at a negative
                    // Y, and that hidden part is subtracted so the sum is measured from the client
                    // top. For example, nine 13 pixel items scrolled so item 0 is at -26 give 117
                    // - 26 = 91.
                    itemBoundsHeight -= Math.Abs(irect.Y);
                }
            }          

            // fill space below item area height
            if (itemBoundsHeight < ClientRectangle.Height)
            {
                // Fills from the end of the items to the client bottom with BackColor, using
                // CreateGraphics because this runs from WndProc rather than from a paint handler.
                // With 91 pixels of items in a 121 pixel client, it fills y 91 to 121 across the
                // full width.
                using (Graphics dc = this.CreateGraphics())
                {
                    using (SolidBrush brush = new SolidBrush(BackColor))
                    {
                        Rectangle nonvisibleBounds
                            = new Rectangle(0, itemBoundsHeight,
                                            ClientRectangle.Width,
                                            ClientRectangle.Height - itemBoundsHeight);

                        dc.FillRectangle(brush, nonvisibleBounds);
                    }
                }
            }
        }		
    }

}
