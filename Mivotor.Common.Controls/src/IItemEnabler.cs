/*
 * Enables or disables a list item by its integer index.
 */
namespace Mivotor.Common.Controls
{
	public interface IItemEnabler
	{
		void Disable(int itemIndex);
		void Enable(int itemIndex);
	}
}
