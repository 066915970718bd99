/*
 * Display settings for a sheet: gridlines, headings, fixed row and column counts, and view scale.
 */
namespace Mivotor.Common.Controls
{
    public interface ISheetViewOptions
	{
		bool DisplayGridlines { get; set; }
		bool DisplayRowHeadings { get; set; }
		bool DisplayColumnHeadings { get; set; }
		int FixedRows { get; set; }
		int FixedColumns { get; set; }
		int ViewScale { get; set; }
	}
}
