/*
 * Tests for drag-and-drop row reordering in a list view. Drags are simulated by calling the enter,
 * over and drop handlers in order. Each step carries the effect the previous step allowed.
 * WithRows hosts a four-row list (a to d) on a shown form. Order joins the row texts so a whole
 * order can be compared at once.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Reorder list-view rows by drag and drop.
	/// </summary>
	public class ExtendedDragDropListViewTests
	{
		private class RowList : ExtendedDragDropListView
		{
			/// <summary>
			/// Drags the selected rows (or other data) over the given row, in its upper or lower half,
			/// and drops them unless <paramref name="drop"/> is false; returns the effect the list
			/// allowed while dragging over.
			/// </summary>
			public DragDropEffects DropSelection(int rowIndex, bool lowerHalf, object other = null, bool drop = true)
			{
				// The point is 2 px inside the row's top or bottom edge, which picks the upper or
				// lower half.
				Rectangle row = GetItemRect(rowIndex);
				// The drag arguments carry screen coordinates, so the client point is converted.
				Point screen = PointToScreen(new Point(row.X + 5, lowerHalf ? row.Bottom - 2 : row.Top + 2));
				// By default the data is the list's own SelectedItems collection.
				DataObject data = new DataObject(other ?? SelectedItems);
				DragEventArgs enter = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.None);
				OnDragEnter(enter);
				// Each event gets the effect the previous one set.
				DragEventArgs over = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, enter.Effect);
				OnDragOver(over);
				if (drop) OnDragDrop(new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move, over.Effect));
				return over.Effect;
			}
		}

		private static void WithRows(Action<RowList> test)
		{
			using (Form form = new Form { Size = new Size(300, 300) })
			{
				RowList list = new RowList { View = View.Details, Dock = DockStyle.Fill };
				list.Columns.Add("Name", 100);
				list.Items.AddRange(new[] { new ListViewItem("a"), new ListViewItem("b"), new ListViewItem("c"), new ListViewItem("d") });
				form.Controls.Add(list);
				form.Show();
				Application.DoEvents();
				test(list);
			}
		}

		private static string Order(ListView list)
		{
			return string.Concat(list.Items.Cast<ListViewItem>().Select(item => item.Text));
		}

		[Fact]
		public void DroppedRowsMoveToTheMarkAndReorderingIsReportedOnce()
		{
			WithRows(list =>
			{
				int reordered = 0;
				list.RowsReordered += (sender, e) => reordered++;

				list.Items[2].Selected = true;
				// Dropping c on the upper half of row 0 gives "cabd". It is reported once, and c
				// stays selected.
				Assert.Equal(DragDropEffects.Move, list.DropSelection(0, false));
				Assert.Equal("cabd", Order(list));
				Assert.Equal(1, reordered);
				Assert.Equal(new[] { "c" }, list.SelectedItems.Cast<ListViewItem>().Select(item => item.Text));

				list.SelectedItems.Clear();
				list.Items[0].Selected = true;
				list.Items[1].Selected = true;
				// Rows 0 and 1 are now c and a. Dropping them below d gives "bdca".
				list.DropSelection(3, true);
				Assert.Equal("bdca", Order(list));
				Assert.Equal(2, reordered);
			});
		}

		[Fact]
		public void DropOnOrBesideTheSelectionOrOfOtherDataChangesNothing()
		{
			WithRows(list =>
			{
				int reordered = 0;
				list.RowsReordered += (sender, e) => reordered++;
				list.Items[1].Selected = true;

				// Dropping b on itself, just below itself or just above itself allows no move.
				Assert.Equal(DragDropEffects.None, list.DropSelection(1, false));
				Assert.Equal(DragDropEffects.None, list.DropSelection(2, false));
				Assert.Equal(DragDropEffects.None, list.DropSelection(0, true));
				// Plain text data is allowed as a move but reorders nothing and raises no event.
				Assert.Equal(DragDropEffects.Move, list.DropSelection(3, true, "text"));
				Assert.Equal("abcd", Order(list));
				Assert.Equal(0, reordered);
			});
		}

		[Fact]
		public void InsertionMarkSpansTheClientWidthWhileTheScrollBarShows()
		{
			WithRows(list =>
			{
				// Thirty more rows force a vertical scroll bar.
				list.Items.AddRange(Enumerable.Range(0, 30).Select(i => new ListViewItem("row " + i)).ToArray());
				list.Items[0].Selected = true;
				Application.DoEvents();
				// Drags over row 2 without dropping, then pumps messages so the insertion mark is
				// laid out.
				list.DropSelection(2, false, drop: false);
				for (int i = 0; i < 5; i++)
				{
					Application.DoEvents();
				}
				// The mark bounds are private and read by reflection. The width must equal the
				// client width, which excludes the scroll bar.
				FieldInfo mark = typeof(ExtendedDragDropListView).GetField("m_InsertionMarkBounds", BindingFlags.Instance | BindingFlags.NonPublic);
				Assert.Equal(list.ClientSize.Width, ((Rectangle)mark.GetValue(list)).Width);
			});
		}
	}
}
