/*
 * Interfaces for an indexed spreadsheet colour palette, read per index or as a whole array, and
 * for objects that prepare for serialization and later undo it.
 */
using System.Drawing;
using System.Drawing.Design;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
  public interface ISpreadSheetColorTable
  {
    int Count { get; }
    Color this[int colorIndex] { get; set; }
    Color[] Palette { get; set; }
  }

  public interface IRequiresSpreadsheetSerializationPreparation 
  {
    void PrepareForSerialization();

    void UndoPrepareForSerialization();
  }
}
