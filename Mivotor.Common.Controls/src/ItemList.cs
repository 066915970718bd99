/*
 * Presents the list box's item collection as a typed IList<T> with no storage of its own: every
 * read and write goes straight to the CustomListBox's Items, so changes made through either side
 * show up in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Common.Controls {
    internal class ItemList<T> : IList<T> where T : class, IListBoxItem {
        internal ItemList(CustomListBox listBox) {
            // A null list box is rejected at construction, so the members never need to check it.
            if (listBox == null) {
                throw new ArgumentNullException("listBox");
            }

            Listbox = listBox;
        }

        private CustomListBox Listbox { get; set; }

        public int IndexOf(T item) {
            return Listbox.Items.IndexOf(item);
        }

        public void Insert(int index, T item) {
            Listbox.Items.Insert(index, item);
        }

        public void RemoveAt(int index) {
            Listbox.Items.RemoveAt(index);
        }

        public T this[int index] {
            get {
                // An element that is not a T comes back as null here instead of throwing.
                return Listbox.Items[index] as T;
            }

            set {
                Listbox.Items[index] = value;
            }
        }

        public void Add(T item) {
            Listbox.Items.Add(item);
        }

        public void Clear() {
            Listbox.Items.Clear();
        }

        public bool Contains(T item) {
            return Listbox.Items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex) {
            Listbox.Items.CopyTo(array, arrayIndex);
        }

        public int Count {
            get { return Listbox.Items.Count; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public bool Remove(T item) {
            return Listbox.Items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator() {
            // Unlike the indexer, Cast<T> throws InvalidCastException when it reaches an element
            // that is not a T.
            return Listbox.Items.Cast<T>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return Listbox.Items.GetEnumerator();
        }
    }
}
