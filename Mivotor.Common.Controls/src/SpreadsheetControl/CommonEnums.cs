/*
 * Spreadsheet option enums. MarkerType pins None to -1, so EdgeMarker is 0 and is the default of
 * an unset field. ContentOption gives each formatting part its own bit.
 */
using System;
using System.Drawing.Design;
using Mivotor.Common.Utilities;
using Mivotor.Common.Forms;
using Syncfusion.Windows.Forms.Grid;
using GridStyleInfo = Syncfusion.Windows.Forms.Grid.GridStyleInfo;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
  public enum MarkerType
  {
    None = -1, EdgeMarker, BorderMarker, AllMarker
  }

  public enum InsertSheetOption
  {
    NewBlankSheet, CopyOfExistingSheet
  }

  public enum EditCancelOption
  {
    ExitEditMode, ContinueEditMode, CancelEditMode
  }

  // Enable/disable all formatting options
  [Flags]
  public enum ContentOption
  {
    Attributes = 1,
    Alignments = 2,
    NumberFormats = 4,
    CellText = 8,
    /// <summary>
    /// All is 15, the OR of all four bits.
    /// </summary>
    All = Attributes | Alignments | CellText | NumberFormats
  }
}
