// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// What a FolderBrowser lets the user pick.
	/// </summary>
	[Flags]
	public enum FolderBrowserStyles
	{
		/// <summary>A computer.</summary>
		BrowseForComputer = 1
	}
}
