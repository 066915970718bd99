// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Kind of a tab primitive.
	/// </summary>
	public enum TabPrimitiveType
	{
		/// <summary>A plain button.</summary>
		Button
	}
}
