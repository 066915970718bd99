/*
 * A list box item that adds a settable checked state.
 */
namespace Mivotor.Common.Controls
{
	public interface ICheckedListBoxItem : IListBoxItem
	{
		bool IsChecked { get; set; }
	}
}
