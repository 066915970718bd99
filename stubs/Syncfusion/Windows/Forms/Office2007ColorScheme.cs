// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Colour scheme of Office 2007 style controls.
	/// </summary>
	public enum Office2007ColorScheme
	{
		/// <summary>The default scheme.</summary>
		Default
	}
}
