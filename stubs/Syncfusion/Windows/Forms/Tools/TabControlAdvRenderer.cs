// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The colours a TabControlAdv draws with.
	/// </summary>
	public class TabControlAdvRenderer
	{
		private readonly TabControlAdv m_Owner;

		internal TabControlAdvRenderer(TabControlAdv owner)
		{
			m_Owner = owner;
		}

		/// <summary>Gets the back colour of the tab panel.</summary>
		public Color TabPanelBackColor
		{
			get { return m_Owner.TabPanelBackColor; }
		}
	}
}
