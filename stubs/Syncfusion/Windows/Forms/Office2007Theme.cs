// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Office 2007 colour theme.
	/// </summary>
	public enum Office2007Theme
	{
		/// <summary>Blue theme.</summary>
		Blue,
		/// <summary>Silver theme.</summary>
		Silver,
		/// <summary>Black theme.</summary>
		Black,
		/// <summary>Theme derived from a base colour.</summary>
		Managed,
		/// <summary>The theme set as Office2007Colors.DefaultTheme.</summary>
		Default
	}
}
