// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The pages of a TabControlAdv, in tab order. Adding a page adds it to the tab control's
	/// controls; removing it removes it from them.
	/// </summary>
	public class TabPageAdvCollection : IEnumerable
	{
		private readonly TabControlAdv m_Owner;
		private readonly List<TabPageAdv> m_Pages = new List<TabPageAdv>();

		internal TabPageAdvCollection(TabControlAdv owner)
		{
			m_Owner = owner;
		}

		internal List<TabPageAdv> List
		{
			get { return m_Pages; }
		}

		/// <summary>Gets the number of pages.</summary>
		public int Count
		{
			get { return m_Pages.Count; }
		}

		/// <summary>Gets the page at <paramref name="index"/>.</summary>
		public TabPageAdv this[int index]
		{
			get { return m_Pages[index]; }
		}

		/// <summary>Adds a page at the end.</summary>
		public void Add(TabPageAdv page)
		{
			Insert(m_Pages.Count, page);
		}

		/// <summary>Inserts a page at <paramref name="index"/>.</summary>
		public void Insert(int index, TabPageAdv page)
		{
			if (m_Pages.Contains(page))
			{
				return;
			}
			m_Owner.PendingIndex = index;
			try
			{
				m_Owner.Controls.Add(page);
			}
			finally
			{
				m_Owner.PendingIndex = -1;
			}
		}

		/// <summary>Removes a page.</summary>
		public void Remove(TabPageAdv page)
		{
			if (m_Pages.Contains(page))
			{
				m_Owner.Controls.Remove(page);
			}
		}

		/// <summary>Gets the index of <paramref name="page"/>, or -1.</summary>
		internal int IndexOf(TabPageAdv page)
		{
			return m_Pages.IndexOf(page);
		}

		/// <summary>Enumerates the pages.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Pages.GetEnumerator();
		}
	}
}
