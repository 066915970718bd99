// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A colour picker: an automatic button, groups of swatches (theme, standard, recent) and a
	/// button for more colours. A click on it sets SelectedItem (the swatch under the pointer or
	/// null) and raises Picked; the picked colours are kept in the recent group.
	/// </summary>
	public class ColorPickerUIAdv : UserControl
	{
		#region Nested types

		/// <summary>
		/// Data of the Picked event.
		/// </summary>
		public class ColorPickedEventArgs : EventArgs
		{
			private readonly Color m_Color;

			/// <summary>
			/// Creates the data for <paramref name="color"/>.
			/// </summary>
			public ColorPickedEventArgs(Color color)
			{
				m_Color = color;
			}

			/// <summary>Gets the picked colour.</summary>
			public Color Color
			{
				get { return m_Color; }
			}
		}

		/// <summary>
		/// The groups shown by a picker; a change lays it out again.
		/// </summary>
		public class GroupCollection : Collection<ColorUIAdvGroup>
		{
			private readonly ColorPickerUIAdv m_Owner;

			internal GroupCollection(ColorPickerUIAdv owner)
			{
				m_Owner = owner;
			}

			/// <summary>Inserts a group.</summary>
			protected override void InsertItem(int index, ColorUIAdvGroup item)
			{
				base.InsertItem(index, item);
				m_Owner.LayoutGroups();
			}

			/// <summary>Removes a group.</summary>
			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				m_Owner.LayoutGroups();
			}

			/// <summary>Removes all groups.</summary>
			protected override void ClearItems()
			{
				base.ClearItems();
				m_Owner.LayoutGroups();
			}
		}

		#endregion

		private const int c_Swatch = 13;
		private const int c_Gap = 4;
		private const int c_Columns = 10;
		private const int c_MaxRecent = 10;
		private readonly GroupCollection m_Groups;
		private readonly ColorUIAdvGroup m_ThemeGroup;
		private readonly ColorUIAdvGroup m_StandardGroup;
		private readonly ColorUIAdvGroup m_RecentGroup;
		private readonly Button m_StateButton = new Button();
		private readonly Button m_MoreColorsButton = new Button();
		private ColorItem m_HighLightedItem;
		private ColorItem m_SelectedItem;
		private Color m_SelectedColor = Color.Empty;
		private Office2007Theme m_Office2007Theme = Office2007Theme.Default;
		private bool m_Initialized;

		/// <summary>
		/// Occurs when the user picks a colour or clicks the picker.
		/// </summary>
		public event EventHandler<ColorPickedEventArgs> Picked;

		/// <summary>
		/// Creates a picker with its theme, standard and recent groups.
		/// </summary>
		public ColorPickerUIAdv()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Window;
			m_Groups = new GroupCollection(this);
			m_ThemeGroup = new ColorUIAdvGroup(this, ColorUIAdvGroups.None, false, false);
			m_StandardGroup = new ColorUIAdvGroup(this, ColorUIAdvGroups.None, false, false);
			m_RecentGroup = new ColorUIAdvGroup(this, ColorUIAdvGroups.None, true, false);
			foreach (Color color in new[] { Color.White, Color.Black, Color.Silver, Color.Gray, Color.DimGray, Color.Navy, Color.SteelBlue, Color.Olive, Color.Teal, Color.Maroon })
			{
				m_ThemeGroup.Items.Add(new ColorItem(null, color));
			}
			foreach (Color color in new[] { Color.DarkRed, Color.Red, Color.Orange, Color.Yellow, Color.LightGreen, Color.Green, Color.LightBlue, Color.Blue, Color.DarkBlue, Color.Purple })
			{
				m_StandardGroup.Items.Add(new ColorItem(null, color));
			}
			m_Groups.Add(m_ThemeGroup);
			m_Groups.Add(m_StandardGroup);
			m_Groups.Add(m_RecentGroup);
			m_StateButton.FlatStyle = FlatStyle.Flat;
			m_MoreColorsButton.FlatStyle = FlatStyle.Flat;
			m_StateButton.Click += OnStateButtonClick;
			m_MoreColorsButton.Click += OnMoreColorsButtonClick;
			Controls.Add(m_StateButton);
			Controls.Add(m_MoreColorsButton);
			m_Initialized = true;
			LayoutGroups();
		}

		#region Properties

		/// <summary>Gets the groups shown.</summary>
		public GroupCollection Groups
		{
			get { return m_Groups; }
		}

		/// <summary>Gets the group of theme colours.</summary>
		public ColorUIAdvGroup ThemeGroup
		{
			get { return m_ThemeGroup; }
		}

		/// <summary>Gets the group of standard colours.</summary>
		public ColorUIAdvGroup StandardGroup
		{
			get { return m_StandardGroup; }
		}

		/// <summary>Gets the group of recently picked colours.</summary>
		public ColorUIAdvGroup RecentGroup
		{
			get { return m_RecentGroup; }
		}

		/// <summary>Gets the button that picks the automatic (empty) colour.</summary>
		public Button StateButton
		{
			get { return m_StateButton; }
		}

		/// <summary>Gets the button that opens a colour dialog.</summary>
		public Button MoreColorsButton
		{
			get { return m_MoreColorsButton; }
		}

		/// <summary>Gets the swatch under the pointer, or null.</summary>
		public ColorItem HighLightedItem
		{
			get { return m_HighLightedItem; }
		}

		/// <summary>Gets the swatch picked last, or null.</summary>
		public ColorItem SelectedItem
		{
			get { return m_SelectedItem; }
		}

		/// <summary>
		/// Gets or sets the selected colour; setting it selects the first swatch of that colour.
		/// </summary>
		public Color SelectedColor
		{
			get { return m_SelectedColor; }
			set
			{
				m_SelectedColor = value;
				m_SelectedItem = null;
				foreach (ColorItem item in AllItems())
				{
					if (item.Color.ToArgb() == value.ToArgb() && !value.IsEmpty)
					{
						m_SelectedItem = item;
						break;
					}
				}
				Invalidate();
			}
		}

		/// <summary>Sets the Office 2007 theme.</summary>
		public Office2007Theme Office2007Theme
		{
			set { m_Office2007Theme = value; Invalidate(); }
		}

		#endregion

		#region Layout

		private System.Collections.Generic.IEnumerable<ColorItem> AllItems()
		{
			foreach (ColorUIAdvGroup group in m_Groups)
			{
				foreach (ColorItem item in group.Items)
				{
					yield return item;
					GroupColorItem top = item as GroupColorItem;
					if (top != null && group.IsSubItemsVisible)
					{
						foreach (ColorItem sub in top.SubItems)
						{
							yield return sub;
						}
					}
				}
			}
		}

		/// <summary>
		/// Places the buttons and swatches and sizes the picker to hold them.
		/// </summary>
		internal void LayoutGroups()
		{
			if (!m_Initialized)
			{
				return;
			}
			int width = c_Gap + c_Columns * (c_Swatch + c_Gap);
			int y = c_Gap;
			m_StateButton.Bounds = new Rectangle(c_Gap, y, width - c_Gap, 22);
			y += 22 + c_Gap;
			foreach (ColorUIAdvGroup group in m_Groups)
			{
				if (group == m_RecentGroup && group.Items.Count == 0)
				{
					continue;
				}
				y += Font.Height + 2;
				int column = 0;
				int rowHeight = c_Swatch + c_Gap;
				if (group.IsSubItemsVisible)
				{
					rowHeight += Math.Max(group.SubItemsDepth, 0) * (c_Swatch + 1) + 2;
				}
				foreach (ColorItem item in group.Items)
				{
					if (column == c_Columns)
					{
						column = 0;
						y += rowHeight;
					}
					int x = c_Gap + column * (c_Swatch + c_Gap);
					item.Bounds = new Rectangle(x, y, c_Swatch, c_Swatch);
					GroupColorItem top = item as GroupColorItem;
					if (top != null && group.IsSubItemsVisible)
					{
						int subY = y + c_Swatch + 2;
						foreach (ColorItem sub in top.SubItems)
						{
							sub.Bounds = new Rectangle(x, subY, c_Swatch, c_Swatch);
							subY += c_Swatch + 1;
						}
					}
					column++;
				}
				y += rowHeight;
			}
			m_MoreColorsButton.Bounds = new Rectangle(c_Gap, y, width - c_Gap, 22);
			y += 22 + c_Gap;
			Size = new Size(width + c_Gap + 2, y + 2);
			Invalidate();
		}

		private ColorItem ItemAt(Point point)
		{
			foreach (ColorItem item in AllItems())
			{
				if (item.Bounds.Contains(point))
				{
					return item;
				}
			}
			return null;
		}

		#endregion

		#region Picking

		private void Pick(ColorItem item, Color color)
		{
			m_SelectedItem = item;
			m_SelectedColor = color;
			if (item != null && !m_RecentGroup.Items.Contains(item))
			{
				bool known = false;
				foreach (ColorItem recent in m_RecentGroup.Items)
				{
					known |= recent.Color.ToArgb() == color.ToArgb();
				}
				if (!known)
				{
					if (m_RecentGroup.Items.Count == c_MaxRecent)
					{
						m_RecentGroup.Items.RemoveAt(c_MaxRecent - 1);
					}
					m_RecentGroup.Items.Insert(0, new ColorItem(null, color));
				}
			}
			Invalidate();
			EventHandler<ColorPickedEventArgs> handler = Picked;
			if (handler != null)
			{
				handler(this, new ColorPickedEventArgs(color));
			}
		}

		private void OnStateButtonClick(object sender, EventArgs e)
		{
			Pick(null, Color.Empty);
		}

		private void OnMoreColorsButtonClick(object sender, EventArgs e)
		{
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = m_SelectedColor.IsEmpty ? Color.Black : m_SelectedColor;
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					ColorItem item = new ColorItem(null, dialog.Color);
					Pick(item, dialog.Color);
				}
			}
		}

		/// <summary>Tracks the swatch under the pointer.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			ColorItem item = ItemAt(e.Location);
			if (item != m_HighLightedItem)
			{
				m_HighLightedItem = item;
				Invalidate();
			}
			base.OnMouseMove(e);
		}

		/// <summary>Clears the highlight.</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			m_HighLightedItem = null;
			Invalidate();
			base.OnMouseLeave(e);
		}

		/// <summary>Picks the swatch under the pointer (null off the swatches).</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ColorItem item = ItemAt(e.Location);
				Pick(item, item != null ? item.Color : m_SelectedColor);
			}
			base.OnMouseClick(e);
		}

		#endregion

		/// <summary>Draws the group captions and the swatches.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			foreach (ColorUIAdvGroup group in m_Groups)
			{
				if (group.Items.Count == 0)
				{
					continue;
				}
				Rectangle first = group.Items[0].Bounds;
				TextRenderer.DrawText(g, group.Name, Font, new Point(c_Gap, first.Top - Font.Height - 2), ForeColor);
			}
			foreach (ColorItem item in AllItems())
			{
				if (item.Bounds.IsEmpty)
				{
					continue;
				}
				using (Brush brush = new SolidBrush(item.Color))
				{
					g.FillRectangle(brush, item.Bounds);
				}
				g.DrawRectangle(SystemPens.ControlDark, item.Bounds);
				if (item == m_SelectedItem || item == m_HighLightedItem)
				{
					Rectangle mark = Rectangle.Inflate(item.Bounds, 1, 1);
					g.DrawRectangle(item == m_SelectedItem ? SystemPens.Highlight : SystemPens.ControlText, mark);
				}
			}
			base.OnPaint(e);
		}

		/// <summary>Lays out again for the new font.</summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			LayoutGroups();
		}
	}
}
