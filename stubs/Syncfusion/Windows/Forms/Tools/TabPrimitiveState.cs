// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// State of a tab primitive.
	/// </summary>
	public enum TabPrimitiveState
	{
		/// <summary>Not hovered, not pressed.</summary>
		Normal,
		/// <summary>Hovered.</summary>
		Hot,
		/// <summary>Pressed.</summary>
		Pressed
	}
}
