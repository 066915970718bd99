// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A control shown in a popup that is told when the popup closes.
	/// </summary>
	public interface IPopupChild
	{
	}
}
