/*
 * The read-only image index, tooltip and text of a list box item.
 */
namespace Mivotor.Common.Controls
{
	public interface IListBoxItem
	{
		int ImageIndex { get; }
		string ToolTipText { get; }
		string Text { get; }
	}
}
