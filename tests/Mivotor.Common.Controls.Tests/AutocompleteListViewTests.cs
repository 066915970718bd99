/*
 * Tests the autocomplete list and StringRange. The first test fills the list with two grouped
 * items and checks that Down keys select items, raise SelectedItemChanged and stop at the last
 * item without wrapping, and that a letter key is not handled. The second compares the scroll
 * width for two match ranges that split the same text at its blank. The third pins StringRange as
 * start then length.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The autocomplete suggestion list and string ranges.
	/// </summary>
	public class AutocompleteListViewTests
	{
		[Fact]
		public void ListsGroupedCompletionsAndSelectsByKey()
		{
			using (Form form = new Form())
			{
				AutocompleteListView view = new AutocompleteListView { Size = new Size(300, 200) };
				form.Controls.Add(view);
				form.Show();
				// StringRange is start then length, so this marks "Su" of "Sum".
				AutocompleteItem sum = new AutocompleteItem { Id = "Sum", Description = "Adds", Group = "Functions", IdMatch = new StringRange(0, 2) };
				AutocompleteItem avg = new AutocompleteItem { Id = "Avg", Description = "Mean", Group = "Functions" };
				view.SetItems(new[] { "Functions" }, new[] { sum, avg });
				view.Refresh();
				Assert.Equal(2, view.Completions.Count());

				int changes = 0;
				view.SelectedItemChanged += (sender, e) => changes++;
				Assert.True(view.ProcessKey(Keys.Down));
				Assert.NotNull(view.SelectedCompletion);
				Assert.True(changes > 0);
				// Five more presses go past the two items; selection must stay on the last one.
				for (int i = 0; i < 5; i++)
				{
					view.ProcessKey(Keys.Down);
				}
				Assert.Same(avg, view.SelectedCompletion);
				Assert.False(view.ProcessKey(Keys.A));
			}
		}

		[Fact]
		public void BlankBeforeAMatchKeepsItsWidth()
		{
			using (Form form = new Form())
			{
				AutocompleteListView view = new AutocompleteListView();
				form.Controls.Add(view);
				form.Show();
				// Replaces the items with a single item and returns the width the list reserves
				// for scrolling.
				Func<StringRange, int> width = match =>
				{
					view.SetItems(new[] { "Results" }, new[] { new AutocompleteItem { Id = "Peak area", Group = "Results", IdMatch = match } });
					return view.AutoScrollMinSize.Width;
				};
				// "Peak " and a bold "area" take the room of "Peak" and a bold " area".
				Assert.InRange(width(new StringRange(5, 4)) - width(new StringRange(4, 5)), -1, 1);
			}
		}

		[Fact]
		public void RangesReplaceAndRejectNegativeValues()
		{
			// Start 1 with length 2 covers "bc" of "abcd", which is replaced by X.
			Assert.Equal("aXd", new StringRange(1, 2).ReplaceIn("abcd", "X"));
			Assert.Equal("bc", new StringRange(1, 2).SubstringOf("abcd"));
			// A negative start or a negative length must throw.
			Assert.Throws<ArgumentException>(() => new StringRange(-1, 2));
			Assert.Throws<ArgumentException>(() => new StringRange(1, -2));
		}
	}
}
