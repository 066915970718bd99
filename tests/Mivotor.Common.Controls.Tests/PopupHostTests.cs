/*
 * Tests show content in a PopupHost over an owner form and check the close reason it reports. They
 * also check that content raising Done while being shown closes the popup at once, and how
 * DropDownListBox selects by string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Content shown in a popup window, and the popup string list.
	/// </summary>
	public class PopupHostTests
	{
		[Fact]
		public void ShowsContentAndReportsHowItClosed()
		{
			using (Form form = new Form())
			{
				form.Show();
				PopupHost host = new PopupHost { Content = new TextBox(), CloseOnEscape = true, SizeGripStyle = SizeGripStyle.Show };
				PopupCloseReason? reason = null;
				host.PopupClosed += (sender, e) => reason = e.CloseReason;
				host.ShowPopup(form, new Rectangle(10, 10, 100, 20));
				Application.DoEvents();
				Assert.True(host.Form.Visible);
				Assert.Equal(SizeGripStyle.Show, host.Form.SizeGripStyle);
				// ClosePopup(true) reports Done; the second round shows that ClosePopup(false)
				// reports Cancelled and that one host can be shown again after closing.
				host.ClosePopup(true);
				Application.DoEvents();
				Assert.Equal(PopupCloseReason.Done, reason);

				host.ShowPopup(form, new Rectangle(10, 10, 100, 20));
				Application.DoEvents();
				host.ClosePopup(false);
				Application.DoEvents();
				Assert.Equal(PopupCloseReason.Cancelled, reason);
			}
		}

		private class DoneWhenShown : TextBox, IPopupContent
		{
			public event EventHandler<EventArgs> Done;
			public event EventHandler<EventArgs> Cancelled { add { } remove { } }
			public void Commit() { }
			/// <summary>
			/// Raises Done from inside PopupShown, that is, while ShowPopup is still running.
			/// </summary>
			public void PopupShown() { Done(this, EventArgs.Empty); }
		}

		[Fact]
		public void ContentDoneWhileOpeningClosesThePopup()
		{
			using (Form form = new Form())
			{
				form.Show();
				PopupHost host = new PopupHost { Content = new DoneWhenShown() };
				PopupHostForm popup = null;
				// The form is captured when created, because host.Form is null once the popup has
				// closed.
				host.PopupCreated += (sender, e) => popup = host.Form;
				host.ShowPopup(form, new Point(10, 10));
				Application.DoEvents();
				Assert.Null(host.Form);
				Assert.False(popup.Visible);
			}
		}

		[Fact]
		public void DropDownListSelectsIgnoringCaseOrFallsBackToFirst()
		{
			DropDownListBox list = new DropDownListBox();
			list.ListBox.Items.AddRange(new object[] { "a", "b" });
			// "B" selects "b" ignoring case. "x" matches nothing and leaves "b" selected. With an
			// ordinal comparison "B" matches nothing, so the first item "a" is chosen.
			list.SelectedString = "B";
			Assert.Equal("b", list.SelectedString);
			list.SelectedString = "x";
			Assert.Equal("b", list.SelectedString);
			list.SelectItemOrFirst("B", StringComparison.Ordinal);
			Assert.Equal("a", list.SelectedString);
		}
	}
}
