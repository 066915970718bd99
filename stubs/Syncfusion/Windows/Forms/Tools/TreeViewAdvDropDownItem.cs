// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A TreeViewAdv hosted in a tool strip drop-down.
	/// </summary>
	public class TreeViewAdvDropDownItem : TreeViewAdv
	{
	}
}
