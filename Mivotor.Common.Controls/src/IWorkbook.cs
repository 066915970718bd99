using System;
using System.Collections.Generic;
using System.Drawing;
using Mivotor.Common.Controls.SpreadsheetControl;
using System.Xml;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Workbook contract: sheets, selection, persistence and printing, independent of the engine.
	/// </summary>
	public interface IWorkbook
	{
		Mode Mode { get; set; }
		bool DrawWatermark { get; set; }
		bool ReadOnly { get; set; }

		/// <summary>
		/// NumberOfSheets and CurrentSheetIndex use zero-based sheet indices.
		/// </summary>
		int NumberOfSheets { get; }

		int NumberOfSelectedSheets { get; }

		IEnumerable<ISheet> Sheets { get; }

		IEnumerable<ISheet> SelectedSheets { get; set; }

		ISheet CurrentSheet { get; }
		int CurrentSheetIndex { get; set; }

		bool ShowFormulaBar { get; set; }

		string Title { get; set; }

		IPrintEngine PrintEngine { get; }

		bool ShowSelections { get; set; }

		bool ShowScrollbars { get; set; }

		bool AllowExcelFormulas { get; set; }

		bool AllowWorkbookDesigner { get; set; }
		bool AllowMoveRange { get; set; }
		bool AllowFillRange { get; set; }
		bool AllowDrop { get; set; }
		bool AllowDelete { get; set; }
		bool AllowGraphicSelection { get; set; }

		bool ShowSheetTabs { get; set; }


		SpreadsheetControl.ISpreadSheetColorTable ColorTable { get; }

		string SpreadSheetData { get; set; }

		bool UseFormatPainterCursor { get; set; }

		/// <summary>
		/// Loads the workbook from a binary blob, as written by WriteToBlob.
		/// </summary>
		void Initialize(byte[] blob);

		/// <returns>The new sheet.</returns>
		ISheet InsertSheet(int index);

		/// <summary>
		/// Returns false when the sheet was not deleted.
		/// </summary>
		bool DeleteSheet(int index);

		ISheet GetSheet(int sheetIndex);
		/// <summary>
		/// Sheets can be found by stable Id, by index, or by their user-visible name.
		/// </summary>
		ISheet GetSheet(string sheetId);
		ISheet GetSheetByName(string sheetName);
		bool IsVisible { get; set; }

		void Export(string path, WorkbookFileFormat fileFormat, IEnumerable<ISheet> sheetsToExport);

		void ReadFromXml(XmlNode workbookData);

		XmlNode WriteToXml();

		void CreateNew();

		void SetWatermarkPicture(Image image, float scaleFactor);

		void SetWatermarkText(string text, WatermarkTextOrientation orientation);

		void RecalculateExcelFormulas();

		/// <summary>
		/// Blob and XML are two separate formats; read with the matching method.
		/// </summary>
		void ReadFromBlob(byte[] blob);
		byte[] WriteToBlob();

		/// <summary>
		/// Writes only the given sheets into the blob.
		/// </summary>
		byte[] WriteToBlob(IList<ISheet> sheets);

		/// <summary>
		/// This event is raised when the user clicks on a cell of a sheet.
		/// </summary>
		event EventHandler<RowColumnEventArgs> Click;

		/// <summary>
		/// This event is raised when the user double-clicks on a cell of a sheet.
		/// </summary>
		event EventHandler<RowColumnEventArgs> DoubleClick;

		/// <summary>
		/// This event is raised when the user right-clicks on a cell of a sheet.
		/// </summary>
		event EventHandler<RowColumnEventArgs> RightClick;

		/// <summary>
		/// This event is raised when the user double-right-clicks on a cell of a sheet.
		/// </summary>
		event EventHandler<RowColumnEventArgs> RightDoubleClick;

		/// <summary>
		/// This event is raised when the user selects a new sheet.
		/// </summary>
		event EventHandler<SheetIndexEventArgs> CurrentSheetChanged;

		/// <summary>
		/// This event is raised when the user multi selects a new set of sheets
		/// </summary>
		event EventHandler SelectedSheetChanged;

		/// <summary>
		/// This event is raised when selections the user made changed.
		/// </summary>
		event EventHandler SelectionChanged;

		/// <summary>
		/// This event is raised when a sheet was removed
		/// </summary>
		event EventHandler<SheetIndexEventArgs> SheetRemoved;

		event EventHandler<WorkbookRowsColumnsChangedEventArgs> RowsColumnsChanged;

		event EventHandler<WorkbookRangeMovedEventArgs> RangeMoved;
	}
}
