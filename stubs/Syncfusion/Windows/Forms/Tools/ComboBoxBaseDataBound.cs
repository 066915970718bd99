// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Base of ComboBoxAdv: the items, held by the list box part that the drop-down shows.
	/// </summary>
	public class ComboBoxBaseDataBound : Control
	{
		#region Nested types

		/// <summary>
		/// The items of a combo box.
		/// </summary>
		public class ObjectCollection : IEnumerable
		{
			private readonly ComboBoxBaseDataBound m_Owner;

			internal ObjectCollection(ComboBoxBaseDataBound owner)
			{
				m_Owner = owner;
			}

			private ListBox.ObjectCollection Inner
			{
				get { return m_Owner.m_ListBox.Items; }
			}

			/// <summary>Gets the number of items.</summary>
			public int Count
			{
				get { return Inner.Count; }
			}

			/// <summary>Gets the item at <paramref name="index"/>.</summary>
			public object this[int index]
			{
				get { return Inner[index]; }
			}

			/// <summary>Adds an item and returns its index.</summary>
			public int Add(object item)
			{
				int index = Inner.Add(item);
				m_Owner.OnItemsChanged();
				return index;
			}

			/// <summary>Adds items.</summary>
			public void AddRange(object[] items)
			{
				Inner.AddRange(items);
				m_Owner.OnItemsChanged();
			}

			/// <summary>Removes all items; the selection is cleared.</summary>
			public void Clear()
			{
				Inner.Clear();
				m_Owner.OnItemsChanged();
			}

			/// <summary>Gets the index of <paramref name="item"/>, or -1.</summary>
			internal int IndexOf(object item)
			{
				return Inner.IndexOf(item);
			}

			/// <summary>Enumerates the items.</summary>
			public IEnumerator GetEnumerator()
			{
				return Inner.GetEnumerator();
			}
		}

		#endregion

		private readonly ListBox m_ListBox = new ListBox();
		private readonly ObjectCollection m_Items;

		/// <summary>
		/// Creates the combo box base.
		/// </summary>
		public ComboBoxBaseDataBound()
		{
			m_Items = new ObjectCollection(this);
			m_ListBox.BorderStyle = BorderStyle.None;
			m_ListBox.IntegralHeight = false;
		}

		/// <summary>Gets the items.</summary>
		public virtual ObjectCollection Items
		{
			get { return m_Items; }
		}

		/// <summary>The list box part.</summary>
		internal ListBox ListBoxPart
		{
			get { return m_ListBox; }
		}

		/// <summary>Called after the items changed.</summary>
		internal virtual void OnItemsChanged()
		{
		}
	}
}
