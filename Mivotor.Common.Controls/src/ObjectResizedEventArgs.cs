using System;
using System.Drawing;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// EventArg that contains information about the new size of an object.
    /// </summary>
    public class ObjectResizedEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the object that got resized.
        /// </summary>
        private string m_ObjName;

        /// <summary>
        /// Object's new size in points.
        /// </summary>
        private Size m_NewSizeInPoints;

        /// <summary>
        /// Initializes a new instance of the ObjectResizedEventArgs class.
        /// </summary>
        /// <param name="objName">Name of the object that got resized.</param>
        /// <param name="sizeInPoints">New size in points.</param>
        public ObjectResizedEventArgs(string objName, Size sizeInPoints)
        {
            // The size is in points, not pixels or twips.
            m_ObjName = objName;
            m_NewSizeInPoints = sizeInPoints;
        }

        /// <summary>
        /// Gets the name of the object that got resized.
        /// </summary>
        /// <value>Name of the object that got resized.</value>
        public string ObjName
        {
            get { return m_ObjName; }
        }

        /// <summary>
        /// Gets the new size of the object in points.
        /// </summary>
        /// <value>Object's new size in points.</value>
        public Size NewSizeInPoints
        {
            get { return m_NewSizeInPoints; }
        }
    }
}
