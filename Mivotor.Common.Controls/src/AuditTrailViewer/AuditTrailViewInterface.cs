using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls.AuditTrailViewer
{
  /// <summary>
  /// A collecttion of data containing audit trail data.
  /// </summary>
  public interface IAuditTrailData
  {
    /// <summary>
    /// Fetch trail data in reverse order (in which they have been inserted in the dbase)
    /// </summary>
    int RowCount { get; }

    /// <summary>
    /// Rows are addressed by index, expected from zero up to RowCount minus one.
    /// </summary>
    IAuditTrailDataRow GetRow(int index);
  }

  /// <summary>
  /// Single audit trail data entry
  /// </summary>
  public interface IAuditTrailDataRow
  {
    /// <summary>
    /// Fields are looked up by string identifier, which should match the column descriptions of the
    /// viewable source.
    /// </summary>
    object GetValue(string fieldId);
    Image GetImage(string field);
  }

  /// <summary>
  /// Class implementing this interface reports its audittrial data to the AuditTrailViewer.
  /// </summary>
  public interface IAuditTrailViewable
  {
    /// <summary>
    /// Data is requested for a time range, so each call may return a different row set.
    /// </summary>
    IAuditTrailData GetData(DateTime timeFrom, DateTime timeTo);

    /// <summary>
    /// Column descriptions decide which fields the viewer reads from each row.
    /// </summary>
    IEnumerable<AuditTrailColumnInfo> Columns { get; }

    /// <summary>
    /// if the column descriptions do not provide enough flexibility,
    /// IAuditTrailViewable can provide a custom viewer control
    /// </summary>
    Control CustomViewerControl { get; }
  }
}
