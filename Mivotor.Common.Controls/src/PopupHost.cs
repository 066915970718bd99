using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Configuration holder that creates a PopupHostForm lazily and pushes its settings onto it.
    /// Setters forward to the form only while one exists, and CreateForm copies every setting
    /// again, so values set before the first show still take effect.
    /// </summary>
    public class PopupHost
    {
        private Control m_Content;
        private bool m_CloseOnEscape;
        private bool m_DestroyFormOnClose;
        private Size m_PreviousSize = Size.Empty;

        /// <summary>
        /// Defaults give a borderless 300 by 280 popup that is rebuilt after every close.
        /// </summary>
        public PopupHost()
        {
            FormBorderStyle = FormBorderStyle.None;
            SizeGripStyle = SizeGripStyle.Auto;
            FormSize = new Size(300, 280);
            DestroyFormOnClose = true;
        }

        /// <summary>
        /// The underlying popup form.
        /// </summary>
        public PopupHostForm Form { get; private set; }

        /// <summary>
        /// The content displayed on the popup form.
        /// </summary>
        public Control Content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                if (Form != null)
                {
                    Form.Content = m_Content;
                }
            }
        }

        public bool CloseOnEscape
        {
            get { return m_CloseOnEscape; }
            set
            {
                m_CloseOnEscape = value;
                if (Form != null)
                {
                    Form.CloseOnEscape = m_CloseOnEscape;
                }
            }
        }

        /// <summary>
        /// The size of the popup form.
        /// </summary>
        public Size FormSize { get; set; }

        /// <summary>
        /// Flag indicating whether the form should keep its size between invocations.
        /// </summary>
        public bool KeepSize { get; set; }

        /// <summary>
        /// Flag indicating whether the popup form should not activate when it is shown. Set this to true if your popup
        /// will be triggered by a mouse hover.
        /// </summary>
        public bool ShowWithoutActivation { get; set; }

        /// <summary>
        /// Flag indicating whether the host form should be destroyed when it is closed.
        /// </summary>
        public bool DestroyFormOnClose
        {
            get { return m_DestroyFormOnClose; }
            set
            {
                m_DestroyFormOnClose = value;
                if (Form != null)
                {
                    Form.DestroyFormOnClose = m_DestroyFormOnClose;
                }
            }
        }

        /// <summary>
        /// Show the popup, positioned at a specified point.
        /// </summary>
        /// <param name="parent">The parent form.</param>
        /// <param name="point">The coordinates where the popup will be shown, relative to the working area of the 
        /// screen where the parent form is shown.</param>
        public void ShowPopup(Form parent, Point point)
        {
            PrepareForm();
            Form.ShowPopup(parent, point);
        }

        /// <summary>
        /// Show the popup, positioned relative to a specified grid cell.
        /// </summary>
        /// <param name="parent">The parent form.</param>
        /// <param name="renderer">The grid cell renderer. The grid that owns the renderer is queried for the
        /// coordinates where the popup form will be positioned.</param>
        public void ShowPopup(Form parent, GridCellRendererBase renderer)
        {
            // Cell bounds come back in grid client coordinates and are converted to screen
            // coordinates before alignment.
            Rectangle cellBounds = renderer.GetCellBoundsCore(renderer.RowIndex, renderer.ColIndex);
            ShowPopup(parent, renderer.Grid.RectangleToScreen(cellBounds));
        }

        /// <summary>
        /// Show the popup, trying to go to positioned relative to the bottom left corner of the specified a rectangle.
        /// </summary>
        /// <param name="parent">The parent form.</param>
        /// <param name="alignmentRect">The rectangle (relative to the current working area of the screen) that should
        /// be used as an alignment reference for displaying the popup form.</param>
        /// <remarks>In the worst case the position of the popup form is adjusted to not overflow the edge of the screen.</remarks>
        public void ShowPopup(Form parent, Rectangle alignmentRect)
        {
            // The form must exist and be sized before the flip tests, because they read Form.Width
            // and Form.Height.
            PrepareForm();

            // The screen is picked from the rectangle's top left corner, so a rectangle that spans
            // two monitors is aligned against the first one only.
            var screen = Screen.FromPoint(alignmentRect.Location);
            var workingArea = screen.WorkingArea;

            // Each axis is flipped on its own. With a working area bottom of 1000, a rectangle
            // bottom of 800 and a form height of 280, 1080 exceeds 1000, so the popup opens above
            // the rectangle at Top - 280.
            bool flipY = alignmentRect.Bottom + Form.Height > workingArea.Bottom;
            bool flipX = alignmentRect.Right + Form.Width > workingArea.Right;

            // A flipped popup keeps its right edge on the rectangle's right edge instead of its
            // left edge on the left edge.
            int x = flipX ? alignmentRect.Right - Form.Width : alignmentRect.Left;
            int y = flipY ? alignmentRect.Top - Form.Height : alignmentRect.Bottom;

            Form.ShowPopup(parent, new Point(x, y));
        }

        /// <summary>
        /// Close the form.
        /// </summary>
        /// <param name="done"> Flag indicating whether the popup closed as a result of the user accepting or cancelling the popup.</param>
        public void ClosePopup(bool done)
        {
            if (Form != null)
            {
                Form.ClosePopup(done);
            }
        }

        /// <summary>
        /// Raised when the popup form closes.
        /// </summary>
        public event EventHandler<PopupCloseEventArgs> PopupClosed;

        /// <summary>
        /// Raised after the popup form is created.
        /// </summary>
        public event EventHandler PopupCreated;

        /// <summary>
        /// The border style of the host form.
        /// </summary>
        public FormBorderStyle FormBorderStyle { get; set; }

        /// <summary>
        /// The size grip style of the host form.
        /// </summary>
        public SizeGripStyle SizeGripStyle { get; set; }

        /// <summary>
        /// Creates the PopupHostForm.
        /// </summary>
        public void CreateForm()
        {
            if (Form == null)
            {
                Form = new PopupHostForm(ShowWithoutActivation);
                Form.FormBorderStyle = FormBorderStyle;
                Form.SizeGripStyle = SizeGripStyle;
                Form.DestroyFormOnClose = DestroyFormOnClose;
                Form.CloseOnEscape = CloseOnEscape;
                // The form's close notification is routed back through this host, which records
                // the size and may drop the form.
                Form.PopupClosed += Form_PopupClosed;

                if (Content != null)
                {
                    Form.Content = Content;
                }

                // Sizing happens after the content is attached, so it overrides any size the
                // content imposes.
                AdjustFormSize();

                // Raise the PopupCreated event
                if (PopupCreated != null)
                {
                    PopupCreated(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A reused form, kept when DestroyFormOnClose is false, is only resized, so settings
        /// changed since creation reach it only through the property setters.
        /// </summary>
        private void PrepareForm()
        {
            if (Form == null)
            {
                // If the form does not exist yet, create it
                CreateForm();
            }
            else
            {
                // We'll just reuse the old form
                AdjustFormSize();
            }
        }

        private void AdjustFormSize()
        {
            // KeepSize has no effect until one close has recorded a size, so the first show always
            // uses FormSize.
            if (KeepSize && !m_PreviousSize.IsEmpty)
            {
                Form.Size = m_PreviousSize;
            }
            else
            {
                Form.Size = FormSize;
            }
        }

        private void Form_PopupClosed(object sender, PopupCloseEventArgs e)
        {
            if (Form != null)
            {
                // The size is captured before handlers run and before the reference is cleared, so
                // a user resize survives into the next form.
                m_PreviousSize = Form.Size;
                if (PopupClosed != null)
                {
                    PopupClosed(this, e);
                }

                if (DestroyFormOnClose)
                {
                    // The form has been closed: it isn't usable anymore
                    Form = null;
                }
            }
        }
    }
}
