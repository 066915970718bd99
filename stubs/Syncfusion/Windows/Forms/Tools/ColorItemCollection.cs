// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections.ObjectModel;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The swatches of a colour group or of a group item; a change lays out the picker again.
	/// </summary>
	public class ColorItemCollection : Collection<ColorItem>
	{
		private readonly ColorUIAdvGroup m_Group;

		internal ColorItemCollection(ColorUIAdvGroup group)
		{
			m_Group = group;
		}

		/// <summary>Inserts a swatch.</summary>
		protected override void InsertItem(int index, ColorItem item)
		{
			base.InsertItem(index, item);
			Changed();
		}

		/// <summary>Removes a swatch.</summary>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			Changed();
		}

		/// <summary>Removes all swatches.</summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			Changed();
		}

		private void Changed()
		{
			if (m_Group != null && m_Group.Owner != null)
			{
				m_Group.Owner.LayoutGroups();
			}
		}
	}
}
