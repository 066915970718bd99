/*
 * Checks a sheet's page setup and view options through a SpreadsheetHost: values set on properties
 * read back, except where the setup enforces a rule. Fit-to-pages overrides the scale factor, view
 * scale ignores out-of-range values, and page counts below one are refused without changing the
 * stored value.
 */
using System;
using System.Drawing;
using System.Linq;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The printed page setup and the view options of a sheet.
	/// </summary>
	public class FormulaOnePageSetupTests
	{
		[Fact]
		public void SetsUpPagesBreaksHeadersAndView()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Font font = new Font("Arial", 9, FontStyle.Bold))
			{
				IPageSetup ps = host.Sheet.PageSetup;
				ps.Orientation = PageOrientation.Landscape;
				Assert.Equal(PageOrientation.Landscape, ps.Orientation);
				// After FitToPages is switched on, the scale reads back as 100 although 50 was set
				// just before.
				ps.ScaleFactor = 50;
				ps.FitToPages = true;
				Assert.Equal(100, ps.ScaleFactor);
				ps.FitToPagesWide = 1;
				ps.FitToPagesTall = 3;
				Assert.True(ps.FitToPages);
				Assert.Equal(3, ps.FitToPagesTall);

				// Breaks are stored as ranges: the row break at 10 reads back as Top 10 and the
				// column break at 2 as Left 2.
				ps.AddRowPageBreak(10);
				ps.AddColumnPageBreak(2);
				Assert.Equal(10, ps.RowPageBreaks.Single().Top);
				Assert.Equal(2, ps.ColumnPageBreaks.Single().Left);
				ps.RemoveRowPageBreak(10);
				Assert.Empty(ps.RowPageBreaks);

				ps.LeftHeader = HeaderFooterParser.FormatFrom("Report", font);
				ps.RightHeader = "Page";
				Assert.Equal("Page", ps.RightHeader);
				Assert.Equal(HeaderFooterParser.FormatFrom("Report", font), ps.LeftHeader);
				// A section that was never set reads back as an empty string, not null.
				Assert.Equal(string.Empty, ps.CenterHeader);

				ISheet other = host.Workbook.InsertSheet(1);
				// Setting the print area on the inserted sheet leaves host.Book.PrintArea empty.
				other.PageSetup.PrintArea = new CellRange("$A$1:$D$20");
				Assert.Equal("$A$1:$D$20", other.PageSetup.PrintArea.Adress);
				Assert.Equal(string.Empty, host.Book.PrintArea);

				ISheetViewOptions vo = host.Sheet.ViewOptions;
				vo.FixedRows = 1;
				vo.DisplayGridlines = false;
				// Of 150, 500 and 5 only 150 is kept; the other two are ignored rather than
				// clamped to a limit.
				vo.ViewScale = 150;
				vo.ViewScale = 500;
				vo.ViewScale = 5;
				Assert.Equal(1, vo.FixedRows);
				Assert.False(vo.DisplayGridlines);
				Assert.Equal(150, vo.ViewScale);
			}
		}

		[Fact]
		public void RejectsPageCountsBelowOne()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				IPageSetup ps = host.Sheet.PageSetup;
				// An invalid count throws and keeps the old value, so FitToPagesWide still reads
				// 1.
				Assert.Throws<ArgumentException>(() => ps.FitToPagesTall = 0);
				Assert.Throws<ArgumentException>(() => ps.FitToPagesWide = -1);
				Assert.Equal(1, ps.FitToPagesWide);
			}
		}
	}
}
