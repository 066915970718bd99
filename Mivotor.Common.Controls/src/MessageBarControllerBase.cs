/*
 * Holds the state of a message bar as properties that report their changes through
 * INotifyPropertyChanged: text, enabled and visible flags, importance, buttons and help-button
 * visibility. Each setter ignores a value equal to the current one. Otherwise it stores the value
 * and hands a cached PropertyChangedEventArgs to the shared PropertyChangeManager's RaiseEvent.
 * Handlers for PropertyChanged are added to and removed from that same manager, so subscriptions
 * and raised changes meet in one object. Subclasses must supply HandleResponse, while help and
 * link handling do nothing unless overridden.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Controls
{
    public abstract class MessageBarControllerBase : IMessageBarController, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members

        PropertyChangeManager m_PropertyChangeManager;
        /// <summary>
        /// Created on first access, so the event accessors and every setter share one instance
        /// without needing a constructor.
        /// </summary>
        protected PropertyChangeManager PropertyChangeManager
        {
            get
            {
                if(m_PropertyChangeManager == null)
                    m_PropertyChangeManager = new PropertyChangeManager();
                return m_PropertyChangeManager;
            }
        }

        #endregion

        #region IMessageBarController

        public string Message
        {
            get { return m_Message; }
            set
            {
                // String == compares contents, so assigning equal text, even as a distinct string
                // object, raises no change.
                if (value == m_Message)
                    return;

                m_Message = value;

                PropertyChangeManager.RaiseEvent(m_MessageChanged, this);
            }
        }
        /// <summary>
        /// Static and shared by all instances, so every raise reuses one args object; its name must
        /// match the property for listeners that look it up by name.
        /// </summary>
        protected static PropertyChangedEventArgs m_MessageChanged = new PropertyChangedEventArgs("Message");
        private string m_Message;

        /// <summary>
        /// Starts enabled, while Visible starts false and Importance starts High; no change is
        /// raised for these until a setter alters them.
        /// </summary>
        private bool m_Enabled = true;
        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled)
                    return;

                m_Enabled = value;

                PropertyChangeManager.RaiseEvent(m_EnabledChanged, this);
            }
        }
        protected static PropertyChangedEventArgs m_EnabledChanged = new PropertyChangedEventArgs("Enabled");

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (value == m_Visible)
                    return;

                m_Visible = value;

                PropertyChangeManager.RaiseEvent(m_VisibleChanged, this);
            }
        }
        protected static PropertyChangedEventArgs m_VisibleChanged = new PropertyChangedEventArgs("Visible");
        private bool m_Visible = false;

        private MessageImportance m_Importance = MessageImportance.High;
        public MessageImportance Importance
        {
            get { return m_Importance; }
            set
            {
                if (value == m_Importance)
                    return;

                m_Importance = value;
                PropertyChangeManager.RaiseEvent(m_ImportanceChanged, this);
            }
        }
        protected static PropertyChangedEventArgs m_ImportanceChanged = new PropertyChangedEventArgs("Importance");

        public MessageBoxButtons Buttons
        {
            get { return m_Buttons; }
            set
            {
                if (value == m_Buttons)
                    return;

                m_Buttons = value;

                PropertyChangeManager.RaiseEvent(m_ButtonsChanged, this);
            }
        }
        protected static PropertyChangedEventArgs m_ButtonsChanged = new PropertyChangedEventArgs("Buttons");

        /// <summary>
        /// Has no initializer, so it starts at the zero value, MessageBoxButtons.OK.
        /// </summary>
        private MessageBoxButtons m_Buttons;

        public bool HelpButtonVisible
        {
            get { return m_HelpButtonVisible; }
            set
            {
                if (value == m_HelpButtonVisible)
                    return;

                m_HelpButtonVisible = value;

                PropertyChangeManager.RaiseEvent(m_HelpButtonVisibleChanged, this);
            }
        }
        protected static PropertyChangedEventArgs m_HelpButtonVisibleChanged = new PropertyChangedEventArgs("HelpButtonVisible");

        bool m_HelpButtonVisible;

        /// <summary>
        /// Each subclass decides what a button press with this result does.
        /// </summary>
        public abstract void HandleResponse(DialogResult result);

        /// <summary>
        /// Empty in the base, so a help request is dropped unless a subclass overrides it.
        /// </summary>
        public virtual void HandleHelpRequest()
        {
        }

        public virtual void HandleLinkClicked(string id)
        {
            
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Handlers are kept in the manager rather than in a field, so the manager's RaiseEvent
        /// calls in the setters reach them; the first add also creates the manager.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChangeManager.Add(value); }
            remove { PropertyChangeManager.Remove(value); }
        }

        #endregion
    }
}
