// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A named group of colour swatches of a ColorPickerUIAdv.
	/// </summary>
	public class ColorUIAdvGroup
	{
		private readonly ColorPickerUIAdv m_Owner;
		private readonly ColorUIAdvGroups m_Options;
		private readonly ColorItemCollection m_Items;
		private string m_Name = string.Empty;
		private bool m_IsSubItemsVisible;
		private int m_SubItemsDepth;

		/// <summary>
		/// Creates a group of <paramref name="owner"/>.
		/// </summary>
		public ColorUIAdvGroup(ColorPickerUIAdv owner, ColorUIAdvGroups options, bool recent, bool subItems)
		{
			m_Owner = owner;
			m_Options = options;
			m_Items = new ColorItemCollection(this);
		}

		internal ColorPickerUIAdv Owner
		{
			get { return m_Owner; }
		}

		/// <summary>Gets the swatches.</summary>
		public ColorItemCollection Items
		{
			get { return m_Items; }
		}

		/// <summary>Gets or sets the caption.</summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value ?? string.Empty; Changed(); }
		}

		/// <summary>Gets or sets whether the sub-items of the swatches are shown.</summary>
		public bool IsSubItemsVisible
		{
			get { return m_IsSubItemsVisible; }
			set { m_IsSubItemsVisible = value; Changed(); }
		}

		/// <summary>Gets or sets how many sub-items a column shows.</summary>
		public int SubItemsDepth
		{
			get { return m_SubItemsDepth; }
			set { m_SubItemsDepth = value; Changed(); }
		}

		private void Changed()
		{
			if (m_Owner != null)
			{
				m_Owner.LayoutGroups();
			}
		}
	}
}
