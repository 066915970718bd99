// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Visual style of a grid.
	/// </summary>
	public enum GridVisualStyles
	{
		/// <summary>Office 2007 blue.</summary>
		Office2007Blue = 4,
		/// <summary>Office 2007 silver.</summary>
		Office2007Silver = 5,
		/// <summary>Office 2007 black.</summary>
		Office2007Black = 6
	}
}
