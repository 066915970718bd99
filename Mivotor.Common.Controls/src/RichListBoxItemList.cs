/*
 * Presents a WinForms ListBox.ObjectCollection as a typed list of items and keeps each item's
 * ListBox back-reference in step with membership. Adding or inserting sets the reference and opens
 * the item's group if it is flagged open; removing or replacing closes the group through the
 * owning RichListBox and clears the reference. Each element is cast to IRichListBoxItem, so the
 * collection must hold only such items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Common.Controls;
using System.Collections;

namespace Mivotor.Common.Controls
{
	internal class RichListBoxItemList : IList<IRichListBoxItem>
	{
		#region member variables

		/// <summary>
		/// the list of all RichListBoxItems contained in the RichListBox
		/// </summary>
		private System.Windows.Forms.ListBox.ObjectCollection m_ListBoxItems;
		private RichListBox m_ListBox;

		#endregion member variables

		#region methods

		/// <summary>
		/// Runs after the item is already in the collection, so the owning list box can find it
		/// when opening the group.
		/// </summary>
		private void AutoOpenCaptionItem(IRichListBoxItem item)
		{
			if (item.IsGroupOpen)
				m_ListBox.OpenGroup(item);
		}

		public RichListBoxItemList(ListBox.ObjectCollection listBoxItems, RichListBox listBox)
		{
			if (listBoxItems == null)
				throw new ArgumentNullException("listBoxItems");
			if (listBox == null)
				throw new ArgumentNullException("listBox");

			m_ListBox = listBox;
			m_ListBoxItems = listBoxItems;

			// Adopts entries already present; an element that is not an IRichListBoxItem makes
			// this cast throw InvalidCastException.
			foreach (IRichListBoxItem item in m_ListBoxItems)
				item.ListBox = m_ListBox;
		}
		#endregion methods

		#region IList<IRichListBoxItem> Members

		public int IndexOf(IRichListBoxItem item)
		{
			return m_ListBoxItems.IndexOf(item);
		}

		public void Insert(int index, IRichListBoxItem item)
		{
			item.ListBox = m_ListBox;
			m_ListBoxItems.Insert(index, item);
			AutoOpenCaptionItem(item);
		}

		public void RemoveAt(int index)
		{
			// The reference is cleared and the group closed while the index still points at this
			// item; after RemoveAt it would address the next one.
			this[index].ListBox = null;
			m_ListBox.CloseGroup(this[index]);
			m_ListBoxItems.RemoveAt(index);
		}

		public IRichListBoxItem this[int index]
		{
			get
			{
				return (IRichListBoxItem)m_ListBoxItems[index];
			}
			set
			{
				// check if the new item differs or not
				IRichListBoxItem currentItem = this[index];
				// Assigning the same instance does nothing, so its group stays open and its
				// ListBox reference is kept.
				if (Object.ReferenceEquals(currentItem, value))
					return;

				// the item at the current index will simply be replaced
				// we will close any associated group first
				m_ListBox.CloseGroup(this[index]);
				currentItem.ListBox = null;
				value.ListBox = m_ListBox;

				m_ListBoxItems[index] = value;
			}
		}

		#endregion

		#region ICollection<IRichListBoxItem> Members

		public void Add(IRichListBoxItem item)
		{
			item.ListBox = m_ListBox;
			m_ListBoxItems.Add(item);
			AutoOpenCaptionItem(item);
		}

		public void Clear()
		{
			// Unlike Remove and RemoveAt, this neither closes groups nor clears ListBox
			// references.
			m_ListBoxItems.Clear();
		}

		public bool Contains(IRichListBoxItem item)
		{
			return m_ListBoxItems.Contains(item);
		}

		public void CopyTo(IRichListBoxItem[] array, int arrayIndex)
		{
			m_ListBoxItems.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return m_ListBoxItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return m_ListBoxItems.IsReadOnly; }
		}

		public bool Remove(IRichListBoxItem item)
		{
			// An absent item returns false with no side effects.
			bool isContained = Contains(item);
			if (isContained)
			{
				m_ListBox.CloseGroup(item);
				m_ListBoxItems.Remove(item);
				item.ListBox = null;
			}
			return isContained;
		}

		#endregion

		#region IEnumerable<IRichListBoxItem> Members

		public IEnumerator<IRichListBoxItem> GetEnumerator()
		{
			// Copies the items first, so the collection can change while the returned enumerator
			// is in use.
			List<IRichListBoxItem> itemList = new List<IRichListBoxItem>();

			foreach (IRichListBoxItem item in m_ListBoxItems)
				itemList.Add(item);

			return itemList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic path enumerates the underlying collection directly, without a copy.
			return m_ListBoxItems.GetEnumerator();
		}

		#endregion
	}
}
