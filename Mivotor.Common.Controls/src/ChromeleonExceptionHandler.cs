using System;
using System.Globalization;
using System.Text;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Reports exceptions to the user and turns them into detailed texts.
    /// </summary>
    public static class ChromeleonExceptionHandler
    {
        /// <summary>
        /// Shows <paramref name="error"/> to the user in the <see cref="ExceptionHandlerDialog"/>,
        /// whose details show <see cref="ToDetailedErrorMessageString"/>.
        /// </summary>
        public static void ReportError(Exception error)
        {
            using (var dialog = new ExceptionHandlerDialog(ErrorReportMode.Details))
            {
                dialog.Error = error;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// The type, message and stack trace of <paramref name="error"/>, then of each inner
        /// exception in turn, each inner one introduced by the separation text
        /// (<c>Resources.InnerExceptionSeparationText</c>, with the type of the exception it wraps).
        /// </summary>
        public static string ToDetailedErrorMessageString(Exception error)
        {
            var text = new StringBuilder();
            Exception outer = null;
            for (Exception current = error; current != null; outer = current, current = current.InnerException)
            {
                if (outer != null)
                {
                    text.AppendLine();
                    text.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.InnerExceptionSeparationText, outer.GetType().FullName));
                }
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
                if (current.StackTrace != null)
                    text.AppendLine(current.StackTrace);
            }
            return text.ToString();
        }
    }
}
