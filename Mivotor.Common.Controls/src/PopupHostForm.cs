using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Borderless popup window that closes on Escape, on content Done or Cancelled, or when it and
    /// all its child popups lose focus. Nesting is tracked through a static list of every live
    /// instance.
    /// </summary>
    public class PopupHostForm : Form
    {
        /// <summary>
        /// Registry of all undisposed popups, used to find children by parent. Entries are removed
        /// only in Dispose.
        /// </summary>
        private static List<PopupHostForm> s_AllPopupForms = new List<PopupHostForm>();

        /// <summary>
        /// The content displayed by this popup
        /// </summary>
        private Control m_Content;
        private Form m_ParentForm;

        /// <summary>
        /// Static instance count that is used for debugging.
        /// </summary>
        private static int s_InstanceCount;
        /// <summary>
        /// Instance number used for debugging.
        /// </summary>
        private int m_Instance;

        /// <summary>
        /// Flag indicating whether we are executing inside ShowPopup, used to prevent multiple, possiby conflicting show/close events.
        /// </summary>
        private bool m_IsOpeningPopup;
        /// <summary>
        /// Flag that indicates whether a close operation is pending, despite popup being opened. Used to close the popup correctly
        /// after calling ShowPopup.
        /// </summary>
        private bool m_IsClosePending;

        // Flag that indicates whether the popup should be shown without being activated (used when the popup
        // is triggered by a mouse hover)
        private bool m_ShowWithoutActivation;

        private IContainer components;
        private Timer m_HideFormTimer;

        /// <summary>
        /// Shared argument instances, which is workable because CloseReason has no public setter.
        /// </summary>
        private static PopupCloseEventArgs s_CancelArgs = new PopupCloseEventArgs(PopupCloseReason.Cancelled);
        private static PopupCloseEventArgs s_DoneArgs = new PopupCloseEventArgs(PopupCloseReason.Done);

        /// <summary>
        /// Default constructor. Creates a <c>PopupHostForm</c>.
        /// </summary>
        /// <remarks>
        /// Creates a <c>PopupHostForm</c>.
        /// </remarks>
        public PopupHostForm()
        {
            m_Instance = s_InstanceCount++;

            // Always destroy the popup host form if closed, this also implies that a new one will be created for each ShowPopup call.
            DestroyFormOnClose = true;

            // Be always on top
            TopMost = true;

            InitializeComponent();

            s_AllPopupForms.Add(this);
        }

        /// <summary>
        /// A popup shown without activation is left off the topmost layer, while the parameterless
        /// constructor always sets TopMost.
        /// </summary>
        public PopupHostForm(bool showWithoutActivation)
        {
            m_Instance = s_InstanceCount++;
            m_ShowWithoutActivation = showWithoutActivation;

            DestroyFormOnClose = true;
            InitializeComponent();

            // When the form is shown without activation it should not be on top
            if (!showWithoutActivation)
            {
                TopMost = true;
            }

            s_AllPopupForms.Add(this);
        }

        /// <summary>
        /// The event handler that gets called when this popup form is closed.
        /// </summary>
        public event EventHandler<PopupCloseEventArgs> PopupClosed;

        /// <summary>
        /// Flag indicating whether pressing the Escape key should close the popup.
        /// </summary>
        public bool CloseOnEscape { get; set; }

        /// <summary>
        /// Flag indicating whether the form should be destroyed when it is closed.
        /// </summary>
        public bool DestroyFormOnClose { get; set; }

        /// <summary>
        /// The content displayed inside this popup.
        /// </summary>
        public Control Content
        {
            get { return m_Content; }
            set
            {
                // Re-assigning the same control is ignored, so its event handlers are not
                // subscribed twice.
                if (value != m_Content)
                {
                    // Handlers are unhooked from the old content before it is removed, so a
                    // detached control cannot close this popup later.
                    DetachContent();

                    // Remove any content that was added
                    this.Controls.Clear();

                    m_Content = value;
                    if (m_Content != null)
                    {
                        m_Content.Dock = DockStyle.Fill;
                    }

                    // Null content is passed to Controls.Add as well, which leaves the form empty
                    // after Controls.Clear.
                    this.Controls.Add(m_Content);
                    AttachContent();
                }
            }
        }

        /// <summary>
        /// Show the popup over specified parent form. The popup will be on top of parent and automatically closed when it loses input focus.
        /// </summary>
        /// <param name="parent">The parent form.</param>
        public void ShowPopup(Form parent)
        {
            try
            {
                // While this flag is set, a close request raises PopupClosed but defers the actual
                // Close or Hide until the finally block, so the form is never closed in the middle
                // of Show.
                m_IsOpeningPopup = true;

                // Remember the parent form
                m_ParentForm = parent;

                // If m_ShowWithoutActivation is true, show the popup owned by the parent without activating it.
                if (m_ShowWithoutActivation)
                {
                    // Calling Show with an owner on a form that is already visible throws, so an
                    // already visible non-activating popup is just repositioned.
                    if (!Visible)
                    {
                        Show(m_ParentForm);
                    }
                }
                else
                {
                    Show();
                }

                // Call PopupShown
                var content = Content as IPopupContent;
                if (content != null)
                {
                    content.PopupShown();
                }

                // If m_ShowWithoutActivation is false, bring the form to the front and give the focus to its content.
                if (!m_ShowWithoutActivation)
                {
                    this.BringToFront();
                    // Throws if Content is null when the popup activates.
                    Content.Focus();
                }
            }
            finally
            {
                m_IsOpeningPopup = false;

                // This runs even when showing throws, so a close requested during opening is still
                // carried out.
                if (m_IsClosePending)
                {
                    CloseOrHideForm();
                    m_IsClosePending = false;
                }
            }
        }

        /// <summary>
        /// Show the popup, positioned at a specified point.
        /// </summary>
        /// <param name="parent">The parent form.</param>
        /// <param name="point">The coordinates where the popup will be shown.</param>
        public void ShowPopup(Form parent, Point point)
        {
            Location = point;
            ShowPopup(parent);
        }

        /// <summary>
        /// Close the form, causes the <c>PopupClosed</c> event to be generated. Does nothing is the form is not shown.
        /// </summary>
        /// <param name="done">
        /// Flag indicating whether the popup form closed as a result of the user accepting or cancelling the popup.
        /// The content's Commit method will be called if <paramref name="done"/> is true.
        /// </param>
        public void ClosePopup(bool done)
        {
            // A hidden popup raises no event and does not commit.
            if (!Visible)
            {
                // Nothing to do if form is not being shown
                return;
            }

            if (done)
            {
                // If the popup form content supports the IPopupContent interface, call the commit method.
                var content = Content as IPopupContent;
                if (content != null)
                {
                    // Commit runs before PopupClosed is raised, so handlers see the committed
                    // state.
                    content.Commit();
                }
            }

            ClosePopupAndActivateParent(done);
        }

        /// <summary>
        /// Close the popup and activate the parent if it is another popup form.
        /// </summary>
        /// <param name="done">
        /// Flag indicating whether the popup form closed as a result of the user accepting or cancelling the popup.
        /// </param>
        private void ClosePopupAndActivateParent(bool done)
        {
            // Set the dialog result based on whether the popup form was closed through a commit or cancel
            DialogResult = done ? DialogResult.OK : DialogResult.Cancel;

            ClosePopupWithNotification(done);

            // Move focus back to the parent, this is needed to cascade closing more than two levels of popups with a single click
            if (ParentPopup != null)
            {
                // Activating the parent popup gives it focus again. If the user had clicked
                // outside, its own deactivate timer can then close it too.
                ParentPopup.Activate();
            }
        }

        /// <summary>
        /// Close the popup and raise the PopupClosed event.
        /// </summary>
        /// <param name="done">
        /// Flag indicating whether the popup form closed as a result of the user accepting or cancelling the popup.
        /// </param>
        private void ClosePopupWithNotification(bool done)
        {
            if (done)
            {
                RaiseDone();
            }
            else
            {
                RaiseCancelled();
            }

            // If the popup was not being open, proceed with closing it
            if (!m_IsOpeningPopup)
            {
                CloseOrHideForm();
            }
            else
            {
                m_IsClosePending = true;
            }
        }

        /// <summary>
        /// Close or hide the popup. Depending on the value of <c>DestroyFormOnClose</c>, the form is closed or just hidden.
        /// </summary>
        private void CloseOrHideForm()
        {
            // If the form is destroyed on close, after close event has been raised, remove the current content.
            if (DestroyFormOnClose)
            {
                Content = null;
                Close();
            }
            else
            {
                // Hide the form so that it can be shown again later.
                if (Visible)
                {
                    Hide();
                }
            }
        }

        /// <summary>
        /// Cancel the ancestor popups, stopping at the first one that is active.
        /// </summary>
        private void CancelParentsRecursive()
        {
            // Walks outward from the direct parent and cancels ancestors until it meets an active
            // one, which the user is still working in.
            foreach (PopupHostForm ancestor in GetAncestors())
            {
                if (ancestor.IsActive)
                {
                    break;
                }

                ancestor.ClosePopupWithNotification(false);
            }
        }

        /// <summary>
        /// Raises the <c>PopupClosed</c> event with accepted condition.
        /// </summary>
        private void RaiseDone()
        {
            if (PopupClosed != null)
            {
                PopupClosed(this, s_DoneArgs);
            }
        }

        /// <summary>
        /// Raises the <c>PopupClosed</c> event with cancelled condition.
        /// </summary>
        private void RaiseCancelled()
        {
            if (PopupClosed != null)
            {
                PopupClosed(this, s_CancelArgs);
            }
        }

        private void AttachContent()
        {
            var content = Content as IPopupContent;
            if (content != null)
            {
                content.Done += PopUpContent_Done;
                content.Cancelled += PopUpContent_Cancelled;
            }
        }

        private void DetachContent()
        {
            var content = Content as IPopupContent;
            if (content != null)
            {
                content.Done -= PopUpContent_Done;
                content.Cancelled -= PopUpContent_Cancelled;
            }
        }

        private PopupHostForm ParentPopup
        {
            get { return m_ParentForm as PopupHostForm; }
        }

        private IEnumerable<PopupHostForm> GetChildPopups()
        {
            // Matches only direct children, by their recorded parent form.
            return s_AllPopupForms.Where((popup) => popup.ParentPopup == this);
        }

        private IEnumerable<PopupHostForm> GetAncestors()
        {
            var parentPopup = ParentPopup;
            while (parentPopup != null)
            {
                yield return parentPopup;
                parentPopup = parentPopup.ParentPopup;
            }
        }

        private bool IsAnyChildPopupActive()
        {
            return GetChildPopups().Any((popup) => popup.IsActive);
        }

        /// <summary>
        /// Indicate whether the popup is active (has the focus).
        /// </summary>
        bool IsActive { get; set; }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            IsActive = true;
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            IsActive = false;

            // The form has lost the focus: schedule a timer (with a single tick interval) so that the operation
            // will be rescheduled after all messages in the message queue have been processed, including the 
            // WM_SETFOCUS message that will be sent when the parent form of one of this popup form gets the focus.
            // This is the way we use to evaluate if the popup should be disposed or hidden (like it's done in combo boxes,
            // that use this very same trick before hiding their drop down lists).
            m_HideFormTimer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // It might happen that the sender form disposes the timer when the PopupClosed event is raised to the application.
            if (!IsDisposed)
            {
                m_HideFormTimer.Stop();

                // The timer fires, now verify that no child popup is also active: if it is, we must not close this popup, just ignore the notification
                if (Visible && !IsAnyChildPopupActive())
                {
                    // The parent has lost the focus and no child popup exists
                    ClosePopupWithNotification(false);

                    // If any parent of this form has been also closed. Tbis is needed because in Vista and Windows 7 the main parent form
                    // also gets the focus when a child dialog form gets it.
                    CancelParentsRecursive();
                }
            }
            else
            {
                // If the popup has been disposed, we can stop the timer, too
                (sender as Timer).Stop();
            }
        }

        /// <summary>
        /// Process keyboard events through WinForms built-in mechanism. Allows this popup form to respond to the Escape key
        /// and close itself.
        /// </summary>
        /// <returns>True if Escape was pressed and the popup closed.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Without CloseOnEscape, Escape goes to the normal dialog key handling.
            if (CloseOnEscape && keyData == Keys.Escape)
            {
                ClosePopup(false);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override bool ShowWithoutActivation
        {
            get { return m_ShowWithoutActivation; }
        }

        private void PopUpContent_Cancelled(object sender, EventArgs e)
        {
            ClosePopupAndActivateParent(false);
        }

        private void PopUpContent_Done(object sender, EventArgs e)
        {
            ClosePopupAndActivateParent(true);
        }

        /// <summary>
        /// Dispose any resources used by the form, in particular any child controls.
        /// </summary>
        /// <param name="disposing">True if we want to dispose managed resources as well as unmanaged.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Get rid of any child controls
                if (components != null)
                {
                    components.Dispose();
                }

                // Content handlers are detached and the form leaves the static list, so the list
                // does not keep disposed forms alive.
                DetachContent();
                s_AllPopupForms.Remove(this);
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(PopupHostForm));
            m_HideFormTimer = new Timer(components);
            this.SuspendLayout();

            // m_HideFormTimer
            m_HideFormTimer.Interval = 1;
            m_HideFormTimer.Tick += Timer_Tick;

            // PopupHostForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            ControlBox = false;
            this.Name = "PopupHostForm";
            ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
