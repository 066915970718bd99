/*
 * Tests for the filter toolbar: prompt handling in the text box, scope buttons and shortcut keys,
 * PropertyChanged notifications, red text for invalid filters, and the fallback to All when a
 * scope is disabled or hidden.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The filter toolbar with scope buttons and a filter text box.
	/// </summary>
	public class FilterBarTests
	{
		[Fact]
		public void NotifiesFilterTextAndScopeAndColoursInvalidText()
		{
			using (Form form = new Form())
			{
				FilterBar bar = new FilterBar();
				form.Controls.Add(bar);
				form.Show();
				List<string> changes = new List<string>();
				bar.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
				ToolStripItem box = bar.Items["m_TextBoxFilter"];
				// An empty box shows this prompt text.
				string prompt = box.Text;

				// Setting the prompt itself reads back as empty and raises no change.
				bar.FilterText = prompt;
				Assert.Equal(string.Empty, bar.FilterText);
				bar.FilterText = "abc";
				Assert.Equal("abc", bar.FilterText);
				Assert.Equal("abc", box.Text);
				bar.ViewOption = FilterBarViewOption.Favorites;
				Assert.True(((ToolStripButton)bar.Items["m_ButtonViewFavorites"]).Checked);
				Assert.False(((ToolStripButton)bar.Items["m_ButtonViewAll"]).Checked);
				// Ctrl+Shift+L selects the Locals scope.
				bar.ProcessCmdKey(Keys.L | Keys.Shift | Keys.Control);
				Assert.Equal(FilterBarViewOption.Locals, bar.ViewOption);
				// The prompt assignment raised nothing, so one FilterText change and two scope
				// changes are expected.
				Assert.Equal(new[] { "FilterText", "ViewOption", "ViewOption" }, changes);

				bar.FilterTextValid = false;
				Assert.Equal(Color.Red, box.ForeColor);
				bar.FilterTextValid = true;
				Assert.NotEqual(Color.Red, box.ForeColor);

				((ToolStripControlHost)box).Control.Text = "typed";
				// Text typed into the hosted box feeds FilterText directly.
				Assert.Equal("typed", bar.FilterText);
			}
		}

		[Fact]
		public void DisabledOrHiddenScopeFallsBackToAllAndCannotBeChosen()
		{
			using (Form form = new Form())
			{
				FilterBar bar = new FilterBar();
				form.Controls.Add(bar);
				form.Show();
				ToolStripButton favorites = (ToolStripButton)bar.Items["m_ButtonViewFavorites"];
				// A bar that is not shown on a form keeps Favorites.
				Assert.Equal(FilterBarViewOption.Favorites, new FilterBar { ViewOption = FilterBarViewOption.Favorites }.ViewOption);

				bar.ViewOption = FilterBarViewOption.Favorites;
				// Disabling the current scope moves the selection to All.
				bar.EnableFilterOption(false, FilterBarViewOption.Favorites);
				Assert.Equal(FilterBarViewOption.All, bar.ViewOption);

				// Checking a disabled button by hand does not stick, and the scope cannot be
				// chosen from code either.
				favorites.Checked = true;
				bar.ViewOption = FilterBarViewOption.Favorites;
				Assert.Equal(FilterBarViewOption.All, bar.ViewOption);
				Assert.False(favorites.Checked);

				bar.ViewOption = FilterBarViewOption.Locals;
				// Hiding the current scope also falls back to All and hides its button.
				bar.ShowFilterOption(false, FilterBarViewOption.Locals);
				Assert.Equal(FilterBarViewOption.All, bar.ViewOption);
				Assert.False(bar.Items["m_ButtonViewLocals"].Visible);
			}
		}
	}
}
