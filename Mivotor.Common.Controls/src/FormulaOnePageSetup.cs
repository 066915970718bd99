using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

using Mivotor.Common.Controls.SpreadsheetControl;

using AxCM7RE;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Implements the IPageSetup interface for a FormulaOneSheet.
	/// </summary>
	[Common.Serialization.CmDataContract( KnownTypes = "GetKnownTypes" )]
	internal class FormulaOnePageSetup : IPageSetup, Common.Serialization.ICmSerializable, Common.Serialization.ICmFormattedSerializable
	{
		#region Internal fields and properties

		/// <summary>
		/// Every page-setup member reads and writes through the sheet's component, so these values
		/// are never cached in this class.
		/// </summary>
		private AxF1Book F1Book
		{
			get
			{
				return m_Sheet.F1Book;
			}
		}

		#endregion

		#region Public properties - overrides of PageSetup class

		/// <summary>
		/// Gets or set the bottom margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double BottomMargin
		{
			get
			{
				return F1Book.PrintBottomMargin;
			}
			set
			{
				F1Book.PrintBottomMargin = value;
			}
		}

		/// <summary>
		/// Gets or set the left margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double LeftMargin
		{
			get
			{
				return F1Book.PrintLeftMargin;
			}
			set
			{
				F1Book.PrintLeftMargin = value;
			}
		}

		/// <summary>
		/// Gets or set the right margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double RightMargin
		{
			get
			{
				return F1Book.PrintRightMargin;
			}
			set
			{
				F1Book.PrintRightMargin = value;
			}
		}

		/// <summary>
		/// Gets or set the top margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double TopMargin
		{
			get
			{
				return F1Book.PrintTopMargin;
			}
			set
			{
				F1Book.PrintTopMargin = value;
			}
		}

		/// <summary>
		/// Gets or set the header margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double HeaderMargin
		{
			get
			{
				return F1Book.PrintHeaderMargin;
			}
			set
			{
				F1Book.PrintHeaderMargin = value;
			}
		}

		/// <summary>
		/// Gets or set the footer margin
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public double FooterMargin
		{
			get
			{
				return F1Book.PrintFooterMargin;
			}
			set
			{
				F1Book.PrintFooterMargin = value;
			}
		}

		/// <summary>
		/// Gets or sets whether we're centering horizontally between the margins when printing
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool CenterHorizontally
		{
			get
			{
				return F1Book.PrintHCenter;
			}
			set
			{
				F1Book.PrintHCenter = value;
			}
		}

		/// <summary>
		/// Gets or sets whether we're centering vertically between the margins when printing
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool CenterVertically
		{
			get
			{
				return F1Book.PrintVCenter;
			}
			set
			{
				F1Book.PrintVCenter = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the printed output will be fitted to the pages printed
		/// by the numbers of pages wide and tall.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool FitToPages
		{
			// The read is wrapped because the component can throw while a printer is being set up;
			// false is then reported instead of the exception.
			get
			{
				try
				{
					return F1Book.PrintScaleFitToPage;
				}
				catch ( Exception ) /* This workaround is neccessary, because there might be an error in FormulaOne when the printer is initialized and FitToPages is set. */
				{
					return false;
				}
			}
			set
			{
				// When fitting is switched on, the scale is reset to 100 so a leftover percentage
				// does not carry over.
				F1Book.PrintScaleFitToPage = value;

				if ( value == true )
					F1Book.PrintScale = 100;
			}
		}

		/// <summary>
		/// Gets or sets the number of pages tall to fit the printed output on. Default value is 1.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public int FitToPagesTall
		{
			get
			{
				return F1Book.PrintScaleFitVPages;
			}
			set
			{
				// Zero or negative page counts are rejected before they reach the component.
				if ( value <= 0 )
					throw new ArgumentException( "value must be greater than 0" );

				F1Book.PrintScaleFitVPages = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of pages wide to fit the printed output on. Default value is 1.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public int FitToPagesWide
		{
			get
			{
				return F1Book.PrintScaleFitHPages;
			}
			set
			{
				if ( value <= 0 )
					throw new ArgumentException( "value must be greater than 0" );

				F1Book.PrintScaleFitHPages = value;
			}
		}

		/// <summary>
		/// Gets or sets the percentage of nominal size on which to reduce or enlarge worksheets
		/// when printing. A value of 1 == 100%.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public int ScaleFactor
		{
			// Like FitToPages, a failing read is reported as 100 rather than thrown.
			get
			{
				try
				{
					return F1Book.PrintScale;
				}
				catch ( Exception ) /* This workaround is neccessary, because there might be an error in FormulaOne when the printer is initialized and PrintScale is set. */
				{
					return 100;
				}
			}
			set
			{
				// The component stores the scale as a short, so the value is narrowed here.
				F1Book.PrintScale = ( short ) value;
			}
		}

		/// <summary>
		/// Gets or sets the page's orientation for printing: Landscape or Portrait.
		/// </summary>
		public PageOrientation Orientation
		{
			// A failing read falls back to Portrait. This property has no data-member attribute;
			// WriteTo and ReadFrom handle it by hand.
			get
			{
				try
				{
					return F1Book.PrintLandscape == true ? PageOrientation.Landscape : PageOrientation.Portrait;
				}
				catch ( Exception ) /* This workaround is neccessary, because there might be an error in FormulaOne when the printer is initialized and PrintLandscape is set. */
				{
					return PageOrientation.Portrait;
				}
			}
			set
			{
				if ( value == PageOrientation.Landscape )
					F1Book.PrintLandscape = true;
				else
					F1Book.PrintLandscape = false;
			}
		}

		/// <summary>
		/// Determines whether or not the worksheet gridlines are printed.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool PrintGridlines
		{
			get
			{
				return F1Book.PrintGridLines;
			}
			set
			{
				F1Book.PrintGridLines = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the row headings are printed
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool PrintRowHeadings
		{
			get
			{
				return F1Book.PrintRowHeading;
			}
			set
			{
				F1Book.PrintRowHeading = value;
			}
		}

		/// <summary>
		/// Gets or sets whether column headings are printed
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool PrintColumnHeadings
		{
			get
			{
				return F1Book.PrintColHeading;
			}
			set
			{
				F1Book.PrintColHeading = value;
			}
		}

		/// <summary>
		/// Gets or sets the print area of the worksheet. No border is printed around the specified print area.
		/// </summary>
		public CellRange PrintArea
		{
			get
			{
				return m_PrintArea;
			}

			// The range is always cached, but it only reaches the component while this sheet is
			// current. OnSheetActivated writes the cached value later.
			set
			{
				m_PrintArea = value;

				if ( m_Sheet.Workbook.CurrentSheet == m_Sheet )
					WriteF1PrintArea( value );
			}
		}

		/// <summary>
		/// Gets or sets whether page breaks should be shown instead of the normal view.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool ShowPageBreaks
		{
			get
			{
				return F1Book.ShowPageBreakLayout;
			}
			set
			{
				// When the layout is already on, it is switched off first so that setting it to
				// true takes effect again.
				if ( value == true && F1Book.ShowPageBreakLayout == true )
					F1Book.ShowPageBreakLayout = false; /*Toggle it down, otherwise it won't get set in some cases.*/

				F1Book.ShowPageBreakLayout = value;
			}
		}

		/// <summary>
		/// Gets or sets the range of cells printed at the top of every page
		/// </summary>
		public CellRange PrintTitles
		{
			get
			{
				return m_PrintTitles;
			}

			// Same rule as PrintArea: the value is cached always and written to the component only
			// for the current sheet.
			set
			{
				m_PrintTitles = value;

				if ( m_Sheet.Workbook.CurrentSheet == m_Sheet )
					WriteF1PrintTitles( value );
			}
		}

		/// <summary>
		/// Gets all row page breaks of this worksheet.
		/// </summary>
		public IList<CellRange> RowPageBreaks
		{
			// NextRowPageBreak returns a row one past the row the break sits under, so each range
			// is built on tmpRow - 1. For example, a return of 11 gives a range on row 10. The
			// loop ends on a value of 0 or less, or once the search start passes MaximumRow.
			get
			{
				IList<CellRange> pageBreaks = new List<CellRange>();
				int tmpRow = 1;
				while ( tmpRow > 0 )
				{
					if ( tmpRow <= m_Sheet.CellRenderer.MaximumRow )
					{
						tmpRow = F1Book.NextRowPageBreak( tmpRow );
						if ( tmpRow > 0 )
						{
							pageBreaks.Add( new CellRange( m_Sheet.CellRenderer.MinimumColumn, tmpRow - 1, m_Sheet.CellRenderer.MaximumColumn, tmpRow - 1 ) );
							// The next search starts after the break just found, so the same break
							// is not returned twice.
							tmpRow = tmpRow + 1;
						}
					}
					else
					{
						tmpRow = -1; /*Work-around for an FormulaOne bug: F1Book.NextRowPageBreak() should return -1 when Row is greater than MaximumRow.*/
					}
				}
				return pageBreaks;
			}
		}

		/// <summary>
		/// Gets all column page breaks of this worksheet.
		/// </summary>
		public IList<CellRange> ColumnPageBreaks
		{
			// Uses the same one-past convention as RowPageBreaks: a return of 6 gives a range on
			// column 5.
			get
			{
				IList<CellRange> pageBreaks = new List<CellRange>();
				int tmpCol = 1;
				while ( tmpCol > 0 )
				{
					tmpCol = F1Book.NextColPageBreak( tmpCol );
					if ( tmpCol > 0 )
					{
						pageBreaks.Add( new CellRange( tmpCol - 1, m_Sheet.CellRenderer.MinimumRow, tmpCol - 1, m_Sheet.CellRenderer.MaximumRow ) );
						tmpCol = tmpCol + 1;
					}
				}
				return pageBreaks;
			}
		}

		/// <summary>
		/// Adds a page break to the worksheet
		/// </summary>
		/// <param name="cell">cell, which indicates the row or column of the page break.
		/// The page break affects all cells in this row or column.</param>
		public void AddPageBreak( CellRange cell )
		{
			// The component adds a break at its current selection, so the selection is moved to
			// the cell and then put back afterwards. The SaveSelection scope also restores the
			// selection on exit.
			using ( FormulaOneFullSheetRenderer.SaveSelection saveSelection = new FormulaOneFullSheetRenderer.SaveSelection( m_Sheet.CellRenderer as FormulaOneFullSheetRenderer ) )
			{
				CellRange oldSelection = m_Sheet.CellRenderer.Selection;
				m_Sheet.CellRenderer.Selection = cell;
				F1Book.AddPageBreak();
				if ( oldSelection != null )
					m_Sheet.CellRenderer.Selection = oldSelection;
			}
		}

		/// <summary>
		/// Adds a page break under the specified row
		/// </summary>
		/// <param name="row"></param>
		public void AddRowPageBreak( int row )
		{
			AddPageBreak( new CellRange( 0, row, m_Sheet.CellRenderer.MaximumColumn, row ) );
		}

		/// <summary>
		/// Adds a page break right to the specified column
		/// </summary>
		/// <param name="column"></param>
		public void AddColumnPageBreak( int column )
		{
			AddPageBreak( new CellRange( column, 0, column, m_Sheet.CellRenderer.MaximumRow ) );
		}

		/// <summary>
		/// Removes the page break specified by cell.
		/// </summary>
		/// <param name="cell">cell, which indicates the row or column of the page break to remove.</param>
		public void RemovePageBreak( CellRange cell )
		{
			// The component removes the break at its current selection, so the selection is
			// switched here just as in AddPageBreak.
			using ( FormulaOneFullSheetRenderer.SaveSelection saveSelection = new FormulaOneFullSheetRenderer.SaveSelection( m_Sheet.CellRenderer as FormulaOneFullSheetRenderer ) )
			{
				CellRange oldSelection = m_Sheet.CellRenderer.Selection;
				m_Sheet.CellRenderer.Selection = cell;
				F1Book.RemovePageBreak();
				if ( oldSelection != null )
					m_Sheet.CellRenderer.Selection = oldSelection;
			}
		}

		/// <summary>
		/// Removes the page break specified by row.
		/// </summary>
		/// <param name="row"></param>
		public void RemoveRowPageBreak( int row )
		{
			RemovePageBreak( new CellRange( 0, row, m_Sheet.CellRenderer.MaximumColumn, row ) );
		}

		/// <summary>
		/// Removes the page break specified by column.
		/// </summary>
		/// <param name="column"></param>
		public void RemoveColumnPageBreak( int column )
		{
			RemovePageBreak( new CellRange( column, 0, column, m_Sheet.CellRenderer.MaximumRow ) );
		}

		/// <summary>
		/// Removes all row and column page breaks.
		/// </summary>
		public void RemoveAllPageBreaks()
		{
			// No increment is needed after a removal: the break found is gone, so searching again
			// from the same row finds the next one.
			int tmpRow = 1;
			while ( tmpRow > 0 )
			{
				tmpRow = F1Book.NextRowPageBreak( tmpRow );
				if ( tmpRow > 0 )
				{
					F1Book.RemoveRowPageBreak( tmpRow );
				}
			}
			int tmpCol = 1;
			while ( tmpCol > 0 )
			{
				tmpCol = F1Book.NextColPageBreak( tmpCol );
				if ( tmpCol > 0 )
					F1Book.RemoveColPageBreak( tmpCol );
			}
		}

        /// <summary>
        /// Shifts every row break at or below topRow by numberOfRowsToMove. All affected breaks are
        /// removed before any is re-added, so a moved break never lands on one that has not been
        /// removed yet. Breaks pushed outside 1..MaximumRow are dropped.
        /// </summary>
        public void MoveRowPageBreaks(int topRow, int numberOfRowsToMove)
        {
            IList<CellRange> rowPageBreaks = this.RowPageBreaks;
            IList<int> proposedRowPageBreakLocations = new List<int>();

            // first remove the breaks from their previous locations (and remember their proposed new locations)
            foreach (CellRange rowPageBreak in rowPageBreaks)
            {
                if (topRow <= rowPageBreak.Top)
                {
                    proposedRowPageBreakLocations.Add(rowPageBreak.Top + numberOfRowsToMove);
                    // Top + 1 turns the range row back into the component's one-past index. A
                    // break under row 10 is removed as row 11.
                    F1Book.RemoveRowPageBreak(rowPageBreak.Top + 1);
                }
            }

            // add the breaks back into the new proposed locations
            foreach (int proposedRowPageBreakLocation in proposedRowPageBreakLocations)
            {
                if (proposedRowPageBreakLocation >= 1 && proposedRowPageBreakLocation <= m_Sheet.CellRenderer.MaximumRow)
                {
                    // Example: a break under row 10 moved by 3 is proposed at row 13 and added as
                    // row 14.
                    F1Book.AddRowPageBreak(proposedRowPageBreakLocation + 1);
                }
            }
        }

        /// <summary>
        /// This is the column counterpart of MoveRowPageBreaks, following the same
        /// remove-all-then-add order and the same bounds 1..MaximumColumn.
        /// </summary>
        public void MoveColumnPageBreaks(int leftCol, int numberOfColumnsToMove)
        {
            IList<CellRange> columnPageBreaks = this.ColumnPageBreaks;
            IList<int> proposedColumnPageBreakLocations = new List<int>();

            // first remove the breaks from their previous locations (and remember their proposed new locations)
            foreach (CellRange colPageBreak in columnPageBreaks)
            {
                if (leftCol <= colPageBreak.Left)
                {
                    proposedColumnPageBreakLocations.Add(colPageBreak.Left + numberOfColumnsToMove);
                    F1Book.RemoveColPageBreak(colPageBreak.Left + 1);
                }
            }

            // add the breaks back into the new proposed locations
            foreach (int proposedColumnPageBreakLocation in proposedColumnPageBreakLocations)
            {
                if (proposedColumnPageBreakLocation >= 1 && proposedColumnPageBreakLocation <= m_Sheet.CellRenderer.MaximumColumn)
                {
                    F1Book.AddColPageBreak(proposedColumnPageBreakLocation + 1);
                }
            }
        }

        /// <summary>
        /// Shifts each title sub-range at or below topRow and clamps it to the sheet. Moved
        /// sub-ranges are widened to the full column span. If nothing is left, the titles are
        /// cleared.
        /// </summary>
        public void MovePrintTitles(int topRow, int numberOfRowsToMove)
        {
            if (this.PrintTitles == null)
            {
                return;
            }

            bool hasChanged = false;
            IList<CellRange> cellRanges = this.PrintTitles.ConvertToList();
            IList<CellRange> newCellRanges = new List<CellRange>();

            foreach (CellRange cellRange in cellRanges)
            {
                if (topRow <= cellRange.Top)
                {
                    int minColumn = m_Sheet.CellRenderer.MinimumColumn;
                    int minRow = cellRange.Top + numberOfRowsToMove;
                    int maxColumn = m_Sheet.CellRenderer.MaximumColumn;
                    int maxRow = cellRange.Bottom + numberOfRowsToMove;

                    // Example: Top 2 and Bottom 4 moved by -5 gives minRow 0 and maxRow -1. That
                    // range is empty, so it is dropped.
                    if (minRow < 0)
                    {
                        minRow = 0;
                    }

                    if (maxRow > m_Sheet.CellRenderer.MaximumRow)
                    {
                        maxRow = m_Sheet.CellRenderer.MaximumRow;
                    }

                    if (maxRow - minRow >= 0)
                    {
                        newCellRanges.Add(new CellRange(minColumn, minRow, maxColumn, maxRow));
                    }

                    hasChanged = true;
                }
                else
                {
                    newCellRanges.Add(cellRange);
                }
            }

            if (hasChanged)
            {
                // Assigning through the property also writes the result to the component when this
                // sheet is current.
                if (newCellRanges.Count == 0)
                {
                    this.PrintTitles = null;
                }
                else
                {
                    this.PrintTitles = new CellRange(newCellRanges);
                }
            }
        }

		/// <summary>
		/// Gets or sets the worksheet's centered header
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string CenterHeader
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Center, F1Book.PrintHeader );
			}
			// The header is one combined string. Setting one part merges it with the two other
			// parts as currently read, so those parts are kept.
			set
			{
				F1Book.PrintHeader = HeaderFooterParser.MergeToHeaderFooter( LeftHeader, value, RightHeader );
			}
		}

		/// <summary>
		/// Gets or sets the worksheet's centered footer
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string CenterFooter
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Center, F1Book.PrintFooter );
			}
			// The footer follows the same merge rule as the header: the other two parts are
			// preserved.
			set
			{
				F1Book.PrintFooter = HeaderFooterParser.MergeToHeaderFooter( LeftFooter, value, RightFooter );
			}
		}

		/// <summary>
		/// Gets or sets the worksheet's left header
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string LeftHeader
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Left, F1Book.PrintHeader );
			}
			set
			{
				F1Book.PrintHeader = HeaderFooterParser.MergeToHeaderFooter( value, CenterHeader, RightHeader );
			}
		}

		/// <summary>
		/// Gets or sets the worksheet's left footer
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string LeftFooter
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Left, F1Book.PrintFooter );
			}
			set
			{
				F1Book.PrintFooter = HeaderFooterParser.MergeToHeaderFooter( value, CenterFooter, RightFooter );
			}
		}

		/// <summary>
		/// Gets or sets the worksheet's right header
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string RightHeader
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Right, F1Book.PrintHeader );
			}
			set
			{
				F1Book.PrintHeader = HeaderFooterParser.MergeToHeaderFooter( LeftHeader, CenterHeader, value );
			}
		}

		/// <summary>
		/// Gets or sets the worksheet's right footer
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public string RightFooter
		{
			get
			{
				return HeaderFooterParser.ReadHeaderFooter( HorizontalAlignment.Right, F1Book.PrintFooter );
			}
			set
			{
				F1Book.PrintFooter = HeaderFooterParser.MergeToHeaderFooter( LeftFooter, CenterFooter, value );
			}
		}
		
		/// <summary>
		/// Gets or sets the order of pages while printing.
		/// </summary>
		public PageOrder PageOrder
		{
			get
			{
				return ( F1Book.PrintLeftToRight == true ) ? PageOrder.LeftToRight : PageOrder.TopToBottom;
			}
			set
			{
				if ( value == PageOrder.LeftToRight )
					F1Book.PrintLeftToRight = true;
				else
					F1Book.PrintLeftToRight = false;
			}
		}

		/// <summary>
		/// Determines whether or not the worksheet is printed in black and white.
		/// </summary>
		[Common.Serialization.CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool PrintBlackAndWhite
		{
			get
			{
				return F1Book.PrintNoColor;
			}
			set
			{
				F1Book.PrintNoColor = value;
			}
		}

		public void Update( IPageSetup pageSetup )
		{
			// Copies every IPageSetup property from pageSetup through its setter, including
			// validation and the current-sheet checks.
			PropertyDescriptorCollection DestinationProps = TypeDescriptor.GetProperties( typeof( IPageSetup ) ); //We only need to consider properties from IPageSetup (as opposed to implementations of IPrint etc.)
			foreach ( PropertyDescriptor propDestination in DestinationProps )
			{
				if ( propDestination.Name != "PrinterName" ) //The printer name is needed by the PrintEngines, hence we neglect it here.
				{
					propDestination.SetValue( this, propDestination.GetValue( pageSetup ) );
				}
			}
		}

		public PageSettings ReadPageSettings()
		{
			// The printer's default page settings are cloned, so callers can change the returned
			// object without touching the engine's settings.
			PageSettings settings = ( m_PrintEngine.ReadPrinterSettings().DefaultPageSettings.Clone() as PageSettings );
			return settings;
		}

		/// <summary>
		/// Writes the DevMode to the underlying Worksheet object.
		/// </summary>
		/// <param name="usePageSettingsOfDevMode">Determines if the PrintArea and orientation
		/// will be taken from the DevMode.</param>
		public void WriteDevMode( bool usePageSettingsOfDevMode )
		{
			// The flag is consumed by WriteF1DevMode. When the sheet is not current, the write is
			// deferred until OnSheetActivated and the flag waits for it.
			m_UsePageSettingsOfDevMode = usePageSettingsOfDevMode;

			if ( m_Sheet == m_Sheet.Workbook.CurrentSheet )
				WriteF1DevMode( m_PrintEngine.HDevMode, m_PrintEngine.PrinterName );
			else
				m_DevModeIsOutOfDate = true;
		}

		internal void SetDevModeOutOfDate()
		{
			m_DevModeIsOutOfDate = true;
		}

		/// <summary>
		/// PageSettings margins are in hundredths of an inch, so the margins are multiplied by 100
		/// and truncated. For example, 0.756 becomes 75.
		/// </summary>
		internal void UpdatePageSettingsWithCurrentSettings( PageSettings pageSettings )
		{
			pageSettings.Landscape = F1Book.PrintLandscape;
			pageSettings.Margins.Top = ( int ) ( TopMargin * 100 );
			pageSettings.Margins.Right = ( int ) ( RightMargin * 100 );
			pageSettings.Margins.Bottom = ( int ) ( BottomMargin * 100 );
			pageSettings.Margins.Left = ( int ) ( LeftMargin * 100 );
		}

		private bool ContainsDefinedName( string definedName )
		{
			// Defined names are indexed from 1 to DefinedNameCount inclusive.
			for ( short index = 1; index <= F1Book.DefinedNameCount(); index++ )
				if ( F1Book.get_DefinedNameByIndex( index ).Equals( definedName ) )
					return true;

			return false;
		}

		/// <summary>
		/// Multiple sub-ranges are joined with ";". A single range is written as its own address.
		/// </summary>
		private string ConvertCellRangeToF1AdressFormat( CellRange cellRange )
		{
			StringBuilder sb = new StringBuilder();
			if ( cellRange.NumberOfSubRanges > 0 )
			{
				int counter = 0;
				foreach ( CellRange singleCellRange in cellRange.SubRanges )
				{
					if ( counter > 0 )
						sb.Append( ";" );

					sb.Append( singleCellRange.Adress );
					counter++;
				}
			}
			else
				sb.Append( cellRange.Adress );

			return sb.ToString();
		}

		private void WriteF1PrintArea( CellRange printArea )
		{
			// A null area is written as an empty string.
			if ( printArea != null )
				F1Book.PrintArea = this.ConvertCellRangeToF1AdressFormat( printArea );
			else
				F1Book.PrintArea = string.Empty;
		}

		private void WriteF1PrintTitles( CellRange printTitles )
		{
			if ( printTitles != null )
				F1Book.PrintTitles = this.ConvertCellRangeToF1AdressFormat( printTitles );
			else
			{
				// A null title range deletes the Print_Titles defined name, and only when that
				// name exists.
				if ( ContainsDefinedName( "Print_Titles" ) )
					F1Book.DeleteDefinedName( "Print_Titles" );
			}
		}

		/// <summary>
		/// Applying the device mode overwrites the component's page settings. The orientation read
		/// beforehand is restored afterwards unless the device mode's page settings were requested.
		/// A null printerName leaves everything unchanged, including the flags.
		/// </summary>
		private void WriteF1DevMode( IntPtr hDevMode, string printerName )
		{
			if ( printerName == null )
				return;

			/* Writing the devmode to FormulaOne overrules what is set in these properties.*/
			bool landscapeWasLoaded = false;
			bool landscape = false;
			// The orientation is only read while a device mode is loaded; otherwise there is
			// nothing to restore.
			if ( F1Book.PrintDevMode != 0 ) /* DevMode is valid */
			{
				landscapeWasLoaded = true;
				landscape = F1Book.PrintLandscape; /*We need to ask FormulaOne for the current orientation, because it may differ from what has been set in the UI. */
			}

			F1Book.SetDevModeWEx( ( int ) hDevMode, printerName ); /* printerName is needed for correct PageSetup reading afterwards.*/

			if ( !m_UsePageSettingsOfDevMode )
			{
				if ( landscapeWasLoaded == true )
				{
					F1Book.PrintLandscape = landscape;
				}
			}

			// Both flags are reset, so each WriteDevMode request applies to one write only.
			m_UsePageSettingsOfDevMode = false;
			m_DevModeIsOutOfDate = false;
		}

		/// <summary>
		/// Should be called when the sheet becomes the current one.
		/// </summary>
		internal void OnSheetActivated()
		{
			// Without an installed printer nothing is written, and an out-of-date device mode
			// stays pending.
			if ( PrintEngineUtilities.IsAnyPrinterInstalled() )
			{
				// Cached values set while another sheet was current are pushed to the component
				// here.
				WriteF1PrintArea( this.PrintArea );
				WriteF1PrintTitles( this.PrintTitles );
				if ( m_DevModeIsOutOfDate )
					WriteF1DevMode( m_PrintEngine.HDevMode, m_PrintEngine.PrinterName );
			}
		}
		#endregion
		#region Fields
		private FormulaOneSheet m_Sheet;
		private FormulaOnePrintEngine m_PrintEngine;
		private CellRange m_PrintArea;
		private CellRange m_PrintTitles;
		private bool m_DevModeIsOutOfDate;
		private bool m_UsePageSettingsOfDevMode;
		private static List<Type> m_KnownTypeList;
		#endregion
		#region Constructors

		public FormulaOnePageSetup( FormulaOneSheet sheet )
		{
			m_Sheet = sheet;
			m_PrintEngine = sheet.Workbook.PrintEngine as FormulaOnePrintEngine;
		}

		#endregion

		/// <summary>
		/// The list is created on first use and then reused.
		/// </summary>
		internal static IEnumerable<Type> GetKnownTypes()
		{
			if ( m_KnownTypeList == null )
			{
				m_KnownTypeList = new List<Type>();
				m_KnownTypeList.Add( typeof( CellRange ) );
			}
			return m_KnownTypeList;
		}

		/// <summary>
		/// The clipboard-only part mirrors WriteTo. Existing breaks are cleared first so the pasted
		/// breaks replace them rather than add to them. The print area and titles are read in every
		/// mode.
		/// </summary>
		public void ReadFrom( Common.Serialization.ICmSerializationSource source )
		{
			if ( source.Conditions.GetDefinedValue( "ClipboardSerializationCondition" ) != null )
			{
				this.Orientation = source.ReadKnownObject<Common.Serialization.EnumSerializationAdapter<PageOrientation>>( "PageOrientation", true ).Value;
				this.PageOrder = source.ReadKnownObject<Common.Serialization.EnumSerializationAdapter<PageOrder>>( "PageOrder", true ).Value;

				this.RemoveAllPageBreaks();
				Common.Serialization.ICmSerializationSource sourceRowPageBreaks = source.GetSubSource( "RowPageBreakCollection", throwUnlessFound: true );
				foreach ( Common.Serialization.ICmSerializationSource sourceRowPageBreak in sourceRowPageBreaks.SubSources )
				{
					this.AddPageBreak( sourceRowPageBreaks.ReadKnownObject<CellRange>( "RowPageBreak", throwUnlessFound: true ) );
				}
			}
			this.PrintArea = source.ReadKnownObject<CellRange>( "PrintArea", throwUnlessFound: true );
			this.PrintTitles = source.ReadKnownObject<CellRange>( "PrintTitles", throwUnlessFound: true );
		}

		/// <summary>
		/// Orientation, page order and row breaks are only written under the clipboard condition.
		/// The print area and titles are always written, and may be null.
		/// </summary>
		public void WriteTo( Common.Serialization.ICmSerializationTarget target )
		{
			if ( target.Conditions.GetDefinedValue( "ClipboardSerializationCondition" ) != null )
			{
				target.WriteObject( "PageOrientation", new Common.Serialization.EnumSerializationAdapter<PageOrientation>( this.Orientation ) );
				target.WriteObject( "PageOrder", new Common.Serialization.EnumSerializationAdapter<PageOrder>( this.PageOrder ) );

				Common.Serialization.ICmSerializationTarget targetRowPageBreaks = target.AddSubTarget( "RowPageBreakCollection" );
				foreach ( CellRange cellRange in this.RowPageBreaks )
				{
					targetRowPageBreaks.WriteObject( "RowPageBreak", cellRange );
				}
			}
			target.WriteObject( "PrintArea", this.PrintArea );
			target.WriteObject( "PrintTitles", this.PrintTitles );
		}

		/// <summary>
		/// Writes display-name and value pairs formatted in the current culture. Margins use one
		/// decimal place, so 0.75 appears as 0.8 in an invariant-like culture. Null ranges are
		/// written as empty strings.
		/// </summary>
		public void WriteTo( Common.Serialization.ICmFormattedSerializationTarget target )
		{
			target.WriteProperty( SpreadsheetControlResources.PageSetup_LeftMargin_DisplayName, this.LeftMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_TopMargin_DisplayName, this.TopMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_RightMargin_DisplayName, this.RightMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_BottomMargin_DisplayName, this.BottomMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_HeaderMargin_DisplayName, this.HeaderMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_FooterMargin_DisplayName, this.FooterMargin.ToString( "0.0", CultureInfo.CurrentCulture ) );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_CenterHorizontally_DisplayName, this.CenterHorizontally.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_CenterVertically_DisplayName, this.CenterVertically.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_FitToPages_DisplayName, this.FitToPages.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_FitToPagesTall_DisplayName, this.FitToPagesTall.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_FitToPagesWide_DisplayName, this.FitToPagesWide.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_ScaleFactor_DisplayName, this.ScaleFactor.ToString( CultureInfo.CurrentCulture ) );

			TypeConverter orientationConverter = TypeDescriptor.GetConverter( typeof( PageOrientation ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_Orientation_DisplayName, orientationConverter.ConvertToString( this.Orientation ) );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintGridlines_DisplayName, this.PrintGridlines.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintRowHeadings_DisplayName, this.PrintRowHeadings.ToString( CultureInfo.CurrentCulture ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintColumnHeadings_DisplayName, this.PrintColumnHeadings.ToString( CultureInfo.CurrentCulture ) );

			string printAreaString = string.Empty;
			if ( this.PrintArea != null )
				printAreaString = this.PrintArea.ToString();

			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintArea_DisplayName, printAreaString );

			string printTitlesString = string.Empty;
			if ( this.PrintTitles != null )
				printTitlesString = this.PrintTitles.ToString();

			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintTitles_DisplayName, printTitlesString );

			TypeConverter pageOrderConverter = TypeDescriptor.GetConverter( typeof( PageOrder ) );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_PageOrder_DisplayName, pageOrderConverter.ConvertToString( this.PageOrder ) );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_LeftHeader_DisplayName, this.LeftHeader );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_CenterHeader_DisplayName, this.CenterHeader );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_RightHeader_DisplayName, this.RightHeader );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_LeftFooter_DisplayName, this.LeftFooter );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_CenterFooter_DisplayName, this.CenterFooter );
			target.WriteProperty( SpreadsheetControlResources.PageSetup_RightFooter_DisplayName, this.RightFooter );

			target.WriteProperty( SpreadsheetControlResources.PageSetup_PrintBlackAndWhite_DisplayName, this.PrintBlackAndWhite.ToString( CultureInfo.CurrentCulture ) );

			foreach ( CellRange tempPageBreak in this.RowPageBreaks )
			{
				target.WriteObject( SpreadsheetControlResources.PageSetup_RowPageBreak_DisplayName, tempPageBreak.ToString(), "RowPageBreak" );
			}
		}
	}
}
