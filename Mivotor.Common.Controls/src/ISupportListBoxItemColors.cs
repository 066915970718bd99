/*
 * Lets a list item supply its own normal and highlighted text colours.
 */
using System.Drawing;

namespace Mivotor.Common.Controls
{
	public interface ISupportListBoxItemColors
	{
		Color TextColor
		{
			get;
		}
		Color HighlightTextColor
		{
			get;
		}
	}
}
