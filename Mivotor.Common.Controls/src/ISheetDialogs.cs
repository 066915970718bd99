/*
 * Opens the sheet's editing dialogs. Only the cell and object format dialogs return a result, and
 * they take page flag masks for the pages to show and the page to select.
 */
namespace Mivotor.Common.Controls
{
	public interface ISheetDialogs
	{
		void ShowFindDialog();

		void ShowGotoDialog();

		void ShowReplaceDialog();

		void ShowPasteSpecialDialog();

		void ShowRowHeightDialog();

		void ShowColumnWidthDialog();

		void ShowSortDialog();

		/// <returns>True if changes confirmed.</returns>
		bool ShowCellFormatDialog(FormatCellsDialogPages pages, FormatCellsDialogPages selectPage);

		/// <returns>True if changes confirmed.</returns>
		bool ShowObjectFormatDialog(FormatObjectDialogPages pages, FormatObjectDialogPages selectPage);

		void ShowInsertCellsDialog();

		void ShowDeleteCellsDialog();
	}
}
