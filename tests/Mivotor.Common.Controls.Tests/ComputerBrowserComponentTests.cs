/*
 * Tests for the computer browser, which drive its modal dialogs from inside their own message
 * loop. ShowAndAnswer starts a timer before the blocking show call. The timer finds the open
 * dialog, lets the test read or edit it, and closes it by setting its DialogResult. AllControls
 * walks the whole control tree so a test can reach a ListBox, ComboBox or TextBox that has no
 * known name. The asserts then check which computer name the component keeps after OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Browse for a network computer. The computer list here is this machine alone and there
	/// is no directory domain, so the code's fallbacks run.
	/// </summary>
	public class ComputerBrowserComponentTests
	{
		/// <summary>
		/// Depth-first and lazy: each child is yielded before its own descendants, and recursion
		/// goes as deep as the nesting.
		/// </summary>
		private static IEnumerable<Control> AllControls(Control root)
		{
			foreach (Control child in root.Controls)
			{
				yield return child;
				foreach (Control grandChild in AllControls(child))
				{
					yield return grandChild;
				}
			}
		}

		/// <summary>
		/// Shows a dialog through <paramref name="show"/>; once the dialog of type TDialog is open,
		/// <paramref name="answer"/> looks at it and gives the button to close it with.
		/// </summary>
		private static DialogResult ShowAndAnswer<TDialog>(Func<DialogResult> show, Func<TDialog, DialogResult> answer)
			where TDialog : Form
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
			// loop that show() runs. It polls every 50 ms until the dialog appears.
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					// The Modal filter matters when TDialog is Form: the owner form is shown but
					// not modal, so it is never picked.
					TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(form => form.Modal && form.Visible);
					if (dialog != null)
					{
						// Stopping first makes answer run exactly once, even if closing the dialog
						// takes another tick.
						timer.Stop();
						// Setting DialogResult on a modal form closes it, and that value becomes
						// what show() returns.
						dialog.DialogResult = answer(dialog);
					}
				};
				// The timer must start before show(), because show() does not return until the
				// dialog is closed.
				timer.Start();
				return show();
			}
		}

		[Fact]
		public void ChoosesThisComputerFromTheDomainListAndCancelKeepsTheName()
		{
			// The component starts with this machine's name in upper case, so the test compares
			// against that form.
			string host = Dns.GetHostName().ToUpperInvariant();
			using (Form owner = new Form())
			using (ComputerBrowserComponent browser = new ComputerBrowserComponent())
			{
				owner.Show();
				Assert.Equal(host, browser.ComputerName);

				browser.ComputerName = "OTHER";
				string caption = null;
				// With this machine as the only listed computer, OK replaces "OTHER" with the host
				// name.
				DialogResult result = ShowAndAnswer<ComputerBrowserDialog>(() => browser.Show(owner, "Select PC"), dialog =>
				{
					caption = dialog.Text;
					return DialogResult.OK;
				});
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("Select PC", caption);
				Assert.Equal(host, browser.ComputerName);

				browser.ComputerName = "OTHER";
				// Cancel leaves the name set before the dialog opened.
				result = ShowAndAnswer<ComputerBrowserDialog>(() => browser.Show(owner, string.Empty), dialog => DialogResult.Cancel);
				Assert.Equal(DialogResult.Cancel, result);
				Assert.Equal("OTHER", browser.ComputerName);
			}
		}

		[Fact]
		public void UnknownDomainEmptiesTheListAndDomainsShowOnRequest()
		{
			string host = Dns.GetHostName().ToUpperInvariant();
			using (ComputerBrowserDialog dialog = new ComputerBrowserDialog())
			{
				dialog.Show();
				Assert.True(dialog.FoundDomainComputers);
				Assert.Equal(host, dialog.ComputerName);
				Assert.Equal(string.Empty, dialog.DomainName);
				ListBox list = AllControls(dialog).OfType<ListBox>().Single();
				Assert.Equal(host, list.SelectedItem);

				ComboBox domains = AllControls(dialog).OfType<ComboBox>().Single();
				Assert.False(domains.Visible);
				dialog.ShowDomains = true;
				Assert.True(domains.Visible);

				dialog.DomainName = "NOSUCHDOMAIN";
				Assert.False(dialog.FoundDomainComputers);
				dialog.DomainName = string.Empty;
				Assert.True(dialog.FoundDomainComputers);
			}
		}

		[Fact]
		public void FolderBrowserFallbackStartsAtTheLastComputer()
		{
			using (Form owner = new Form())
			using (ComputerBrowserComponent browser = new ComputerBrowserComponent())
			{
				owner.Show();
				// The fallback browser's text box starts out with this previous name.
				browser.ComputerName = "PC7";
				string shown = null;
				DialogResult result = ShowAndAnswer<Form>(() => browser.ShowBrowser(owner, "Pick"), dialog =>
				{
					shown = AllControls(dialog).OfType<TextBox>().Single().Text;
					return DialogResult.Cancel;
				});
				Assert.Equal(DialogResult.Cancel, result);
				Assert.Equal("PC7", shown);
				Assert.Equal("PC7", browser.ComputerName);

				result = ShowAndAnswer<Form>(() => browser.ShowBrowser(owner, "Pick"), dialog =>
				{
					AllControls(dialog).OfType<TextBox>().Single().Text = "SERVER1";
					return DialogResult.OK;
				});
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("SERVER1", browser.ComputerName);
			}
		}
	}
}
