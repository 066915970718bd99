// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections.ObjectModel;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The primitives of the tab strip of a TabControlAdv, shown when Visible is set.
	/// </summary>
	public class TabPrimitivesHost
	{
		private readonly TabControlAdv m_Owner;
		private readonly PrimitiveCollection m_TabPrimitives;
		private bool m_Visible;

		/// <summary>
		/// The primitives; a change repaints the tab control.
		/// </summary>
		public class PrimitiveCollection : Collection<TabPrimitive>
		{
			private readonly TabControlAdv m_Owner;

			internal PrimitiveCollection(TabControlAdv owner)
			{
				m_Owner = owner;
			}

			/// <summary>Inserts a primitive.</summary>
			protected override void InsertItem(int index, TabPrimitive item)
			{
				base.InsertItem(index, item);
				m_Owner.LayoutTabs();
			}

			/// <summary>Removes a primitive.</summary>
			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				m_Owner.LayoutTabs();
			}
		}

		internal TabPrimitivesHost(TabControlAdv owner)
		{
			m_Owner = owner;
			m_TabPrimitives = new PrimitiveCollection(owner);
		}

		/// <summary>Gets the primitives.</summary>
		public PrimitiveCollection TabPrimitives
		{
			get { return m_TabPrimitives; }
		}

		/// <summary>Gets or sets whether the primitives are shown.</summary>
		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; m_Owner.LayoutTabs(); }
		}
	}
}
