using System;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Eventarg that contains the object that the user clicked.
    /// </summary>
    public class ObjectClickEventArgs : EventArgs
    {
        /// <summary>
        /// Object that the user clicked.
        /// </summary>
        private string m_ClickedObject;

        /// <summary>
        /// Initializes a new instance of the ObjectClickEventArgs class.
        /// </summary>
        /// <param name="clickedObject">Clicked Object</param>
        public ObjectClickEventArgs(string clickedObject)
        {
            // Holds the clicked object's name as given.
            m_ClickedObject = clickedObject;
        }

        /// <summary>
        /// Gets the Object that the user clicked.
        /// </summary>
        /// <value>Clicked Object</value>
        public string ClickedObject
        {
            get { return m_ClickedObject; }
        }
    }
}
