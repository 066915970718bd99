// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Syncfusion.Windows.Forms.Tools.Design
{
	/// <summary>
	/// Designer of TabControlAdv.
	/// </summary>
	public class TabControlAdvDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Removes from the tab control the child controls that are not tab pages and have no
		/// site, which the designer could not serialize.
		/// </summary>
		public void RemoveUnserializableChildControls()
		{
			TabControlAdv tabControl = Control as TabControlAdv;
			if (tabControl == null)
			{
				return;
			}
			List<Control> remove = new List<Control>();
			foreach (Control child in tabControl.Controls)
			{
				if (!(child is TabPageAdv) && child.Site == null)
				{
					remove.Add(child);
				}
			}
			foreach (Control child in remove)
			{
				tabControl.Controls.Remove(child);
			}
		}
	}
}
