// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tree of TreeNodeAdv: each shown node is a row with its left images, its text and its
	/// right images, indented by its depth. A click selects a node, a double click expands or
	/// collapses it. Drawn plainly, scrolled when taller than the control.
	/// </summary>
	public class TreeViewAdv : ScrollableControl, ISupportInitialize
	{
		private const int c_Indent = 16;
		private readonly TreeNodeAdvCollection m_Nodes;
		private readonly List<StyleNamePair> m_BaseStylePairs = new List<StyleNamePair>();
		private readonly Label m_HelpTextControl = new Label();
		private readonly Label m_ToolTipControl = new Label();
		private TreeNodeAdv m_SelectedNode;
		private ImageList m_LeftImageList;
		private ImageList m_RightImageList;
		private bool m_HideSelection = true;
		private bool m_Office2007ScrollBars;
		private bool m_ShowCheckBoxes;
		private bool m_ThemesEnabled;

		/// <summary>
		/// Creates an empty tree.
		/// </summary>
		public TreeViewAdv()
		{
			m_Nodes = new TreeNodeAdvCollection(this);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			AutoScroll = true;
		}

		#region Properties

		/// <summary>Gets the root nodes.</summary>
		public TreeNodeAdvCollection Nodes
		{
			get { return m_Nodes; }
		}

		/// <summary>Gets the named base styles.</summary>
		public List<StyleNamePair> BaseStylePairs
		{
			get { return m_BaseStylePairs; }
		}

		/// <summary>Gets the label that shows help texts.</summary>
		public Label HelpTextControl
		{
			get { return m_HelpTextControl; }
		}

		/// <summary>Gets the label that shows tool tips.</summary>
		public Label ToolTipControl
		{
			get { return m_ToolTipControl; }
		}

		/// <summary>Sets whether the selection is hidden while the tree has no focus.</summary>
		public bool HideSelection
		{
			set { m_HideSelection = value; Invalidate(); }
		}

		/// <summary>Sets the images drawn before the node texts.</summary>
		public ImageList LeftImageList
		{
			set { m_LeftImageList = value; NodesChanged(); }
		}

		/// <summary>Sets the images drawn after the node texts.</summary>
		public ImageList RightImageList
		{
			set { m_RightImageList = value; NodesChanged(); }
		}

		/// <summary>Sets whether Office 2007 scroll bars are used.</summary>
		public bool Office2007ScrollBars
		{
			set { m_Office2007ScrollBars = value; }
		}

		/// <summary>Sets whether check boxes are shown.</summary>
		public bool ShowCheckBoxes
		{
			set { m_ShowCheckBoxes = value; Invalidate(); }
		}

		/// <summary>Sets whether themes are used.</summary>
		public bool ThemesEnabled
		{
			set { m_ThemesEnabled = value; Invalidate(); }
		}

		/// <summary>Sets the selected node.</summary>
		public TreeNodeAdv SelectedNode
		{
			set { m_SelectedNode = value; Invalidate(); }
		}

		#endregion

		#region Methods

		/// <summary>Expands every node.</summary>
		public void ExpandAll()
		{
			foreach (TreeNodeAdv node in AllNodes(m_Nodes, false))
			{
				node.Expanded = true;
			}
			NodesChanged();
		}

		/// <summary>
		/// Scrolls so that <paramref name="node"/> is shown, at the top when
		/// <paramref name="top"/> is set.
		/// </summary>
		public void EnsureVisibleV(TreeNodeAdv node, bool top)
		{
			for (TreeNodeAdv parent = node.Parent; parent != null; parent = parent.Parent)
			{
				parent.Expanded = true;
			}
			NodesChanged();
			int row = AllNodes(m_Nodes, true).IndexOf(node);
			if (row < 0)
			{
				return;
			}
			int y = row * RowHeight;
			int scroll = -AutoScrollPosition.Y;
			if (top || y < scroll)
			{
				scroll = y;
			}
			else if (y + RowHeight > scroll + ClientSize.Height)
			{
				scroll = y + RowHeight - ClientSize.Height;
			}
			AutoScrollPosition = new Point(-AutoScrollPosition.X, scroll);
			Invalidate();
		}

		/// <summary>Updates the scroll size and repaints after a node change.</summary>
		internal void NodesChanged()
		{
			List<TreeNodeAdv> shown = AllNodes(m_Nodes, true);
			int width = 0;
			foreach (TreeNodeAdv node in shown)
			{
				width = Math.Max(width, RowWidth(node));
			}
			AutoScrollMinSize = new Size(width, shown.Count * RowHeight);
			Invalidate();
		}

		private int RowHeight
		{
			get { return Math.Max(Font.Height, 16) + 2; }
		}

		private static List<TreeNodeAdv> AllNodes(TreeNodeAdvCollection nodes, bool shownOnly)
		{
			List<TreeNodeAdv> result = new List<TreeNodeAdv>();
			foreach (object item in nodes)
			{
				TreeNodeAdv node = item as TreeNodeAdv;
				if (node != null)
				{
					result.Add(node);
					if (!shownOnly || node.Expanded)
					{
						result.AddRange(AllNodes(node.Nodes, shownOnly));
					}
				}
			}
			return result;
		}

		private static int Depth(TreeNodeAdv node)
		{
			int depth = 0;
			for (TreeNodeAdv parent = node.Parent; parent != null; parent = parent.Parent)
			{
				depth++;
			}
			return depth;
		}

		private int RowWidth(TreeNodeAdv node)
		{
			int width = (Depth(node) + 1) * c_Indent + TextRenderer.MeasureText(node.Text ?? string.Empty, Font).Width;
			width += ImagesWidth(m_LeftImageList, node.LeftImageIndices) + ImagesWidth(m_RightImageList, node.RightImageIndices);
			return width + 4;
		}

		private static int ImagesWidth(ImageList list, int[] indices)
		{
			return list == null ? 0 : indices.Length * (list.ImageSize.Width + 2);
		}

		private int DrawImages(Graphics g, ImageList list, int[] indices, int x, int y)
		{
			if (list != null)
			{
				foreach (int index in indices)
				{
					if (index >= 0 && index < list.Images.Count)
					{
						g.DrawImage(list.Images[index], x, y + (RowHeight - list.ImageSize.Height) / 2, list.ImageSize.Width, list.ImageSize.Height);
					}
					x += list.ImageSize.Width + 2;
				}
			}
			return x;
		}

		private TreeNodeAdv NodeAt(Point point)
		{
			List<TreeNodeAdv> shown = AllNodes(m_Nodes, true);
			int row = (point.Y - AutoScrollPosition.Y) / RowHeight;
			return row >= 0 && row < shown.Count ? shown[row] : null;
		}

		#endregion

		#region Overrides

		/// <summary>Draws the shown nodes.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int y = AutoScrollPosition.Y;
			bool showSelection = !m_HideSelection || Focused;
			foreach (TreeNodeAdv node in AllNodes(m_Nodes, true))
			{
				if (y + RowHeight >= 0 && y <= ClientSize.Height)
				{
					int x = AutoScrollPosition.X + Depth(node) * c_Indent + 2;
					if (node.HasChildren)
					{
						TextRenderer.DrawText(g, node.Expanded ? "-" : "+", Font, new Rectangle(x, y, c_Indent, RowHeight), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					}
					x = DrawImages(g, m_LeftImageList, node.LeftImageIndices, x + c_Indent, y);
					string text = node.Text ?? string.Empty;
					Size textSize = TextRenderer.MeasureText(text, Font);
					Rectangle textRect = new Rectangle(x, y, textSize.Width, RowHeight);
					Color fore = ForeColor;
					if (showSelection && node == m_SelectedNode)
					{
						g.FillRectangle(SystemBrushes.Highlight, textRect);
						fore = SystemColors.HighlightText;
					}
					TextRenderer.DrawText(g, text, Font, textRect, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
					DrawImages(g, m_RightImageList, node.RightImageIndices, textRect.Right + 2, y);
				}
				y += RowHeight;
			}
			base.OnPaint(e);
		}

		/// <summary>Selects the node under the pointer.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			TreeNodeAdv node = NodeAt(e.Location);
			if (node != null)
			{
				SelectedNode = node;
			}
			base.OnMouseDown(e);
		}

		/// <summary>Expands or collapses the node under the pointer.</summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			TreeNodeAdv node = NodeAt(e.Location);
			if (node != null && node.HasChildren)
			{
				node.Expanded = !node.Expanded;
				NodesChanged();
			}
			base.OnMouseDoubleClick(e);
		}

		/// <summary>Recomputes the rows for the new font.</summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			NodesChanged();
		}

		#endregion

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
