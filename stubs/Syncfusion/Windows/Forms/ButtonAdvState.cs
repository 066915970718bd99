// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// Display state of a ButtonAdv; Pressed is a bit of its own.
	/// </summary>
	[Flags]
	public enum ButtonAdvState
	{
		/// <summary>Not hovered, not pressed.</summary>
		Normal = 0,
		/// <summary>The pointer is over the button.</summary>
		MouseOver = 1,
		/// <summary>The button is pressed.</summary>
		Pressed = 2
	}
}
