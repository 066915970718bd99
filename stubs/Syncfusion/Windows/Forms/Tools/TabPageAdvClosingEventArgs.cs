// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Data of TabPageAdv.Closing; Cancel keeps the page.
	/// </summary>
	public class TabPageAdvClosingEventArgs : CancelEventArgs
	{
	}
}
