/*
 * Tests the current sheet's ICellRenderer through a SpreadsheetHost. The first test sets fonts,
 * backgrounds, borders, number formats, alignment and font colour, and reads each back. The second
 * checks that sheet protection keeps a locked cell from being typed into, cut, pasted over or
 * filled from, while unlocked cells still accept input. The third checks null arguments, an
 * undefined border style and a refused number format. Each test makes its own host, which starts a
 * new workbook, and disposes it at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Cell formats through the cell renderer (fonts, backgrounds, borders, number formats, alignment).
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
				// The font set on the block must come back bold and 12 points.
				Assert.True(r.GetFont(g).Bold);
				Assert.Equal(12, r.GetFont(g).Size);

				r.SetCellBackground(g, new CellBackground(Color.Yellow));
				CellBackground background = r.GetCellBackground(g);
				Assert.Equal(CellBackgroundPattern.Fill, background.Pattern);
				// Colours are compared by ToArgb because Color equality also compares names, so
				// Color.Yellow would not equal an equal ARGB colour read back from the sheet.
				Assert.Equal(Color.Yellow.ToArgb(), background.ForegroundColor.ToArgb());

				r.SetCellBorderFormat(g, new CellBorderFormat(CellBorderStyle.Solid, CellBorderWeight.Thick, Color.Red), CellBorder.Outside);
				// An outside border is applied to the block, and then only the corner cell's Top
				// and Left sides are read. Bottom was not asked for and comes back null. An inner
				// cell's top border reads style None.
				CellBorders corner = r.GetCellBorderFormat(new CellRange(0, 0), CellBorder.Top | CellBorder.Left);
				Assert.Equal(CellBorderStyle.Solid, corner.Top.BorderStyle);
				Assert.Equal(CellBorderWeight.Thick, corner.Left.BorderWeight);
				Assert.Equal(Color.Red.ToArgb(), corner.Top.Color.ToArgb());
				Assert.Null(corner.Bottom);
				Assert.Equal(CellBorderStyle.None, r.GetCellBorderFormat(new CellRange(1, 1), CellBorder.Top).Top.BorderStyle);
				// The inside-horizontal border is applied after the outside one. It gives the
				// inner cell's top edge a thin line, while cell (1, 2) still reads a thick bottom
				// edge.
				r.SetCellBorderFormat(g, new CellBorderFormat(CellBorderStyle.Solid, CellBorderWeight.Thin, Color.Blue), CellBorder.InsideHorizontal);
				Assert.Equal(CellBorderWeight.Thin, r.GetCellBorderFormat(new CellRange(1, 1), CellBorder.Top).Top.BorderWeight);
				Assert.Equal(CellBorderWeight.Thick, r.GetCellBorderFormat(new CellRange(1, 2), CellBorder.Bottom).Bottom.BorderWeight);

				List<CellRangeEventArgs> changed = new List<CellRangeEventArgs>();
				// Percent is set on the current selection, and the test expects
				// NumberFormatChanged to have been raised for it.
				r.NumberFormatChanged += (sender, e) => changed.Add(e);
				r.Selection = g;
				r.NumberFormatType = NumberFormatType.Percent;
				Assert.Equal(NumberFormatType.Percent, r.NumberFormatType);
				Assert.NotEmpty(changed);
				r.IncreaseDecimals();
				Assert.Equal("0.000%", r.NumberFormat);
				// Each decrease removes one decimal place: "0.000%" becomes "0.00%" and then
				// "0.0%".
				r.DecreaseDecimals();
				r.DecreaseDecimals();
				Assert.Equal("0.0%", r.NumberFormat);

				r.SetCellAlign(g, new CellAlignment(CellHorizontalAlign.Center));
				// Alignment set on the whole block reads back from a single cell inside it.
				Assert.Equal(CellHorizontalAlign.Center, r.GetCellAlign(1, 1).HorizontalAlign);

				r.SetFontColor(0, 0, Color.Blue);
				Assert.Equal(Color.Blue.ToArgb(), r.GetFontColor(0, 0).ToArgb());
				// A font colour set on one cell must not spread to another cell of the block.
				Assert.NotEqual(Color.Blue.ToArgb(), r.GetFontColor(1, 1).ToArgb());
				// The test only requires that setting markers does not throw.
				r.SetMarkers(g, MarkerType.BorderMarker, Color.Blue);
			}
		}

		[Fact]
		public void ProtectionRefusesTypingPastingCuttingAndFillingLockedCells()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				ICellRenderer r = host.Cells;
				r.SetValue(0, 0, 1.0);
				r.Selection = new CellRange(1, 0, 1, 1);
				// SetCellProtection(false) unlocks the selection made just before it. The cell
				// holding 1.0 is left out of that selection, and then the sheet is protected.
				r.SetCellProtection(false);
				host.Sheet.Protected = true;

				// Typing into the locked cell, then copying and cutting it, must leave its value
				// at 1.0.
				host.TypeIn(0, 0, "5");
				host.Sheet.Copy();
				host.Sheet.Cut();
				Assert.Equal(1.0, r.GetValue(0, 0));
				r.Selection = new CellRange(0, 1);
				host.Sheet.Paste(PasteOption.All);
				Assert.Equal("", r.GetValue(1, 0));
				r.Selection = new CellRange(0, 0);
				// A drag from the bottom-right corner of the locked cell (fx = fy = 1) tries a
				// fill. Both this fill and the paste above must leave the checked cells empty.
				host.Drag(host.Mouse(0, 0, 1, 1), host.Mouse(2, 0));
				Assert.Equal("", r.GetValue(2, 0));

				// An unlocked cell still accepts typed input, which is stored as the number 7.0.
				host.TypeIn(0, 1, "7");
				Assert.Equal(7.0, r.GetValue(0, 1));
				// Pasting into the unlocked selection brings in the 1.0 copied earlier.
				host.Sheet.Paste(PasteOption.All);
				Assert.Equal(1.0, r.GetValue(1, 1));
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
				// A null range, font or background must raise ArgumentNullException. A border
				// style cast from 99, which is not a defined value, must raise
				// NotSupportedException.
				Assert.Throws<ArgumentNullException>(() => r.SetFont(null, font));
				Assert.Throws<ArgumentNullException>(() => r.SetFont(g, null));
				Assert.Throws<ArgumentNullException>(() => r.SetCellBackground(g, null));
				Assert.Throws<ArgumentNullException>(() => r.SetCellBorderFormat(null, new CellBorderFormat(CellBorderStyle.Solid, CellBorderWeight.Thin, Color.Black), CellBorder.Top));
				Assert.Throws<NotSupportedException>(() => r.SetCellBorderFormat(g, new CellBorderFormat((CellBorderStyle)99, CellBorderWeight.Thin, Color.Black), CellBorder.Top));
				r.SetValue(0, 0, 1.0);
				r.Selection = g;
				host.Sheet.Protected = true;
				Assert.Throws<NotSupportedException>(() => r.NumberFormatType = NumberFormatType.UserDefined);
				// After the refusal, the format remains General.
				Assert.Equal(NumberFormatType.General, r.NumberFormatType);
				// The refused format leaves the sheet protected, so the locked cell can't be cut.
				host.Sheet.Cut();
				Assert.Equal(1.0, r.GetValue(0, 0));
			}
		}
	}
}
