/*
 * Opens the spreadsheet control's built-in dialog boxes on the workbook's F1Book and reports
 * whether the user confirmed the formatting dialogs. Most methods just forward to the matching
 * F1Book dialog call. The two format methods first translate the caller's page flags and start
 * page into the control's own page constants. The cell dialog also tells the current sheet's
 * renderer when number formats may have changed. When no workbook is set, F1Book is null.
 */
namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Provides access to dialog boxes for a worksheet.
	/// </summary>
	internal class FormulaOneSheetDialogs : ISheetDialogs
	{
		private FormulaOneWorkbook m_Workbook;

		private AxCM7RE.AxF1Book F1Book
		{
			get
			{
				return (m_Workbook == null) ? null : m_Workbook.F1Book;
			}
		}

		public FormulaOneSheetDialogs(FormulaOneWorkbook workbook)
		{
			m_Workbook = workbook;
		}

		#region ISheetDialogs Members

		public void ShowPasteSpecialDialog()
		{
			F1Book.PasteSpecialDlg();
		}

		public void ShowFindDialog()
		{
			F1Book.FindDlg();
		}

		public void ShowGotoDialog()
		{
			F1Book.GotoDlg();
		}

		public void ShowReplaceDialog()
		{
			F1Book.ReplaceDlg();
		}

		public void ShowRowHeightDialog()
		{
			F1Book.RowHeightDlg();
		}

		public void ShowColumnWidthDialog()
		{
			F1Book.ColWidthDlg();
		}

		public void ShowSortDialog()
		{
			F1Book.SortDlg();
		}

		public bool ShowObjectFormatDialog(FormatObjectDialogPages pages, FormatObjectDialogPages selectPage)
		{
			// Starts with both object pages enabled; each page not requested in pages is removed
			// by XOR, which clears it because it is known to be set. For example, pages =
			// LineStyle clears PatternStyle, leaving only the line page.
			CM7RE.F1DialogPageConstants objPages = CM7RE.F1DialogPageConstants.F1PageLineStyle
				| CM7RE.F1DialogPageConstants.F1PagePatternStyle;
				
			if ((pages & FormatObjectDialogPages.LineStyle) != FormatObjectDialogPages.LineStyle)
				objPages = objPages ^ CM7RE.F1DialogPageConstants.F1PageLineStyle;
			if ((pages & FormatObjectDialogPages.PatternStyle) != FormatObjectDialogPages.PatternStyle)
				objPages = objPages ^ CM7RE.F1DialogPageConstants.F1PagePatternStyle;

			CM7RE.F1DialogPageConstants objSelectPage;

			// Any selectPage other than exactly LineStyle selects the pattern page, including
			// combined flags or a page that was removed above.
			if (selectPage == FormatObjectDialogPages.LineStyle)
				objSelectPage = CM7RE.F1DialogPageConstants.F1PageLineStyle;
			else
				objSelectPage = CM7RE.F1DialogPageConstants.F1PagePatternStyle;

			int dialogResult;
			F1Book.FormatObjectDlg((int)objPages, (int)objSelectPage, out dialogResult);

			// Only an Ok result counts as confirmed; every other result code returns false.
			F1DialogResult dialogResultEnum = (F1DialogResult)dialogResult;
			if (dialogResultEnum == F1DialogResult.Ok)
				return true;
			return false;
		}

		public bool ShowCellFormatDialog(FormatCellsDialogPages pages, FormatCellsDialogPages selectPage)
		{
			// The mask starts with F1PageExclude, and each page missing from pages is ORed in, so
			// the added flags name the pages left out. For example, pages = Font | Number adds
			// Alignment, Border, Pattern and Protect, which leaves Font and Number shown.
			CM7RE.F1DialogPageConstants cellPages = CM7RE.F1DialogPageConstants.F1PageExclude |
				CM7RE.F1DialogPageConstants.F1PageBackgroundDiffOnly;

			if ((pages & FormatCellsDialogPages.Alignment) != FormatCellsDialogPages.Alignment)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PageAlignment;
			if ((pages & FormatCellsDialogPages.Border) != FormatCellsDialogPages.Border)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PageBorder;
			if ((pages & FormatCellsDialogPages.Pattern) != FormatCellsDialogPages.Pattern)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PagePattern;
			if ((pages & FormatCellsDialogPages.Font) != FormatCellsDialogPages.Font)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PageFont;
			if ((pages & FormatCellsDialogPages.Number) != FormatCellsDialogPages.Number)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PageNumber;
			if ((pages & FormatCellsDialogPages.Protection) != FormatCellsDialogPages.Protection)
				cellPages = cellPages | CM7RE.F1DialogPageConstants.F1PageProtect;

			// Font is the fallback start page when selectPage is not exactly one of the six single
			// pages, such as a combination of flags.
			CM7RE.F1DialogPageConstants cellSelectPage = CM7RE.F1DialogPageConstants.F1PageFont;

			if (selectPage == FormatCellsDialogPages.Alignment)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PageAlignment;
			else if (selectPage == FormatCellsDialogPages.Border)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PageBorder;
			else if (selectPage == FormatCellsDialogPages.Pattern)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PagePattern;
			else if (selectPage == FormatCellsDialogPages.Font)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PageFont;
			else if (selectPage == FormatCellsDialogPages.Number)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PageNumber;
			else if (selectPage == FormatCellsDialogPages.Protection)
				cellSelectPage = CM7RE.F1DialogPageConstants.F1PageProtect;

			int dialogResult;
			F1Book.FormatCellsDlg((int) cellPages, (int) cellSelectPage, out dialogResult);

			F1DialogResult dialogResultEnum = (F1DialogResult)dialogResult;

			if (dialogResultEnum == F1DialogResult.Ok)
			{
				// Only when the Number page was offered and the user pressed OK is the renderer
				// notified, with a range built from its current selection. A renderer that is not
				// a FormulaOneFullSheetRenderer gets no notice.
				if ((pages & FormatCellsDialogPages.Number) == FormatCellsDialogPages.Number)
				{
					FormulaOneFullSheetRenderer renderer = m_Workbook.CurrentSheet.CellRenderer as FormulaOneFullSheetRenderer;
					if (renderer != null)
					{
						renderer.OnNumberFormatChanged(new SpreadsheetControl.CellRangeEventArgs(renderer.Selection));
					}
				}
				return true;
			}
			return false;
		}

		public virtual void ShowInsertCellsDialog()
		{
			F1Book.InsertDlg();
		}

		public virtual void ShowDeleteCellsDialog()
		{
			F1Book.DeleteDlg();
		}

		#endregion
	}
}
