/*
 * Provides a drop-down list combo box whose nine fixed items are LineWidth values, each drawn as a
 * line of that thickness around its localized label. The drawing appears both in the list and in
 * the edit portion. The constructor fills the items and hooks owner drawing of the list. OnPaint
 * draws the current selection itself, and OnSelectedIndexChanged copies the selected item into the
 * stored width, raising the change event when it differs. Items and ItemsImageIndexes are hidden
 * from the designer so the fixed list is neither edited nor serialized there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using System.ComponentModel.Design;

namespace Mivotor.Common.Controls
{
    [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner), typeof(IDesigner))]
    public class LineWidthComboBoxAdv : ComboBoxAdv
    {
        /// <summary>
        /// Starts at ThreeQuarterPt, the same width OnPaint falls back to when nothing is selected.
        /// </summary>
        private LineWidth m_LineWidth = LineWidth.ThreeQuarterPt;
        /// <summary>
        /// Shared by PropertyValueChanged and LineWidthChanged, so both names deliver the same
        /// notifications.
        /// </summary>
        private EventHandler m_LineWidthChanged;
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
        public LineWidth LineWidth
        {
            get { return m_LineWidth; }
            set {
                m_LineWidth = value;
                // The width is stored before the item is selected. Any OnSelectedIndexChanged call
                // caused by that selection therefore finds the stored width already equal and
                // raises no change event for a value set in code.
                this.SelectedItem = m_LineWidth;
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, so the fixed items added
        /// in InitializeComponent are not persisted into form code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ComboBoxBaseDataBound.ObjectCollection Items
        {
            get
            {
                return base.Items;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageIndexItemCollection ItemsImageIndexes
        {
            get
            {
                return base.ItemsImageIndexes;
            }
        }

        public LineWidthComboBoxAdv()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Makes the combo a non-editable drop-down list in Office 2007 style, and switches the
        /// list portion to owner-drawn fixed rows. It then adds the nine widths in ascending order
        /// and sets MaxDropDownItems to the item count so all nine can show at once.
        /// ListBox_DrawItem draws each row.
        /// </summary>
        private void InitializeComponent()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Style =Syncfusion.Windows.Forms.VisualStyle.Office2007;
            Office2007ColorTheme =Syncfusion.Windows.Forms.Office2007Theme.Default;
            // Draw Mode
            this.ListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.Items.Clear();
            this.Items.Add(LineWidth.QuarterPt);
            this.Items.Add(LineWidth.HalfPt);
            this.Items.Add(LineWidth.ThreeQuarterPt);
            this.Items.Add(LineWidth.OnePt);
            this.Items.Add(LineWidth.OneAndHalfPt);
            this.Items.Add(LineWidth.TwoAndQuarterPt);
            this.Items.Add(LineWidth.ThreePt);
            this.Items.Add(LineWidth.FourAndHalfPt);
            this.Items.Add(LineWidth.SixPt);
            MaxDropDownItems = Items.Count;
            this.ListBox.DrawItem += new DrawItemEventHandler(ListBox_DrawItem);
        }
        /// <summary>
        /// Lays out the label 5 pixels from the left at the top of the bounds, with the line split
        /// around it at the vertical middle. It serves both the list rows and the edit portion.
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
      
        protected override void OnPaint(PaintEventArgs e)
        {

            if (NeedLayout)
                this.Layout(e.Graphics);

            this.DrawEditPortionBorderAndBackground(e);
            this.DrawDropDownPortion(e);
            this.DrawListPortion(e);
            // Replaces base painting: base helpers draw the border, drop-down button and list
            // portion, then the selected width is drawn over the text box bounds. With nothing
            // selected it draws ThreeQuarterPt.
            LineWidth lineWidth = SelectedItem != null ? (LineWidth)SelectedItem : LineWidth.ThreeQuarterPt;
            
            DrawItem(e.Graphics, TextBox.Bounds, lineWidth);
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // This is a direct unboxing cast, so SelectedItem is expected to hold a LineWidth
            // whenever the index changes.
            LineWidth tempLineWidth = (LineWidth)SelectedItem;

            // Raises the event only on an actual change. It invokes the shared delegate directly
            // rather than through OnPropertyValueChanged.
            if(m_LineWidth !=tempLineWidth)
            {
                m_LineWidth =tempLineWidth;
              
                if (m_LineWidthChanged != null)
                    m_LineWidthChanged(this, EventArgs.Empty);
            }
           
        }
        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Only a state of exactly Selected gets the pale blue fill; other state combinations
            // use the default background.
            if (e.State == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(203, 218, 240)), e.Bounds);

            }
            else
            {
                e.DrawBackground();
            }

            LineWidth lineWidth = (LineWidth)Items[e.Index];
            DrawItem(e.Graphics, e.Bounds, lineWidth);
        }
    }
}
