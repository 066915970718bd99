// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A node of a TreeViewAdv: text, tag, help text, left and right image indices and child
	/// nodes. Changes repaint the tree that shows the node.
	/// </summary>
	public class TreeNodeAdv
	{
		private readonly TreeNodeAdvCollection m_Nodes;
		private string m_Text;
		private object m_Tag;
		private string m_HelpText;
		private int[] m_LeftImageIndices = new int[0];
		private int[] m_RightImageIndices = new int[0];

		/// <summary>
		/// Creates a node showing <paramref name="text"/>.
		/// </summary>
		public TreeNodeAdv(string text)
		{
			m_Text = text;
			m_Nodes = new TreeNodeAdvCollection(this);
		}

		/// <summary>The collection that holds this node.</summary>
		internal TreeNodeAdvCollection Collection { get; set; }

		/// <summary>Whether the children are shown.</summary>
		internal bool Expanded { get; set; }

		/// <summary>The tree that shows this node, or null.</summary>
		internal TreeViewAdv TreeView
		{
			get { return Collection != null ? Collection.TreeView : null; }
		}

		/// <summary>Gets the child nodes.</summary>
		public TreeNodeAdvCollection Nodes
		{
			get { return m_Nodes; }
		}

		/// <summary>Gets the node whose Nodes hold this node, or null.</summary>
		public TreeNodeAdv Parent
		{
			get { return Collection != null ? Collection.OwnerNode : null; }
		}

		/// <summary>Gets whether the node has child nodes.</summary>
		public bool HasChildren
		{
			get { return m_Nodes.Count > 0; }
		}

		/// <summary>Gets or sets the text.</summary>
		public string Text
		{
			get { return m_Text; }
			set { m_Text = value; Changed(); }
		}

		/// <summary>Gets or sets user data.</summary>
		public object Tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		/// <summary>Gets or sets the help text shown for the node.</summary>
		public string HelpText
		{
			get { return m_HelpText; }
			set { m_HelpText = value; }
		}

		/// <summary>Gets or sets the indices into the tree's LeftImageList.</summary>
		public int[] LeftImageIndices
		{
			get { return m_LeftImageIndices; }
			set { m_LeftImageIndices = value ?? new int[0]; Changed(); }
		}

		/// <summary>Gets or sets the indices into the tree's RightImageList.</summary>
		public int[] RightImageIndices
		{
			get { return m_RightImageIndices; }
			set { m_RightImageIndices = value ?? new int[0]; Changed(); }
		}

		/// <summary>Repaints the tree showing the node.</summary>
		internal void Changed()
		{
			TreeViewAdv tree = TreeView;
			if (tree != null)
			{
				tree.NodesChanged();
			}
		}
	}
}
