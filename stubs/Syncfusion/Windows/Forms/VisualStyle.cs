// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Visual style of a control.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>Office 2000.</summary>
		Office2000,
		/// <summary>Native XP.</summary>
		NativeXP,
		/// <summary>Office 2003.</summary>
		Office2003,
		/// <summary>Office 2007.</summary>
		Office2007,
		/// <summary>OneNote.</summary>
		OneNote,
		/// <summary>Metro.</summary>
		Metro
	}
}
