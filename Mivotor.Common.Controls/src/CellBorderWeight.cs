/*
 * Names the line weight a cell border is drawn with.
 */
namespace Mivotor.Common.Controls
{
	public enum CellBorderWeight
	{
		Thin,
		Medium,
		Thick,
		Hairline
	}
}
