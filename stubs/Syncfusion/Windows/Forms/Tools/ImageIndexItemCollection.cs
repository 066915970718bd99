// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// The image indices of the items of a ComboBoxAdv.
	/// </summary>
	public class ImageIndexItemCollection
	{
		internal ImageIndexItemCollection()
		{
		}
	}
}
