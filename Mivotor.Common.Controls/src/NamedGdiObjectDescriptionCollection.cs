using System;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Named GDI object description collection
    /// </summary>
    public class NamedGdiObjectDescriptionCollection<T> : BindingList<T> where T : INamedGdiObjectDescription
    {
        /// <summary>
        /// Get the the GDI desciption with the specified name
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>GDI description</returns>
        /// <exception cref="ArgumentException">Thrown if the description with the specified name has not been setup</exception>
        public T this[string name]
        {
            get
            {
                // Names are compared with Equals, so matching is exact and case sensitive, and the
                // first match wins when names repeat.
                foreach (INamedGdiObjectDescription description in this)
                {
                    if (description.Name.Equals(name))
                    {
                        return (T) description;
                    }
                }

                // The name is passed as the parameter-name argument, so the exception reports the
                // missing name there.
                throw new ArgumentException("GDI object description was not found", name);
            }
        }

        /// <summary>
        /// Determine if the collection contains a named object of the specified name
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>true if the named object exists</returns>
        public bool Contains(string name)
        {
            // A description with a null Name throws here rather than being skipped.
            foreach (T description in this)
            {
                if (description.Name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
