/*
 * Draws a caption with an optional image to its left and a horizontal line running from the end of
 * the text to the right edge, all centred vertically. Setting Image or LineColor triggers a
 * repaint, and resizing repaints through ResizeRedraw. When UseMnemonic is on, pressing the
 * caption's access key moves focus to the next control after this one inside the same parent.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// ParentControlDesigner lets other controls be dropped onto this control at design time.
    /// </summary>
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
    public class SeparatorLine : Control
    {
        private Image m_Image;
        public Image Image
        {
            get { return m_Image; }
            set
            {
                // Invalidate makes the next paint use the new image.
                m_Image = value;
                Invalidate();
            }
        }

        private Color m_LineColor = Color.LightGray;
        public Color LineColor
        {
            get { return m_LineColor; }
            set
            {
                m_LineColor = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool UseMnemonic { get; set; }

        public SeparatorLine()
        {
            // initialize the settings and styles for the controls in the similar way as used by Windows for group boxes
            SetStyle(ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.UserPaint |
                     ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;

            // no tabstop
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r;
            if (Image == null)
            {
                // The rectangle is one pixel smaller than the client area, so Right and Bottom
                // stay on visible pixels.
                r = new Rectangle(0, 0, Width - 1, Height - 1);
            }
            else
            {
                // Example: Width 200 with a 16-pixel image gives r = (16, 0, 183, Height-1), so
                // the text starts just after the image.
                r = new Rectangle(Image.Width, 0, Width - 1 - Image.Width, Height - 1);
            }
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap)
                                        {
                                            Trimming = StringTrimming.EllipsisCharacter,
                                            LineAlignment = StringAlignment.Center,
                                            Alignment = StringAlignment.Near
                                        };
            if (UseMnemonic)
            {
                // indicate that the first "&" in the caption means Mnemonic (underline the next char or don't display & if it is "&&")
                stringFormat.HotkeyPrefix = ShowKeyboardCues
                                                ? HotkeyPrefix.Show
                                                : HotkeyPrefix.Hide;
            }

            // display an icon if available
            if (Image != null)
            {
                // Example: Height 20 gives a midpoint of (19+0)/2 = 9, so a 16-pixel image is
                // drawn at y = 9-8 = 1.
                e.Graphics.DrawImage(Image, 0, (r.Bottom + r.Top) / 2 - Image.Height / 2);
            }

            // display the caption
            if (Enabled)
            {
                using (SolidBrush b = new SolidBrush(ForeColor))
                {
                    e.Graphics.DrawString(Text, Font, b, r, stringFormat);
                }
            }
            else
            {
                // Disabled text is drawn in the system's disabled style instead of with ForeColor.
                ControlPaint.DrawStringDisabled(e.Graphics, Text, Font, Color.Transparent, r, stringFormat);
            }

            // measure the width of the text
            SizeF textSize = e.Graphics.MeasureString(Text, Font);

            // display the line
            if (textSize.Width + 2 < r.Width)
            {
                using (Pen pen = new Pen(LineColor))
                {
                    // large enough
                    Point line1 = new Point(r.Left + (int)textSize.Width + 3, (r.Bottom + r.Top) / 2);
                    // Example: r.Left 16 and text width 50 give a line from x = 69 to r.Right =
                    // 199.
                    Point line2 = new Point(r.Right, line1.Y);

                    e.Graphics.DrawLine(pen, line1, line2);
                }
            }

            // start raising events now
            base.OnPaint(e);
        }

        /// <summary>
        /// Returning false lets other controls handle the key when mnemonics are off, the control
        /// is hidden or disabled, or the character is not this caption's access key.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            if (!UseMnemonic || !Enabled || !Visible
                || !IsMnemonic(charCode, Text))
            {
                return false;
            }

            Control parent = Parent;
            // Selects the next control after this one in tab order, forward, without wrapping,
            // including nested children and controls that are not tab stops.
            if ((parent != null)
                && parent.SelectNextControl(this, true, false, true, false) && !parent.ContainsFocus)
            {
                // focus the parent control
                parent.Focus();
            }

            // The key counts as handled even when no next control could be selected.
            return true;
        }
    }
}
