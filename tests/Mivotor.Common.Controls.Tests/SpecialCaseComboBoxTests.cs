/*
 * Tests check that SpecialCaseComboBox and its ViewModel show a special entry in place of a stored
 * value, and that the view model trims typed text and commits only real changes. They also check
 * that SpecialCase rejects empty display text or a null value.
 */
using System;
using System.Linq;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The combo box whose special entries stand for stored values.
	/// </summary>
	public class SpecialCaseComboBoxTests
	{
		[Fact]
		public void MapsSpecialEntryToStoredValueAndCommitsOnlyRealChanges()
		{
			SpecialCaseComboBox box = new SpecialCaseComboBox();
			// The special entry is added before the two items, giving 3 entries.
			box.Populate("<None>", new[] { "A", "B" });
			Assert.Equal(3, box.Items.Count);
			// An empty stored value is displayed as the special entry "<None>".
			box.TextValue = string.Empty;
			Assert.Equal("<None>", box.Text);
			box.Text = "A";
			Assert.Equal("A", box.TextValue);

			SpecialCaseComboBox.ViewModel model = new SpecialCaseComboBox.ViewModel { TrimLeadingWhitespace = true, TrimTrailingWhitespace = true };
			model.Populate(new[] { new SpecialCaseComboBox.SpecialCase("<None>", string.Empty) }, new[] { "A" });
			int commits = 0;
			model.ValueChangeCommitted += (sender, e) => commits++;
			// "  C " is trimmed to "C" and committed once. Committing "C" again through IfChanged
			// adds nothing. An empty commit then displays "<None>" and counts as the second
			// commit.
			model.CommitDisplayTextChange("  C ");
			Assert.Equal("C", model.TextValue);
			Assert.Equal(1, commits);
			model.CommitDisplayTextChangeIfChanged("C");
			Assert.Equal(1, commits);
			model.CommitDisplayTextChange(string.Empty);
			Assert.Equal("<None>", model.DisplayedText);
			Assert.Equal(string.Empty, model.TextValue);
			Assert.Equal(2, commits);

			Assert.Throws<ArgumentException>(() => new SpecialCaseComboBox.SpecialCase(string.Empty, "x"));
			Assert.Throws<ArgumentException>(() => new SpecialCaseComboBox.SpecialCase("<None>", null));
		}
	}
}
