/*
 * Extends BindingList with lookup of style descriptions by Name, using a linear scan that compares
 * with the Name's own Equals.
 */
using System;
using System.ComponentModel;

namespace Mivotor.Common.Controls.PlotGridControls
{
    public class StyleDescriptionCollection<T> : BindingList<T> where T : IStyleDescription
    {
        /// <summary>
        /// Returns the first match in list order, so when names are duplicated the later items
        /// cannot be reached through this indexer.
        /// </summary>
        public T this[string name]
        {
            get
            {
                foreach (IStyleDescription item in this)
                {
                    if (item.Name.Equals(name))
                    {
                        return (T)item;
                    }
                }

                // When nothing matches, an ArgumentException is thrown with the requested name as
                // its parameter-name argument; Contains can be called first to avoid it.
                throw new ArgumentException("The style item was not found", name);
            }
        }

        public bool Contains(string name)
        {
            foreach (T item in this)
            {
                if (item.Name.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
