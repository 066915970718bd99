using System.Drawing;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// The tree that <see cref="TreeViewAdvControlHost"/> puts on a tool strip: a TreeViewAdv
	/// whose preferred size is the size of its shown rows, so that the auto-sized host fits it.
	/// </summary>
	public class TreeViewAdvDropDownItem : TreeViewAdv
	{
		/// <summary>
		/// Gets the size of the shown rows plus the border.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size border = Size - ClientSize;
			return new Size(AutoScrollMinSize.Width + border.Width, AutoScrollMinSize.Height + border.Height);
		}
	}
}
