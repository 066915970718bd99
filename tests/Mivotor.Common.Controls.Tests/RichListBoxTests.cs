/*
 * Tests show RichListBox on a form and check that a caption item opens and closes its group by
 * inserting and removing its sub-items in the list. They check that hit testing and a click on a
 * tail button raise ButtonClicked carrying that button. They also check that
 * FilterTextBoxInplaceEditor needs both its arguments, places a text box on the list and reports
 * typing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The navigator list with groups, tail buttons and an in-place filter box.
	/// </summary>
	public class RichListBoxTests
	{
		private class ClickableList : RichListBox
		{
			/// <summary>
			/// Calls the protected mouse handlers directly, down then up at the same point, which
			/// the list treats as a click.
			/// </summary>
			public void Click(Point point)
			{
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
		}

		[Fact]
		public void OpensAndClosesGroupsAndReportsTailButtonClicks()
		{
			using (Form form = new Form { Size = new Size(400, 300) })
			{
				ClickableList list = new ClickableList { Dock = DockStyle.Fill };
				form.Controls.Add(list);
				form.Show();

				RichListBoxCaptionItem caption = new RichListBoxCaptionItem("Instruments");
				RichListBoxItem item = new RichListBoxItem("HPLC1");
				RichListBoxItemButton button = new RichListBoxItemButton(new Bitmap(16, 16));
				item.TailControls.Add(button);
				caption.SubItems.Add(item);
				list.Items.Add(caption);

				// Opening inserts the sub-item right after the caption, giving 2 items with the
				// item at index 1; closing removes it again.
				caption.OpenGroup();
				Assert.Equal(2, list.Items.Count);
				Assert.Same(item, list.Items[1]);
				caption.CloseGroup();
				Assert.Equal(1, list.Items.Count);
				caption.OpenGroup();
				// Refresh and the message pump give the rows their rectangles and the tail button
				// its DrawRectangle, which must not be empty below.
				list.Refresh();
				Application.DoEvents();

				int index, x, y;
				Rectangle row = list.GetItemRectangle(1);
				// A point two pixels inside row 1 hits index 1.
				Assert.True(list.HitTest(row.X + 2, row.Y + 2, out index, out x, out y));
				Assert.Equal(1, index);

				RichListBoxItemEventArgs clicked = null;
				item.ButtonClicked += (sender, e) => clicked = e;
				Rectangle buttonRect = button.DrawRectangle;
				Assert.False(buttonRect.IsEmpty);
				// The test adds the row's origin to the button's DrawRectangle, treating it as
				// relative to the row, and aims at the button's centre.
				list.Click(new Point(row.X + buttonRect.X + buttonRect.Width / 2, row.Y + buttonRect.Y + buttonRect.Height / 2));
				Assert.NotNull(clicked);
				Assert.Equal(RichListBoxItemEventArgs.ActionType.ControlLeftClicked, clicked.Action);
				Assert.Same(button, clicked.Control);

				// Closing a caption's group that was never opened or added to a list must not
				// throw.
				new RichListBoxCaptionItem("Empty").CloseGroup();
			}
		}

		[Fact]
		public void FilterEditorShowsTextBoxOverCaptionAndReportsTyping()
		{
			Assert.Throws<ArgumentNullException>(() => new FilterTextBoxInplaceEditor(null, new RichListBoxCaptionItem("c")));
			Assert.Throws<ArgumentNullException>(() => new FilterTextBoxInplaceEditor(new RichListBoxItemFilterTextBox(), null));

			using (Form form = new Form { Size = new Size(400, 300) })
			{
				RichListBox list = new RichListBox { Dock = DockStyle.Fill };
				form.Controls.Add(list);
				form.Show();
				RichListBoxCaptionItem caption = new RichListBoxCaptionItem("Instruments");
				RichListBoxItemFilterTextBox filter = new RichListBoxItemFilterTextBox { Font = SystemFonts.DefaultFont };
				caption.TailControls.Add(filter);
				list.Items.Add(caption);
				list.Refresh();

				FilterTextBoxInplaceEditor editor = new FilterTextBoxInplaceEditor(filter, caption);
				// Given a null list, the editor shows nothing and FilterTextBoxControl stays null.
				editor.ShowParameterValueEditControl(null);
				Assert.Null(editor.FilterTextBoxControl);

				int changes = 0;
				editor.FilterChanged += (sender, e) => changes++;
				// Given the list, the editor's text box is parented to it, and one text change
				// raises FilterChanged once.
				editor.ShowParameterValueEditControl(list);
				TextBox box = editor.FilterTextBoxControl;
				Assert.Same(list, box.Parent);
				box.Text = "HP";
				Assert.Equal(1, changes);
				editor.Dispose();
				Assert.True(editor.IsDisposed);
			}
		}
	}
}
