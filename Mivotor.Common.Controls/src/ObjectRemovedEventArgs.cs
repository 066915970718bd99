using System;
using System.Collections.Generic;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// EventArg that supply the removed objects.
    /// </summary>
    public class ObjectRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// List of the removed objects.
        /// </summary>
        private IList<string> m_RemovedObjects;

        /// <summary>
        /// Initializes a new instance of the ObjectRemovedEventArgs class.
        /// </summary>
        /// <param name="removedObjects">List of the removed objects.</param>
        public ObjectRemovedEventArgs(IList<string> removedObjects)
        {
            // Holds the list as given.
            m_RemovedObjects = removedObjects;
        }

        /// <summary>
        /// Gets a list of the removed objects.
        /// </summary>
        /// <value>List of the removed objects.</value>
        public IList<string> RemovedObjects
        {
            get { return m_RemovedObjects; }
        }
    }
}
