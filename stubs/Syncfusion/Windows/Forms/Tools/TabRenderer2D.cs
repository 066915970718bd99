// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tab style, named by its type (TabControlAdv.TabStyle).
	/// </summary>
	public class TabRenderer2D
	{
	}
}
