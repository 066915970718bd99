// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Look of a RadioButtonAdv.
	/// </summary>
	public enum RadioButtonAdvStyle
	{
		/// <summary>Office 2007 look.</summary>
		Office2007
	}
}
