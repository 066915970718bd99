/*
 * Tests for the column-visibility dialog, built over a ColumnsManagementInfo. The list shows
 * visible columns, then a divider row whose Tag is null, then hidden columns. Moving rows across
 * the divider changes visibility, is written back into the same info object and raises
 * ColumnsUpdate. HelpDialog subclasses the dialog to reach the protected help hook, and
 * HelpRecorder catches the requested topic.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Utilities;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Choosing visible columns in a dialog.
	/// </summary>
	public class DisplayColumnsDialogTests
	{
		/// <summary>
		/// Keeps only the last topic asked for; it stays null until help is requested.
		/// </summary>
		private class HelpRecorder : IChromeleonHelpProvider
		{
			public HelpTopic? Topic;

			public void InvokeHelp(HelpTopic topic)
			{
				Topic = topic;
			}
		}

		private class HelpDialog : DisplayColumnsDialog
		{
			/// <summary>
			/// Passes 0 as the frozen count and null as the third argument.
			/// </summary>
			public HelpDialog(IColumnsManagementInfo info, IChromeleonHelpProvider help)
				: base(info, 0, null, help)
			{
			}

			public void PressF1()
			{
				OnHelpRequested(new HelpEventArgs(System.Drawing.Point.Empty));
			}
		}

		/// <summary>
		/// Two columns: Name visible, Area hidden.
		/// </summary>
		private static ColumnsManagementInfo CreateInfo()
		{
			ColumnsManagementInfo info = new ColumnsManagementInfo();
			info.ColumnVisibilityManagement.Add(new ColumnVisibilityManagement("Name", "Name", true));
			info.ColumnVisibilityManagement.Add(new ColumnVisibilityManagement("Area", "Area", false));
			return info;
		}

		/// <summary>
		/// Searches every descendant by name. Single throws unless exactly one control matches.
		/// </summary>
		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		[Fact]
		public void MovingHiddenColumnAboveDividerShowsItAndRaisesUpdate()
		{
			ColumnsManagementInfo info = CreateInfo();
			// Starts with one frozen column.
			using (DisplayColumnsDialog dialog = new DisplayColumnsDialog(info, 1, null, null))
			{
				IColumnsManagementInfo updated = null;
				dialog.ColumnsUpdate += (sender, e) => updated = e.Data;
				dialog.Show();
				Application.DoEvents();

				ListView list = Find<ListView>(dialog, "m_DragDropListViewColumns");
				// Divider rows have a null Tag, so they map to null here. This gives visible Name,
				// the divider, then hidden Area.
				Assert.Equal(new[] { "Name", null, "Area" }, list.Items.Cast<ListViewItem>().Select(i => i.Tag == null ? null : i.Text).ToArray());
				Assert.Null(updated);

				list.SelectedItems.Clear();
				list.Items[2].Selected = true;
				// Moving Area from row 2 up past the divider makes it visible. The frozen count
				// stays 1.
				Find<Button>(dialog, "m_ButtonMoveUp").PerformClick();

				Assert.Same(info, updated);
				Assert.Equal(new[] { "Name", "Area" }, info.ColumnVisibilityManagement.Select(c => c.HeaderText).ToArray());
				Assert.True(info.ColumnVisibilityManagement.All(c => c.Visible));
				Assert.Equal(1, info.FrozenColumns);

				dialog.Close();
				// Closing the dialog yields OK.
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
		}

		[Fact]
		public void MovingTwoAdjacentRowsDownKeepsTheirOrderAndNoInfoStillLoads()
		{
			ColumnsManagementInfo info = new ColumnsManagementInfo();
			foreach (string name in new[] { "A", "B", "C" })
			{
				info.ColumnVisibilityManagement.Add(new ColumnVisibilityManagement(name, name, true));
			}
			using (DisplayColumnsDialog dialog = new DisplayColumnsDialog(info, 0, null, null))
			{
				dialog.Show();
				Application.DoEvents();
				ListView list = Find<ListView>(dialog, "m_DragDropListViewColumns");
				list.SelectedItems.Clear();
				list.Items[0].Selected = true;
				list.Items[1].Selected = true;
				// A and B move down as a block past C and keep their own order, giving C, A, B.
				Find<Button>(dialog, "m_ButtonMoveDown").PerformClick();
				Assert.Equal(new[] { "C", "A", "B" }, info.ColumnVisibilityManagement.Select(c => c.HeaderText).ToArray());
			}

			// A null info object must still let the dialog load and show.
			using (DisplayColumnsDialog dialog = new DisplayColumnsDialog(null, 0, null, null))
			{
				dialog.Show();
				Application.DoEvents();
				Assert.True(dialog.Visible);
			}
		}

		[Fact]
		public void RefusesFrozenCountAboveVisibleColumnsAndAsksForHelpOnF1()
		{
			HelpRecorder help = new HelpRecorder();
			using (HelpDialog dialog = new HelpDialog(CreateInfo(), help))
			{
				dialog.Show();
				Application.DoEvents();
				dialog.PressF1();
				Assert.Equal(HelpTopic.TableColumns, help.Topic);
				TextBox frozen = Find<TextBox>(dialog, "m_TextBoxFrozen");
				// Two frozen columns exceed the one visible column, so validation fails and Close
				// keeps the dialog open.
				frozen.Text = "2";
				Assert.False(dialog.ValidateChildren());
				Find<Button>(dialog, "m_ButtonClose").PerformClick();
				Assert.True(dialog.Visible);

				frozen.Text = "1";
				Assert.True(dialog.ValidateChildren());
				Find<Button>(dialog, "m_ButtonClose").PerformClick();
				Assert.False(dialog.Visible);
			}

			// Show on the info object throws NotImplementedException.
			Assert.Throws<NotImplementedException>(() => new ColumnsManagementInfo().Show());
		}
	}
}
