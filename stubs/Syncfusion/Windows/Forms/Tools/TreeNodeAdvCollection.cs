// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The child nodes of a node or the root nodes of a tree. Adding a node makes this
	/// collection's owner its parent.
	/// </summary>
	public class TreeNodeAdvCollection : ArrayList
	{
		private readonly TreeNodeAdv m_OwnerNode;
		private readonly TreeViewAdv m_OwnerTree;

		/// <summary>
		/// Creates a collection that belongs to no node and no tree.
		/// </summary>
		public TreeNodeAdvCollection()
		{
		}

		internal TreeNodeAdvCollection(TreeNodeAdv owner)
		{
			m_OwnerNode = owner;
		}

		internal TreeNodeAdvCollection(TreeViewAdv owner)
		{
			m_OwnerTree = owner;
		}

		internal TreeNodeAdv OwnerNode
		{
			get { return m_OwnerNode; }
		}

		internal TreeViewAdv TreeView
		{
			get { return m_OwnerTree ?? (m_OwnerNode != null ? m_OwnerNode.TreeView : null); }
		}

		/// <summary>Gets the node at <paramref name="index"/>.</summary>
		public new TreeNodeAdv this[int index]
		{
			get { return (TreeNodeAdv)base[index]; }
		}

		/// <summary>Adds a node (taking it from the collection that held it).</summary>
		public override int Add(object value)
		{
			Attach(value);
			int index = base.Add(value);
			Changed();
			return index;
		}

		/// <summary>Inserts a node.</summary>
		public override void Insert(int index, object value)
		{
			Attach(value);
			base.Insert(index, value);
			Changed();
		}

		/// <summary>Removes a node.</summary>
		public override void Remove(object obj)
		{
			int index = IndexOf(obj);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>Removes the node at <paramref name="index"/>.</summary>
		public override void RemoveAt(int index)
		{
			TreeNodeAdv node = base[index] as TreeNodeAdv;
			base.RemoveAt(index);
			if (node != null && node.Collection == this)
			{
				node.Collection = null;
			}
			Changed();
		}

		/// <summary>Removes all nodes.</summary>
		public override void Clear()
		{
			foreach (object item in this)
			{
				TreeNodeAdv node = item as TreeNodeAdv;
				if (node != null && node.Collection == this)
				{
					node.Collection = null;
				}
			}
			base.Clear();
			Changed();
		}

		private void Attach(object value)
		{
			TreeNodeAdv node = value as TreeNodeAdv;
			if (node != null)
			{
				// A plain list (no node, no tree) only lists the node: it keeps it.
				if (node.Collection != null && node.Collection != this && (node.Collection.OwnerNode != null || node.Collection.m_OwnerTree != null))
				{
					node.Collection.Remove(node);
				}
				node.Collection = this;
			}
		}

		private void Changed()
		{
			TreeViewAdv tree = TreeView;
			if (tree != null)
			{
				tree.NodesChanged();
			}
		}
	}
}
