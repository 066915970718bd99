/*
 * Print-layout settings of a sheet. They cover margins as doubles, centring, fit-to-pages counts
 * or a scale factor, orientation, and printing of gridlines and headings. They also hold the print
 * area and titles as CellRange, header and footer texts, page order, black-and-white printing and
 * manual page breaks. Page breaks are exposed through get-only list properties and changed through
 * the add, remove and move methods.
 */
using System.Collections.Generic;
using System.Drawing.Printing;


namespace Mivotor.Common.Controls
{
	public interface IPageSetup
	{
		double BottomMargin { get; set; }
		double LeftMargin { get; set; }
		double RightMargin { get; set; }
		double TopMargin { get; set; }
		double HeaderMargin { get; set; }
		double FooterMargin { get; set; }
		bool CenterHorizontally { get; set; }
		bool CenterVertically { get; set; }
		bool FitToPages { get; set; }
		int FitToPagesTall { get; set; }
		int FitToPagesWide { get; set; }
		int ScaleFactor { get; set; }
		PageOrientation Orientation { get; set; }
		bool PrintGridlines { get; set; }
		bool PrintRowHeadings { get; set; }
		bool PrintColumnHeadings { get; set; }
		CellRange PrintArea { get; set; }
		bool ShowPageBreaks { get; set; }
		CellRange PrintTitles { get; set; }
		string CenterHeader { get; set; }
		string CenterFooter { get; set; }
		string LeftHeader { get; set; }
		string LeftFooter { get; set; }
		string RightHeader { get; set; }
		string RightFooter { get; set; }
		PageOrder PageOrder { get; set; }
		bool PrintBlackAndWhite { get; set; }
		/// <summary>
		/// Both break lists are get-only properties, so the Add, Remove and Move methods below are
		/// how this interface changes breaks.
		/// </summary>
		IList<CellRange> RowPageBreaks { get; }
		IList<CellRange> ColumnPageBreaks { get; }

		PageSettings ReadPageSettings();

		void AddPageBreak(CellRange cell);

		void AddRowPageBreak(int row);

		void AddColumnPageBreak(int column);

		void RemovePageBreak(CellRange cell);

		void RemoveRowPageBreak(int row);

		void RemoveColumnPageBreak(int column);

		void RemoveAllPageBreaks();

		void MoveRowPageBreaks(int topRow, int numberOfRowsToMove);

		void MoveColumnPageBreaks(int leftCol, int numberOfColumnsToMove);

		void MovePrintTitles(int topRow, int numberOfRowsToMove);

		/// <summary>
		/// Takes another IPageSetup, so all these settings can be brought over from a second setup
		/// in one call.
		/// </summary>
		void Update(IPageSetup pageSetup);
	}
}
