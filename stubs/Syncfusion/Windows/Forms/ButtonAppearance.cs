// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Look of a ButtonAdv.
	/// </summary>
	public enum ButtonAppearance
	{
		/// <summary>Plain look.</summary>
		Default,
		/// <summary>Office 2000 look.</summary>
		Office2000,
		/// <summary>Office XP look.</summary>
		OfficeXP,
		/// <summary>Office 2003 look.</summary>
		Office2003,
		/// <summary>Office 2007 look.</summary>
		Office2007,
		/// <summary>Custom XP look.</summary>
		XPCustom,
		/// <summary>Metro look.</summary>
		Metro
	}
}
