/*
 * Covers the ICellRenderer of a SpreadsheetHost saving parts of a 2 x 2 block (all contents,
 * formats, text, attributes) and restoring them in place or into another range. It also covers
 * reading lookout XML into CellRangeAttributes through ReadCm6SheetRangeLookoutList. CellRange
 * arguments are left, top, right, bottom, zero-based.
 */
using System.Drawing;
using System.Xml;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Snapshots of cell contents put back in place or elsewhere, and the legacy CM6 cell formats.
	/// </summary>
	public class CellRangeContentTests
	{
		[Fact]
		public void RestoresContentsAndFormatsFromSnapshots()
		{
			using (SpreadsheetHost host = new SpreadsheetHost())
			using (Font bold = new Font("Arial", 14, FontStyle.Bold))
			{
				ICellRenderer r = host.Cells;
				CellRange g = new CellRange(0, 0, 1, 1);
				r.SetValue(0, 0, 1.5);
				r.SetValue(1, 1, "text");
				r.SetFont(g, bold);
				r.SetCellBackground(g, new CellBackground(Color.Yellow));

				// Snapshot of everything in A1:B2; restoring it without a target puts it back at
				// the same cells.
				CellRangeContent snapshot = r.SaveCellContents(g, ContentOption.All, false);
				r.ClearRange(g, ClearOption.All);
				Assert.Equal(ValueType.Empty, r.GetValueType(0, 0));
				Assert.False(r.GetFont(g).Bold);
				r.RestoreCellContents(snapshot);
				Assert.Equal(1.5, r.GetValue(0, 0));
				Assert.Equal("text", r.GetText(1, 1));
				Assert.True(r.GetFont(new CellRange(1, 1)).Bold);

				// NumberFormatType applies to the current selection, so the selection is set
				// first.
				r.Selection = g;
				r.NumberFormatType = NumberFormatType.Percent;
				SavedCellFormats formats = r.SaveCellFormat(g, true);
				CellRange target = new CellRange(5, 5, 6, 6);
				// Restoring formats into F6:G7 brings the percent format but, per the asserts, no
				// values and no bold font.
				r.RestoreCellFormat(formats, target);
				Assert.Equal("0.00%", r.GetFormat(6, 6));
				Assert.Equal(ValueType.Empty, r.GetValueType(5, 5));
				Assert.False(r.GetFont(target).Bold);

				SavedCellText text = r.SaveCellText(g, false);
				// The 2 x 2 text block moves to left column 3, top row 0: text from row 1, column
				// 1 lands at row 1, column 4, so GetText takes row then column.
				r.RestoreCellText(text, new CellRange(3, 0, 4, 1));
				Assert.Equal("text", r.GetText(1, 4));

				CellRangeAttributes attributes = r.SaveCellAttributes(g, false);
				r.ClearRange(g, ClearOption.Formats);
				// Clearing formats removes the yellow background, and restoring the saved
				// attributes puts it back.
				r.RestoreCellAttributes(attributes);
				Assert.Equal(Color.Yellow.ToArgb(), r.GetCellBackground(new CellRange(1, 0)).ForegroundColor.ToArgb());
			}
		}

		[Fact]
		public void ReadsCm6LookoutsAndReturnsNullForEmptyOrBadXml()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(
				"<Lookouts>" +
				"<Attribute UpperRow='1' LowerRow='1' LeftCol='1' RightCol='2'><CellAttributes>" +
				"<Attribute Pattern='1' ForegroundColor='65535' FontName='Arial' Bold='1'/><Attribute Pattern='1' ForegroundColor='255'/>" +
				"</CellAttributes></Attribute>" +
				"<Attribute UpperRow='3' LowerRow='4' LeftCol='3' RightCol='3'/>" +
				"</Lookouts>");
			// Each Attribute gives 1-based row and column bounds. Rows 1-1, columns 1-2 become
			// $A$1:$B$1; rows 3-4, column 3 becomes $C$3:$C$4; the two are joined with ';' into
			// one range.
			CellRangeAttributes attributes = CellRangeAttributes.ReadCm6SheetRangeLookoutList(document.DocumentElement);
			Assert.Equal("$A$1:$B$1;$C$3:$C$4", attributes.Range.Adress);

			using (SpreadsheetHost host = new SpreadsheetHost())
			{
				// The inner CellAttributes entries go to the range's cells in order: the first to
				// A1, the second to B1.
				host.Cells.RestoreCellAttributes(attributes);
				Assert.Equal(Color.Yellow.ToArgb(), host.Cells.GetCellBackground(new CellRange(0, 0)).ForegroundColor.ToArgb());
				Assert.Equal(Color.Red.ToArgb(), host.Cells.GetCellBackground(new CellRange(1, 0)).ForegroundColor.ToArgb());
			}

			// Null is returned when no Attribute element is present, when a bound is not a number,
			// and when the upper row lies below the lower row.
			document.LoadXml("<Lookouts><Other/></Lookouts>");
			Assert.Null(CellRangeAttributes.ReadCm6SheetRangeLookoutList(document.DocumentElement));
			document.LoadXml("<Lookouts><Attribute UpperRow='x'/></Lookouts>");
			Assert.Null(CellRangeAttributes.ReadCm6SheetRangeLookoutList(document.DocumentElement));
			document.LoadXml("<Lookouts><Attribute UpperRow='5' LowerRow='1' LeftCol='1' RightCol='1'/></Lookouts>");
			Assert.Null(CellRangeAttributes.ReadCm6SheetRangeLookoutList(document.DocumentElement));
		}
	}
}
