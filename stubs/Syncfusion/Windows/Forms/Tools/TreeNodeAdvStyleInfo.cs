// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Style options of tree nodes.
	/// </summary>
	public class TreeNodeAdvStyleInfo
	{
		private bool m_EnsureDefaultOptionedChild;

		/// <summary>Sets whether a default optioned child is ensured.</summary>
		public bool EnsureDefaultOptionedChild
		{
			set { m_EnsureDefaultOptionedChild = value; }
		}
	}
}
