namespace Mivotor.Common.Controls
{
	using System.Windows.Forms;

	/// <summary>
	/// The table layout panel the library's own controls lay out their parts in.
	/// </summary>
	public class CustomTableLayoutPanel : TableLayoutPanel
	{
	}
}
