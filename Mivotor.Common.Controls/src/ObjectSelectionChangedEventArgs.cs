using System;
using System.Collections.Generic;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// EventArg that contains a list of objects that are currently getting selected.
    /// </summary>
    public class ObjectSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// List of objects that are currently getting selected.
        /// </summary>
        private IList<string> m_SelectedObjects;

        /// <summary>
        /// Initializes a new instance of the ObjectSelectionChangedEventArgs class.
        /// </summary>
        /// <param name="selectedObjects">List of objects that are currenlty getting selected.</param>
        public ObjectSelectionChangedEventArgs(IList<string> selectedObjects)
        {
            // Holds the list as given.
            m_SelectedObjects = selectedObjects;
        }

        /// <summary>
        /// List of objects that are currenlty getting selected.
        /// </summary>
        public IList<string> SelectedObjects
        {
            get { return m_SelectedObjects; }
        }
    }
}
