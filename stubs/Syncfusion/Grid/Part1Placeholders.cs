// Stand-in for the Syncfusion toolkit, written from this library's calls only.
// Placeholders of part-1 types that the grid stand-in needs to compile; deleted at merge in
// favour of part 1's own declarations.
namespace Syncfusion.Windows.Forms
{
	/// <summary>A child shown in a popup.</summary>
	public interface IPopupChild
	{
	}

	/// <summary>Visual styles of the grids.</summary>
	public enum GridVisualStyles
	{
		Office2007Blue,
		Office2007Silver,
		Office2007Black,
	}

	/// <summary>Office 2007 colour schemes.</summary>
	public enum Office2007ColorScheme
	{
		Default,
	}
}
