// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The top swatch of a column of a colour group; its sub-items are shown below it.
	/// </summary>
	public class GroupColorItem : ColorItem
	{
		private readonly ColorItemCollection m_SubItems;

		/// <summary>
		/// Creates the top swatch of <paramref name="color"/> for <paramref name="group"/>.
		/// </summary>
		public GroupColorItem(ColorUIAdvGroup group, Color color)
			: base(null, color)
		{
			m_SubItems = new ColorItemCollection(group);
		}

		/// <summary>Gets the swatches below this one.</summary>
		public ColorItemCollection SubItems
		{
			get { return m_SubItems; }
		}
	}
}
