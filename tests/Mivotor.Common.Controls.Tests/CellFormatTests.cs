using System;
using System.Collections.Generic;
using System.Drawing;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// J46: cell formats through the cell renderer (fonts, backgrounds, borders, number formats, alignment).
	/// </summary>
	public class CellFormatTests
	{
		[Fact]
		public void FormatsFontBackgroundBordersNumbersAndAlignment()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Font bold = new Font("Arial", 12, FontStyle.Bold))
			{
				ICellRenderer r = host.Cells;
				CellRange g = new CellRange(0, 0, 2, 2);
				r.SetFont(g, bold);
				Assert.True(r.GetFont(g).Bold);
				Assert.Equal(12, r.GetFont(g).Size);

				r.SetCellBackground(g, new CellBackground(Color.Yellow));
				CellBackground background = r.GetCellBackground(g);
				Assert.Equal(CellBackgroundPattern.Fill, background.Pattern);
				Assert.Equal(Color.Yellow.ToArgb(), background.ForegroundColor.ToArgb());

				r.SetCellBorderFormat(g, new CellBorderFormat(CellBorderStyle.Solid, CellBorderWeight.Thick, Color.Red), CellBorder.Outside);
				CellBorders corner = r.GetCellBorderFormat(new CellRange(0, 0), CellBorder.Top | CellBorder.Left);
				Assert.Equal(CellBorderStyle.Solid, corner.Top.BorderStyle);
				Assert.Equal(CellBorderWeight.Thick, corner.Left.BorderWeight);
				Assert.Equal(Color.Red.ToArgb(), corner.Top.Color.ToArgb());
				Assert.Null(corner.Bottom);
				Assert.Equal(CellBorderStyle.None, r.GetCellBorderFormat(new CellRange(4, 4), CellBorder.Top).Top.BorderStyle);

				List<CellRangeEventArgs> changed = new List<CellRangeEventArgs>();
				r.NumberFormatChanged += (sender, e) => changed.Add(e);
				r.Selection = g;
				r.NumberFormatType = NumberFormatType.Percent;
				Assert.Equal(NumberFormatType.Percent, r.NumberFormatType);
				Assert.NotEmpty(changed);
				r.IncreaseDecimals();
				Assert.Equal("0.000%", r.NumberFormat);
				r.DecreaseDecimals();
				r.DecreaseDecimals();
				Assert.Equal("0.0%", r.NumberFormat);

				r.SetCellAlign(g, new CellAlignment(CellHorizontalAlign.Center));
				Assert.Equal(CellHorizontalAlign.Center, r.GetCellAlign(1, 1).HorizontalAlign);

				r.SetFontColor(0, 0, Color.Blue);
				Assert.Equal(Color.Blue.ToArgb(), r.GetFontColor(0, 0).ToArgb());
				Assert.NotEqual(Color.Blue.ToArgb(), r.GetFontColor(1, 1).ToArgb());
				r.SetMarkers(g, MarkerType.BorderMarker, Color.Blue);
			}
		}

		[Fact]
		public void RejectsMissingArgumentsAndUnsupportedFormats()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Font font = new Font("Arial", 10))
			{
				ICellRenderer r = host.Cells;
				CellRange g = new CellRange(0, 0);
				Assert.Throws<ArgumentNullException>(() => r.SetFont(null, font));
				Assert.Throws<ArgumentNullException>(() => r.SetFont(g, null));
				Assert.Throws<ArgumentNullException>(() => r.SetCellBackground(g, null));
				Assert.Throws<ArgumentNullException>(() => r.SetCellBorderFormat(null, new CellBorderFormat(CellBorderStyle.Solid, CellBorderWeight.Thin, Color.Black), CellBorder.Top));
				Assert.Throws<NotSupportedException>(() => r.SetCellBorderFormat(g, new CellBorderFormat((CellBorderStyle)99, CellBorderWeight.Thin, Color.Black), CellBorder.Top));
				r.Selection = g;
				Assert.Throws<NotSupportedException>(() => r.NumberFormatType = NumberFormatType.UserDefined);
				Assert.Equal(NumberFormatType.General, r.NumberFormatType);
			}
		}
	}
}
