/*
 * Checks CellRange parsing and formatting of $-addresses with ';'-separated subranges, along with
 * intersection, shifting, inclusion and merging. It also covers how a range is adjusted when rows
 * or columns are inserted or deleted, and the rejection of invalid bounds and addresses. Indices
 * are zero-based and the constructor takes left, top, right, bottom.
 */
using System;

using Mivotor.Common.Controls.SpreadsheetControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Cell ranges, their addresses, and their updates when rows or columns change.
	/// </summary>
	public class CellRangeTests
	{
		[Fact]
		public void ParsesFormatsIntersectsAndShifts()
		{
			CellRange r = new CellRange("$B$2:$D$5");
			// B2:D5 gives left 1, top 1, right 3, bottom 4; width and height count cells, 3 - 1 +
			// 1 = 3 and 4 - 1 + 1 = 4.
			Assert.Equal(new[] { 1, 1, 3, 4, 3, 4 }, new[] { r.Left, r.Top, r.Right, r.Bottom, r.Width, r.Height });
			Assert.Equal("$B$2:$D$5", r.Adress);
			// Column 5, row 2 is F3.
			Assert.Equal("$F$3", new CellRange(5, 2).Adress);

			// Lowercase column letters are accepted, and the outer bounds of a multi-range span
			// all subranges, A1 to D4.
			CellRange multi = new CellRange("$a$1;$C$3:$D$4");
			Assert.Equal(2, multi.NumberOfSubRanges);
			Assert.Equal(new[] { 0, 0, 3, 3 }, new[] { multi.Left, multi.Top, multi.Right, multi.Bottom });
			// Only the C3:D4 part overlaps columns B-C, rows 2-11, giving one subrange.
			Assert.Equal("$C$3:$C$4", multi.Intersect(new CellRange(1, 1, 2, 10)).Adress);

			Assert.Equal("$C$3:$D$5", r.Intersect(new CellRange(2, 2, 10, 10)).Adress);
			// Disjoint ranges intersect to null.
			Assert.Null(r.Intersect(new CellRange(5, 5, 6, 6)));
			// Shift returns a new range; r still covers B2:D5, as the next assert shows.
			Assert.Equal("$C$2:$E$5", r.Shift(1, 0).Adress);
			// Inclusion counts shared edges: A1:D5 holds B2:D5, but C1:J10 does not, since its
			// left column lies right of B.
			Assert.True(r.IsIncludedBy(new CellRange(0, 0, 3, 4)));
			Assert.False(r.IsIncludedBy(new CellRange(2, 0, 9, 9)));

			// Zero-based columns: 25 is Z, 26 would be AA and 27 is AB.
			Assert.Equal("AB", CellRange.ConvertColumnToCellAdressFormat(27));
			Assert.Equal("Z", CellRange.ConvertColumnToCellAdressFormat(25));
			Assert.Equal(27, new CellRange("$AB$1").Left);
			// B1:B2 and C1:D2 share the same rows and touch, so they merge into B1:D2; with C1:D3
			// the rows differ and two subranges remain.
			Assert.Equal("$B$1:$D$2", new CellRange("$B$1:$B$2;$C$1:$D$2").SummarizeSubRanges().Adress);
			Assert.Equal(2, new CellRange("$B$1:$B$2;$C$1:$D$3").SummarizeSubRanges().NumberOfSubRanges);

			// Spaces after ';' are tolerated.
			Assert.Equal(3, new CellRange("$A$1; $C$3:$D$4").Right);
			Assert.False(r.Equals(null));
			// A separately parsed equal range is found in the set, so hashing follows the address.
			Assert.Contains(new CellRange("$B$2:$D$5"), new System.Collections.Generic.HashSet<CellRange> { r });
			// Update replaces the contents of multi in place with the given single range.
			multi.Update(new CellRange(1, 1, 2, 2));
			Assert.Equal(new[] { 0, 1 }, new[] { multi.NumberOfSubRanges, multi.Left });
		}

		[Fact]
		public void FollowsInsertedAndDeletedRowsAndColumns()
		{
			CellRange r = new CellRange("$B$3:$C$4");
			// Each call starts from B3:C4 because UpdateRange leaves r unchanged; a row inserted
			// above moves it down one.
			Assert.Equal("$B$4:$C$5", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowAdded, new CellRange(0, 0, 0, 0))).Adress);
			Assert.Equal("$B$2:$C$3", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowDeleted, new CellRange(0, 1, 255, 1))).Adress);
			// Two rows inserted at row 4, inside the range below its top row, extend it to row 6.
			Assert.Equal("$B$3:$C$6", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowAdded, new CellRange(0, 3, 255, 4))).Adress);
			// Two columns inserted at A move it right by two.
			Assert.Equal("$D$3:$E$4", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.ColumnAdded, new CellRange(0, 0, 1, 65535))).Adress);
			// Deleting the range's first row leaves one row, which stays at row 3.
			Assert.Equal("$B$3:$C$3", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowDeleted, new CellRange(0, 2, 255, 2))).Adress);
			Assert.Equal("$B$3:$B$4", r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.ColumnDeleted, new CellRange(1, 0, 1, 65535))).Adress);
			CellRange wide = new CellRange("$B$3:$D$6");
			// A deletion overlapping only the bottom part cuts the range at the first deleted row;
			// the next line does the same for columns.
			Assert.Equal("$B$3:$D$4", wide.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowDeleted, new CellRange(0, 4, 255, 7))).Adress);
			Assert.Equal("$B$3:$C$6", wide.UpdateRange(new SheetChangedEventArgs(SheetChangedType.ColumnDeleted, new CellRange(3, 0, 5, 65535))).Adress);
			// A deletion covering all its rows yields null, and a change wholly below returns the
			// same instance.
			Assert.Null(r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowDeleted, new CellRange(0, 0, 255, 9))));
			Assert.Same(r, r.UpdateRange(new SheetChangedEventArgs(SheetChangedType.RowAdded, new CellRange(0, 9, 0, 9))));
		}

		[Fact]
		public void RejectsInvertedOversizedAndMalformedRanges()
		{
			Assert.Throws<ArgumentException>(() => new CellRange(3, 0, 2, 0));
			Assert.Throws<ArgumentException>(() => new CellRange(0, 3, 0, 2));
			Assert.Throws<ArgumentException>(() => new CellRange(0, 0, 0, CellRange.MaxBottom + 1));
			Assert.Throws<ArgumentException>(() => new CellRange(CellRange.MinLeft - 1, 0, 0, 0));
			Assert.Throws<ArgumentException>(() => new CellRange(new CellRange[0]));
			ArgumentException wrong = Assert.Throws<ArgumentException>(() => new CellRange("A1"));
			Assert.Equal("Wrong adress format", wrong.Message);
			// Row 0 cannot appear in an address because rows start at 1, so it raises
			// ArgumentOutOfRangeException instead of a format error; CanParse reports both cases
			// as false without throwing.
			Assert.Throws<ArgumentOutOfRangeException>(() => new CellRange("$A$0"));
			Assert.False(CellRange.CanParse("A1"));
			Assert.False(CellRange.CanParse("$A$0"));
			Assert.True(CellRange.CanParse("$A$1;$B$2"));
		}
	}
}
