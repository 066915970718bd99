/*
 * Contracts for a progress dialog. Callers set the title, the cancel message and three text lines,
 * report progress through UpdateProgress with a current and a maximum value, and poll
 * HasUserCancelled. The export variant adds an overwrite question.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Syncfusion.Windows.Forms.Tools;
using System.Resources;

namespace Mivotor.Common.Controls.ProgressControls
{
  public interface IProgressDialog
  {
    string Title { get; set; }
    string CancelMessage { get; set; }
    string Line1 { get; set; }
    string Line2 { get; set; }
    string Line3 { get; set; }
    bool HasUserCancelled { get; }
    int ProgressValue { get; }
    int MaximumProgressValue { get; }
    bool CanCancel { get; set; }

    void UpdateProgress(int progressValue, int maxProgressValue);

  }

  public interface IExportFileProgressDialog : IProgressDialog
  {
    OverwriteFileResult AskForOverwritingFile(string fileName);
  }
}
