/*
 * Provides a button that opens a borderless, topmost pop-up form holding a ListBoxAdv of nine
 * fixed line widths, each drawn as a line of that thickness broken by its localized label.
 * Clicking the button shows the pop-up beside its right edge and preselects the current LineWidth.
 * Picking an entry maps the list index back to a LineWidth, stores it, raises the change event and
 * hides the pop-up; Escape or loss of focus closes it and resets the button state. The index
 * mapping in SetLineStyleListIndex and SelectedLineWidthFromList depends on the order in which the
 * constructor adds the items. A flag shared with the selection handler keeps preselection done in
 * code from counting as a user pick.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Mivotor.Common.Controls
{
    [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner), typeof(IDesigner))]
    public class LineWidthButton : Syncfusion.Windows.Forms.ButtonAdv
    {
        /// <summary>
        /// Pop-up host for the list. It stays null until the button is first clicked, then
        /// ShowDropDown creates it once and reuses it on later clicks.
        /// </summary>
        private Form m_DropDown;
        private LineWidth m_LineWidth;
        /// <summary>
        /// PropertyValueChanged and LineWidthChanged both add to and remove from this one delegate.
        /// A handler attached through either name receives the same notifications, raised by
        /// OnPropertyValueChanged.
        /// </summary>
        private EventHandler m_LineWidthChanged;
        /// <summary>
        /// Hides the base class event of the same name, so subscribers here are routed to the line
        /// width delegate instead of the base one.
        /// </summary>
        public new event EventHandler PropertyValueChanged
        {
            add { m_LineWidthChanged += value; }
            remove { m_LineWidthChanged -= value; }
        }

        public event EventHandler LineWidthChanged
        {
            add
            {
                m_LineWidthChanged += value;
            }
            remove
            {
                m_LineWidthChanged -= value;
            }
        }
        protected virtual void OnPropertyValueChanged()
        {
            if (m_LineWidthChanged != null)
                m_LineWidthChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Setting this property only stores the value. It raises no event and does not move the
        /// list selection; the list is synchronised from this value the next time the pop-up opens.
        /// </summary>
        public LineWidth LineWidth
        {
            get { return m_LineWidth; }
            set
            {
                m_LineWidth = value;
            }
        }

        /// <summary>
        /// Owner-drawn list shown inside the pop-up. Its item order defines the indices 0 to 8 used
        /// by the two mapping methods.
        /// </summary>
        ListBoxAdv m_LineStyleList = new ListBoxAdv();
        /// <summary>
        /// SetLineStyleListIndex clears this while it sets SelectedIndex in code. The selection
        /// handler then ignores that change, instead of storing it, raising the event and hiding
        /// the pop-up.
        /// </summary>
        bool m_HandleSelectedIndexChangedEvent = true;
        public LineWidthButton()
        {
            m_LineStyleList.DrawMode = DrawMode.OwnerDrawFixed;
            m_LineStyleList.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            m_LineStyleList.Items.Clear();
            m_LineStyleList.Items.Add(LineWidth.QuarterPt);
            m_LineStyleList.Items.Add(LineWidth.HalfPt);
            m_LineStyleList.Items.Add(LineWidth.ThreeQuarterPt);
            m_LineStyleList.Items.Add(LineWidth.OnePt);
            m_LineStyleList.Items.Add(LineWidth.OneAndHalfPt);
            m_LineStyleList.Items.Add(LineWidth.TwoAndQuarterPt);
            m_LineStyleList.Items.Add(LineWidth.ThreePt);
            m_LineStyleList.Items.Add(LineWidth.FourAndHalfPt);
            m_LineStyleList.Items.Add(LineWidth.SixPt);
            // IntegralHeight is turned off first so the list keeps the exact height computed next,
            // rather than having it snapped to whole rows.
            m_LineStyleList.IntegralHeight = false;
            // Sizes the list to show every item without scrolling: item count times row height,
            // plus the border taken as outer height minus client height. For example, 9 rows of 13
            // pixels with a 4 pixel border give 121.
            m_LineStyleList.Height = m_LineStyleList.Items.Count * m_LineStyleList.ItemHeight + (m_LineStyleList.Size.Height - m_LineStyleList.ClientSize.Height);
            // This handler runs after ListBoxAdv has drawn its own background and text, because
            // ListBoxAdv raises DrawItem only at the end of OnDrawItem. Its output therefore
            // covers theirs.
            m_LineStyleList.DrawItem += new DrawItemEventHandler(m_LineStyleList_DrawItem);
            m_LineStyleList.SelectedIndexChanged += new EventHandler(m_LineStyleList_SelectedIndexChanged);
            m_LineStyleList.KeyPress += new KeyPressEventHandler(m_LineStyleList_KeyPress);
            m_LineStyleList.LostFocus += new EventHandler(m_LineStyleList_LostFocus);
        }

        private void m_LineStyleList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Only a state of exactly Selected gets the light gray fill. A selected item that also
            // carries other flags, such as Focus, takes the default background instead.
            if (e.State == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(245, 245, 245)), e.Bounds);
            }
            else
            {
                e.DrawBackground();
            }
            LineWidth lineWidth = (LineWidth)m_LineStyleList.Items[e.Index];
            DrawItem(e.Graphics, e.Bounds, lineWidth);
            
        }

        /// <summary>
        /// The localized label sits 5 pixels in from the left edge, at the top of the bounds. A
        /// line of the converted point width runs along the vertical middle from the left edge to
        /// the label, and from the label's right side to the right edge. For bounds 0 to 100 across
        /// and 0 to 20 down with a 30.4 pixel label, the midline is y 10 and the segments run 0 to
        /// 5 and 35 to 100; the int cast truncates 35.4. A disabled button draws in gray.
        /// </summary>
        private void DrawItem(Graphics graphics, Rectangle clientRectangle, LineWidth lineWidth)
        {
            float borderWidth = (float)lineWidth.ConvertToPT();
            string displayText = lineWidth.ToLocalizedString();
            SizeF sizeF = graphics.MeasureString(displayText, Font);
            Point clientPoint = new Point(clientRectangle.Left + 5, clientRectangle.Top);
            RectangleF displayRectangle = new RectangleF(clientPoint, sizeF);

            Brush foreBrush = Enabled ? Brushes.Black : Brushes.Gray;
            Pen pen = new Pen(foreBrush, borderWidth);
            Point startPoint = new Point(clientRectangle.Left, (clientRectangle.Top + clientRectangle.Bottom) / 2);
            Point endPoint = new Point((int)displayRectangle.Left, (clientRectangle.Top + clientRectangle.Bottom) / 2);

            Point startPoint1 = new Point((int)displayRectangle.Right, (clientRectangle.Top + clientRectangle.Bottom) / 2);
            Point endPoint1 = new Point(clientRectangle.Right, (clientRectangle.Top + clientRectangle.Bottom) / 2);

            graphics.DrawLine(pen, startPoint, endPoint);
            graphics.DrawLine(pen, startPoint1, endPoint1);
            graphics.DrawString(displayText, Font, foreBrush, displayRectangle);
        }
        private void m_LineStyleList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while SetLineStyleListIndex is preselecting. Otherwise the event fires only
            // when the picked width differs from the stored one, but the pop-up is hidden on every
            // handled change.
            if (m_HandleSelectedIndexChangedEvent)
            {
                LineWidth tempLineWidth = SelectedLineWidthFromList();
                if (this.LineWidth != tempLineWidth)
                {
                    this.LineWidth = tempLineWidth;
                    OnPropertyValueChanged();
                }
                // Hides the form directly rather than through HideDropDown, so the button State is
                // not reset to Normal at this point.
                if (m_DropDown != null)
                    m_DropDown.Hide();
            }
        }

        private void m_LineStyleList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape. Marking it handled closes the pop-up and keeps the key from
            // being processed further.
            if (e.KeyChar == 27)
            {
                HideDropDown();
                e.Handled = true;
            }

        }

        private void m_LineStyleList_LostFocus(object sender, EventArgs e)
        {
            HideDropDown();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The pop-up opens after the base click processing, so Click subscribers run before it
            // appears.
            ShowDropDown();

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
           
                Point[] points = new Point[4];
                 int top;
                 int left;

                // The arrow position comes from the clip rectangle: left is 14 pixels in from its
                // right edge, and top is 3 above its vertical middle. The points form a
                // right-pointing triangle 4 wide and 8 tall, with the fourth point closing the
                // shape. For a 24 pixel high clip ending at x 80, the points are (66,9), (70,13)
                // and (66,17).
                left =e.ClipRectangle.Right - 14 ;
                top = e.ClipRectangle.Height / 2 -3;
                points[0] = points[ 3] = new Point(left, top);
                points[1] = new Point(left + 4, top + 4);
                points[2] = new Point(left, top + 8);

                e.Graphics.InterpolationMode =System.Drawing.Drawing2D.InterpolationMode.High;
                e.Graphics.CompositingQuality =System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                e.Graphics.FillPolygon(Brushes.Black, points);



        }

        private void SetLineStyleListIndex(LineWidth lineWidth)
        {
            // Does nothing when the list is missing or holds fewer than five items. A width
            // outside the nine cases leaves the current selection unchanged. The case indices must
            // match the order of Items.Add in the constructor.
            if (m_LineStyleList == null || m_LineStyleList.Items.Count < 5)
            {
                return;
            }
            m_HandleSelectedIndexChangedEvent = false;
            switch (lineWidth)
            {
                case LineWidth.QuarterPt:
                    m_LineStyleList.SelectedIndex = 0;
                    break;
                case LineWidth.HalfPt:
                    m_LineStyleList.SelectedIndex = 1;
                    break;
                case LineWidth.ThreeQuarterPt:
                    m_LineStyleList.SelectedIndex = 2;
                    break;
                case LineWidth.OnePt:
                    m_LineStyleList.SelectedIndex = 3;
                    break;
                case LineWidth.OneAndHalfPt:
                    m_LineStyleList.SelectedIndex = 4;
                    break;
                case LineWidth.TwoAndQuarterPt:
                    m_LineStyleList.SelectedIndex = 5;
                    break;
                case LineWidth.ThreePt:
                    m_LineStyleList.SelectedIndex = 6;
                    break;
                case LineWidth.FourAndHalfPt:
                    m_LineStyleList.SelectedIndex = 7;
                    break;
                case LineWidth.SixPt:
                    m_LineStyleList.SelectedIndex = 8;
                    break;
                default:
                    break;
            }
            m_HandleSelectedIndexChangedEvent = true;
        }

        /// <summary>
        /// Inverse of SetLineStyleListIndex. No selection (index -1), any index outside 0 to 8, or
        /// a list with fewer than five items all yield QuarterPt.
        /// </summary>
        private LineWidth SelectedLineWidthFromList()
        {
            if (m_LineStyleList == null || m_LineStyleList.Items.Count < 5)
            {
                return LineWidth.QuarterPt;
            }
            switch (m_LineStyleList.SelectedIndex)
            {
                case 0:
                    return LineWidth.QuarterPt;
                case 1:
                    return LineWidth.HalfPt;
                case 2:
                    return LineWidth.ThreeQuarterPt;
                case 3:
                    return LineWidth.OnePt;
                case 4:
                    return LineWidth.OneAndHalfPt;
                case 5:
                    return LineWidth.TwoAndQuarterPt;
                case 6:
                    return LineWidth.ThreePt;
                case 7:
                    return LineWidth.FourAndHalfPt;
                case 8:
                    return LineWidth.SixPt;
                default:
                    return LineWidth.QuarterPt;
            }
        }
        private void ShowDropDown()
        {
            // The pop-up form is built only once and keeps the list as its child from then on.
            if (m_DropDown == null)
            {
                m_DropDown = new Form();
                m_DropDown.TopMost = true;
                m_DropDown.FormBorderStyle = FormBorderStyle.None;
                m_DropDown.ShowInTaskbar = false;
                m_DropDown.ShowIcon = false;
                m_DropDown.Controls.Add(m_LineStyleList);
            }
            // Shows the button pressed while the pop-up is open; HideDropDown puts it back to
            // Normal.
            State = Syncfusion.Windows.Forms.ButtonAdvState.Pressed;
            m_DropDown.Size = m_LineStyleList.Size;
            m_DropDown.StartPosition = FormStartPosition.Manual;
            // Places the pop-up's top-left corner at the button's top-right corner, in screen
            // coordinates.
            Point p = this.PointToScreen(new Point(Width, 0));
            m_DropDown.Location = p;
           
            // Preselects the current width before showing, with the selection handler suppressed,
            // so opening the pop-up never raises the change event.
            SetLineStyleListIndex(LineWidth);
            if (!m_DropDown.Visible)
            {

                m_DropDown.Show();
            }
           
        }

       

        /// <summary>
        /// Used for Escape and focus loss. It tolerates being called before the pop-up exists and
        /// always returns the button to the Normal state.
        /// </summary>
        private void HideDropDown()
        {
            if (m_DropDown != null)
                m_DropDown.Hide();
            State = Syncfusion.Windows.Forms.ButtonAdvState.Normal;
        }
    }
}
