/*
 * Checks that radio menu items in one drop-down uncheck each other, and that clicking the checked
 * item keeps it checked even with CheckOnClick set. CheckableToolStripSplitButton toggles
 * IsChecked on each button click, and assigning the value it already holds raises no
 * CheckedChanged.
 */
using System.Windows.Forms;

using Mivotor.Common.Controls.ToolStripItems;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Radio menu items and a split button that stays checked.
	/// </summary>
	public class ToolStripRadioButtonMenuItemTests
	{
		[Fact]
		public void RadioItemsExcludeEachOtherAndSplitButtonToggles()
		{
			ToolStripMenuItem menu = new ToolStripMenuItem("View");
			ToolStripRadioButtonMenuItem first = new ToolStripRadioButtonMenuItem("One") { CheckOnClick = true };
			ToolStripRadioButtonMenuItem second = new ToolStripRadioButtonMenuItem("Two") { CheckOnClick = true };
			menu.DropDownItems.AddRange(new ToolStripItem[] { first, second });
			first.PerformClick();
			second.PerformClick();
			Assert.False(first.Checked);
			Assert.True(second.Checked);
			second.PerformClick();
			Assert.True(second.Checked);

			CheckableToolStripSplitButton button = new CheckableToolStripSplitButton();
			int changes = 0;
			button.CheckedChanged += (sender, e) => changes++;
			button.PerformButtonClick();
			Assert.True(button.IsChecked);
			// IsChecked is already true, so the change count stays at 1.
			button.IsChecked = true;
			Assert.Equal(1, changes);
			button.PerformButtonClick();
			Assert.False(button.IsChecked);
			Assert.Equal(2, changes);
		}
	}
}
