using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls.ProgressControls
{
    /// <summary>
    /// Provides a convenient way to display a progress message and animation in an control that can cover the whole client
    /// area. The animation is automatically terminated when the object is disposed.
    /// </summary>
    public class AutoProgressAnimator : IDisposable
    {
        private readonly Control m_ContainerControl;
        private readonly string m_Message;

        private Panel m_Panel;
        private ProgressAnimator m_ProgressAnimator;
        private WaitCursor m_WaitCursor;

        /// <summary>
        /// Create a new instance of an automatic progress animator and progress message display.
        /// </summary>
        /// <param name="containerControl">The control into which the progress message will be displayed. Typically
        /// the whole contents of this control will be grayed out with disabled text until the object is disposed.</param>
        /// <param name="message">The progress message to display while the animation is shown. Must not be null or empty.</param>
        public AutoProgressAnimator(Control containerControl, string message)
        {
            if (containerControl == null)
            {
                throw new ArgumentNullException("containerControl");
            }

            if (string.IsNullOrEmpty(message))
            {
                // An empty message is rejected with the same exception type as a null one.
                throw new ArgumentNullException("message");
            }

            m_ContainerControl = containerControl;
            m_Message = message;
        }

        /// <summary>
        /// Display the progress animation and message. The underlying <see cref="ProgressAnimator"/> is created the first
        /// time this method is called with a count greater than zero.
        /// </summary>
        /// <param name="current">The current progress value; assumed to range from zero to <paramref name="count"/>.</param>
        /// <param name="count">The progress count. If this value is zero, no control is created to display the progress.</param>
        public void OnProgress(int current, int count)
        {
            // Builds the covering panel once, on the first positive count. Later calls, including
            // current values, change nothing, and a count of zero never creates a panel.
            if (count > 0 && m_Panel == null)
            {
                m_WaitCursor = new WaitCursor();
                m_Panel = new Panel();
                // The panel is created hidden and its visibility is left to ProgressAnimator.
                // BringToFront places it above the container's existing children.
                m_Panel.Visible = false;
                m_Panel.BackColor = Color.White;
                m_Panel.BorderStyle = BorderStyle.FixedSingle;
                m_ContainerControl.Controls.Add(m_Panel);
                m_Panel.BringToFront();
                m_ProgressAnimator = new ProgressAnimator(m_Panel);
                m_ProgressAnimator.StartProgress(m_Message);
            }
        }

        /// <summary>
        /// Dispose of the progress animation and message control if it has been created. Any associated wait cursor is also disposed.
        /// </summary>
        public void Dispose()
        {
            // The animation is stopped before its panel is removed and disposed.
            if (m_ProgressAnimator != null)
            {
                m_ProgressAnimator.StopProgress();
                m_ProgressAnimator = null;
            }

            if (m_Panel != null)
            {
                // The panel is detached from the container before Dispose, so the container is
                // never left holding a disposed child.
                m_ContainerControl.Controls.Remove(m_Panel);
                m_Panel.Dispose();
                m_Panel = null;
            }

            if (m_WaitCursor != null)
            {
                m_WaitCursor.Dispose();
                m_WaitCursor = null;
            }
        }
    }
}
