// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Options of a colour group.
	/// </summary>
	[Flags]
	public enum ColorUIAdvGroups
	{
		/// <summary>No options.</summary>
		None = 0,
		/// <summary>Vertical scroll bar shown.</summary>
		VscrollVisible = 1,
		/// <summary>No separator line.</summary>
		HideLine = 2
	}
}
