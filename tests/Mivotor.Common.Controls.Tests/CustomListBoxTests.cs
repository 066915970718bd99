/*
 * Tests for owner-drawn list boxes, driven by synthetic mouse input. ClickableList feeds mouse
 * events through the protected On* handlers at the vertical middle of a row.
 * ClickableHighlightedList sends raw window messages to WndProc. Item is a minimal checked item
 * whose tick state the list writes back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Owner-drawn lists with images, tick boxes (with veto) and highlighted rows.
	/// </summary>
	public class CustomListBoxTests
	{
		/// <summary>
		/// ImageIndex -1 means no image. The tooltip repeats the text.
		/// </summary>
		private class Item : ICheckedListBoxItem
		{
			public Item(string text)
			{
				Text = text;
			}

			public int ImageIndex { get { return -1; } }
			public string ToolTipText { get { return Text; } }
			public string Text { get; private set; }
			public bool IsChecked { get; set; }
		}

		private class ClickableList : CheckedListBox
		{
			public void Click(int index, int clicks)
			{
				// The y coordinate is the middle of the row. For example, with ItemHeight 16,
				// index 1 gives y = 16 + 8 = 24.
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, clicks, 60, index * ItemHeight + ItemHeight / 2, 0);
				OnMouseDown(e);
				OnMouseUp(e);
				// A two-click press raises the double-click handler in place of the single click.
				if (clicks == 2)
				{
					OnMouseDoubleClick(e);
				}
				else
				{
					OnMouseClick(e);
				}
			}
		}

		private class ClickableHighlightedList : HighlightedCheckedListBox
		{
			public void ClickText()
			{
				foreach (int msg in new[] { 0x0201, 0x0202 })
				{
					// lParam packs 5 into the high word and 50 into the low word, and wParam is 1.
					Message m = Message.Create(Handle, msg, (IntPtr)1, (IntPtr)((5 << 16) | 50));
					WndProc(ref m);
				}
			}
		}

		[Fact]
		public void ClickSelectsAndTicksRowsUnlessVetoed()
		{
			using (Form form = new Form())
			{
				ClickableList list = new ClickableList { CheckOnItemClick = true, SelectionMode = SelectionMode.One, Size = new Size(200, 100) };
				form.Controls.Add(list);
				form.Show();
				Item a = new Item("A");
				Item b = new Item("B");
				list.Items.Add(a);
				list.Items.Add(b);
				int selectionChanges = 0;
				int doubleClicks = 0;
				list.SelectedIndexChanged += (sender, e) => selectionChanges++;
				list.SelectedItemDoubleClicked += (sender, e) => doubleClicks++;
				ICheckedListBoxItem checkedItem = null;
				list.ItemChecked += (sender, e) => checkedItem = e.AffectedItem;

				// Checks that the row geometry used by Click is the one the list itself uses: a
				// point 3 px into row 1 maps to index 1.
				Assert.Equal(1, list.IndexFromPoint(new Point(10, list.ItemHeight + 3)));
				list.Click(1, 1);
				Assert.Equal(1, list.SelectedIndex);
				Assert.Same(b, list.SelectedItems.Single());
				Assert.True(selectionChanges > 0);
				Assert.True(b.IsChecked);
				Assert.Same(b, checkedItem);

				list.Click(1, 2);
				Assert.Equal(1, doubleClicks);

				checkedItem = null;
				// The veto returning false keeps the tick off and suppresses ItemChecked.
				list.CanChangeCheck = (index, state) => false;
				list.Click(0, 1);
				Assert.False(a.IsChecked);
				Assert.Null(checkedItem);

				// Clearing the veto lets the same click tick the row.
				list.CanChangeCheck = null;
				list.Click(0, 1);
				Assert.True(a.IsChecked);
			}
		}

		[Fact]
		public void HighlightedListIgnoresTickFromClickOnText()
		{
			using (Form form = new Form())
			{
				ClickableHighlightedList list = new ClickableHighlightedList { CheckOnClick = true, Size = new Size(200, 100) };
				list.Items.Add("A");
				form.Controls.Add(list);
				form.Show();
				int checks = 0;
				list.ItemCheck += (sender, e) => checks++;

				// Even with CheckOnClick set, this click leaves the row unticked and raises no
				// ItemCheck.
				list.ClickText();
				Assert.False(list.GetItemChecked(0));
				Assert.Equal(0, checks);

				// Ticking from code still works and raises ItemCheck once.
				list.SetItemChecked(0, true);
				Assert.True(list.GetItemChecked(0));
				Assert.Equal(1, checks);
			}
		}
	}
}
