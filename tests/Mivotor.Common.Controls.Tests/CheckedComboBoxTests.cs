/*
 * Tests CheckedComboBox: checking items, its text listing the checked items, the change event,
 * vetoing through ItemCheck, removal, and its ignored setters. Also tests
 * AllOptionCheckedComboBox, whose entry at index 0 is the All option tied to the states of the
 * other items.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Checked combo box and its variant with an "All" entry.
	/// </summary>
	public class CheckedComboBoxTests
	{
		[Fact]
		public void TicksItemsShowsThemAsTextAndLetsHandlersVeto()
		{
			CheckedComboBox box = new CheckedComboBox();
			box.Items.AddRange(new object[] { "A", "B", "C" });
			int changes = 0;
			box.ItemCheckChanged += (sender, e) => changes++;

			box.SetItemChecked(0, true);
			box.SetItemChecked(2, true);
			// Checking an already checked item raises no event, so three calls give two changes.
			box.SetItemChecked(2, true);
			Assert.Equal("A, C", box.Text);
			Assert.Equal(new object[] { "A", "C" }, box.CheckedItems.ToArray());
			Assert.Equal(new[] { 0, 2 }, box.CheckedIndices.OrderBy(i => i).ToArray());
			Assert.Equal(2, changes);

			// Resetting NewValue to CurrentValue vetoes every later check change, and no change
			// event is raised.
			box.ItemCheck += (sender, e) => e.NewValue = e.CurrentValue;
			box.SetItemChecked(1, true);
			Assert.False(box.GetItemChecked(1));
			Assert.Equal(2, changes);

			// After removing B, C moves to index 1 and keeps its check mark.
			box.RemoveItemAt(1);
			Assert.True(box.GetItemChecked(1));
			Assert.Equal("A, C", box.Text);
		}

		[Fact]
		public void RejectsBadIndexAndIgnoresTextStyleAndDrawModeSetters()
		{
			CheckedComboBox box = new CheckedComboBox();
			box.Items.Add("A");
			Assert.Throws<ArgumentOutOfRangeException>(() => box.SetItemChecked(1, true));
			Assert.Throws<ArgumentOutOfRangeException>(() => box.GetItemCheckState(-1));

			// These setters are ignored: the text stays empty because nothing is checked, and the
			// draw mode and style stay fixed.
			box.Text = "typed";
			box.DrawMode = DrawMode.Normal;
			box.DropDownStyle = ComboBoxStyle.DropDown;
			Assert.Equal(string.Empty, box.Text);
			Assert.Equal(DrawMode.OwnerDrawVariable, box.DrawMode);
			Assert.Equal(ComboBoxStyle.DropDownList, box.DropDownStyle);
		}

		[Fact]
		public void AllEntryChecksEverythingAndIsClearedByUncheckingOne()
		{
			AllOptionCheckedComboBox box = new AllOptionCheckedComboBox();
			box.Items.Add("x");
			box.Items.Add("y");
			// Index 0 is the All entry, so x and y sit at 1 and 2, and index 3 is out of range.
			Assert.Equal(box.All, box.Text);

			box.SetItemCheckState(0, CheckState.Checked);
			Assert.True(box.GetItemChecked(1));
			Assert.True(box.GetItemChecked(2));
			Assert.Equal(box.All, box.Text);

			// Unchecking one item clears All and the text lists only the remaining checked item;
			// checking it again checks All.
			box.SetItemCheckState(1, CheckState.Unchecked);
			Assert.False(box.GetItemChecked(0));
			Assert.Equal("y", box.Text);

			box.SetItemCheckState(1, CheckState.Checked);
			Assert.True(box.GetItemChecked(0));
			Assert.Throws<ArgumentOutOfRangeException>(() => box.SetItemCheckState(3, CheckState.Checked));
		}
	}
}
