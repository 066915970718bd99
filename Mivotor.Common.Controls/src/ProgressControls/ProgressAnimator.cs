/*
 * Shows an animated image with optional text on a panel the caller supplies, centred on a given
 * point, while work runs. StartProgress sizes the panel to fit the text, places and shows it,
 * paints the first frame, then registers with ImageAnimator so that each frame change repaints the
 * panel directly through CreateGraphics. StopProgress removes that registration and hides the
 * panel. The running flag, set by StartProgress and cleared by StopProgress, blocks image changes
 * in between.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls.ProgressControls
{
    public class ProgressAnimator
    {
        /// <summary>
        /// Frame changes that arrive within this many milliseconds of StartProgress are not
        /// repainted.
        /// </summary>
        private static readonly int m_UpdateProgressStartDelay = 100; // 0.1 sec is get started time
        private bool m_ProgressRunning;
        private Panel m_ProgressPanel;
        private Image m_UpdateProgressImage;
        private int m_UpdateProgressStart;
        private string m_Text;
        private Size m_OriginalPanelSize;
        /// <summary>
        /// Captured once in the constructor and used to clear the panel before every frame.
        /// </summary>
        private Color m_BackColor;

        public ProgressAnimator(Panel progressPanel, Image progressImage)
        {
            this.m_ProgressPanel = progressPanel;
            this.m_OriginalPanelSize = this.m_ProgressPanel.Size;
            this.m_BackColor = progressPanel.BackColor;
            this.m_UpdateProgressImage = progressImage;
        }

        public ProgressAnimator(Panel progressPanel): this(progressPanel, Mivotor.Common.Controls.Properties.Resources.UpdateProgress)
        {

        }

        public void StartProgress(string text)
        {
            if (this.m_ProgressPanel.Parent != null)
            {
                // Uses the middle of the parent's size; for example, a 400x300 parent gives
                // (200,150). Without a parent nothing happens.
                this.StartProgress(text, new Point(this.m_ProgressPanel.Parent.Width / 2, this.m_ProgressPanel.Parent.Height / 2));
            }
        }

        /// <summary>
        /// Despite its name, topLeft is used as the panel's centre when the panel is placed.
        /// </summary>
        public void StartProgress(string text, Point topLeft)
        {
            this.m_ProgressRunning = true;

            this.m_Text = text;

            if (string.IsNullOrEmpty(text))
                this.m_ProgressPanel.Size = m_UpdateProgressImage.Size;
            else
                this.m_ProgressPanel.Size = new Size(168, 44);

            using (Graphics g = this.m_ProgressPanel.CreateGraphics())
            {
                SizeF size = g.MeasureString(text, this.m_ProgressPanel.Font);
                // Text is drawn at x=40, after a 4px margin, the 32px image and a gap. For
                // example, text 150px wide gives 190 > 168, so the width becomes 192.
                if (40 + size.Width > this.m_ProgressPanel.Width)
                {
                    // Resize the panel to accommodate title size
                    this.m_ProgressPanel.Width = (int)(42 + size.Width);
                }
            }

            // The panel is only placed and shown when the image has several frames.
            if (ImageAnimator.CanAnimate(this.m_UpdateProgressImage))
            {
                // For example, a 192x44 panel centred on (200,150) is placed at (104,128).
                this.m_ProgressPanel.Location = new Point(topLeft.X - (this.m_ProgressPanel.Width / 2), topLeft.Y - (this.m_ProgressPanel.Height / 2));
                this.m_ProgressPanel.Visible = true;

                this.m_UpdateProgressStart = Environment.TickCount;

                this.AnimateProgress(text);

                ImageAnimator.Animate(this.m_UpdateProgressImage, this.OnUpdateProgressFrameChanged);
            }
        }

        public void StopProgress()
        {
            // The handler must be the same one passed to Animate for the registration to be
            // removed.
            ImageAnimator.StopAnimate(this.m_UpdateProgressImage, this.OnUpdateProgressFrameChanged);

            this.m_ProgressPanel.Refresh();
            this.m_ProgressPanel.Visible = false;

            this.m_UpdateProgressStart = 0;

            this.m_ProgressRunning = false;
        }

        public Image ProgressImage
        {
            get { return this.m_UpdateProgressImage; }
            set
            {
                // Changes are ignored while running, so StopProgress unregisters the same image
                // that Animate was given.
                if (!this.m_ProgressRunning)
                {
                    this.m_UpdateProgressImage = value;
                }
            }
        }

        private void AnimateProgress(string text)
        {
            ImageAnimator.UpdateFrames();
            using (Graphics g = this.m_ProgressPanel.CreateGraphics())
            {
                using (Brush b = new SolidBrush(m_BackColor))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    // Fills the whole panel so that the previous frame and text do not show
                    // through.
                    g.FillRectangle(b, new Rectangle(new Point(0, 0), m_ProgressPanel.Size));
                    // The image is always scaled to 32x32, whatever its own size.
                    g.DrawImage(this.m_UpdateProgressImage, 4, 4, 32, 32);
                    SizeF size = g.MeasureString(text, this.m_ProgressPanel.Font);
                    g.DrawString(text, this.m_ProgressPanel.Font, Brushes.Black, 40, (this.m_ProgressPanel.Height - size.Height) / 2, StringFormat.GenericDefault);
                }
            }
        }

        private void OnUpdateProgressFrameChanged(object sender, EventArgs e)
        {
            // Skips painting once the panel is disposed, or while the start delay has not passed.
            if (!this.m_ProgressPanel.IsDisposed && Environment.TickCount - this.m_UpdateProgressStart > m_UpdateProgressStartDelay)
                this.AnimateProgress(this.m_Text);
        }
    }
}
