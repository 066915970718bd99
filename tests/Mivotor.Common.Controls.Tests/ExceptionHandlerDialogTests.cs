/*
 * Tests for the exception dialog and the detailed error text. Thrown builds a real two-level
 * exception whose stack traces contain the method name. The tests then check the message label,
 * the details expansion, clipboard copy, and a fixed message that replaces the error's own
 * message.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Reporting an exception to the user.
	/// </summary>
	public class ExceptionHandlerDialogTests
	{
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Throwing both exceptions, not just creating them, fills in stack traces. The outer
		/// InvalidOperationException wraps the ArgumentException.
		/// </summary>
		private static Exception Thrown()
		{
			try
			{
				try
				{
					throw new ArgumentException("inner cause");
				}
				catch (Exception inner)
				{
					throw new InvalidOperationException("boom", inner);
				}
			}
			catch (Exception error)
			{
				return error;
			}
		}

		[Fact]
		public void ShowsMessageThenDoubledDetailsAndCopiesThem()
		{
			Exception error = Thrown();
			using (ExceptionHandlerDialog dialog = new ExceptionHandlerDialog(ErrorReportMode.Details) { Error = error })
			{
				dialog.Show();
				Application.DoEvents();
				Assert.Equal("boom", Find<Label>(dialog, "labelErrorMessage").Text);
				int width = dialog.Width;

				Button details = Find<Button>(dialog, "buttonAdvDetails");
				// Details shows the text box aligned with the message label, doubles the dialog
				// width and disables itself.
				details.PerformClick();
				TextBox text = Find<TextBox>(dialog, "textBoxErrorDetails");
				Assert.True(text.Visible);
				Assert.Equal(Find<Label>(dialog, "labelErrorMessage").Left, text.Left);
				Assert.Contains("inner cause", text.Text);
				Assert.Equal(2 * width, dialog.Width);
				Assert.False(details.Enabled);

				// The clipboard is cleared first so the assert sees only this copy.
				Clipboard.Clear();
				Find<Button>(dialog, "buttonAdvToClipboard").PerformClick();
				Assert.Contains("System.InvalidOperationException: boom", Clipboard.GetText());
			}
		}

		[Fact]
		public void WithoutErrorDetailsAndCopyAreDisabledAndFixedMessageWins()
		{
			using (ExceptionHandlerDialog dialog = new ExceptionHandlerDialog())
			{
				// With no Error set, Details and copy start disabled.
				Assert.False(Find<Button>(dialog, "buttonAdvDetails").Enabled);
				Assert.False(Find<Button>(dialog, "buttonAdvToClipboard").Enabled);

				dialog.FixedNonDetailedErrorMessage = "Could not save.";
				Assert.Equal("Could not save.", Find<Label>(dialog, "labelErrorMessage").Text);
				// A later Error enables Details but does not replace the fixed message.
				dialog.Error = new InvalidOperationException("boom");
				Assert.Equal("Could not save.", Find<Label>(dialog, "labelErrorMessage").Text);
				Assert.True(Find<Button>(dialog, "buttonAdvDetails").Enabled);
			}
		}

		[Fact]
		public void DetailedTextListsOuterThenInnerException()
		{
			string text = ChromeleonExceptionHandler.ToDetailedErrorMessageString(Thrown());
			int outer = text.IndexOf("System.InvalidOperationException: boom", StringComparison.Ordinal);
			int inner = text.IndexOf("System.ArgumentException: inner cause", StringComparison.Ordinal);
			// The outer exception comes first. The inner one follows, with its own stack trace
			// naming Thrown.
			Assert.True(outer >= 0 && inner > outer, text);
			Assert.Contains("Thrown", text.Substring(inner));
		}
	}
}
