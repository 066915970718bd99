// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Folder a FolderBrowser starts at.
	/// </summary>
	public enum FolderBrowserFolder
	{
		/// <summary>The network neighbourhood.</summary>
		NetworkNeighborhood
	}
}
