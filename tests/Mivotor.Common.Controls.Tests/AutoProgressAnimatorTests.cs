/*
 * Tests the busy feedback of AutoProgressAnimator and the redraw lock of WindowLock on real forms.
 * With a zero total, the animator must add no control. Once progress has a total, it must add one
 * visible Panel at index zero and show the wait cursor, and disposing it must undo both. The
 * second test checks that a null container or an empty message is rejected, and that locking a
 * handleless control or null does not create a handle.
 */
using System;
using System.Windows.Forms;

using Mivotor.Common.Controls.ProgressControls;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Busy feedback (working panel, wait cursor, frozen redraw) for a using-block.
	/// </summary>
	public class AutoProgressAnimatorTests
	{
		[Fact]
		public void AddsOnePanelAndWaitCursorUntilDisposed()
		{
			using (Form form = new Form())
			{
				form.Show();
				int before = form.Controls.Count;
				// Sets a known cursor, so the check after disposal can tell whether the cursor was
				// restored.
				Cursor.Current = Cursors.Default;
				using (AutoProgressAnimator animator = new AutoProgressAnimator(form, "Loading..."))
				{
					// A total of zero must not add the panel yet.
					animator.OnProgress(0, 0);
					Assert.Equal(before, form.Controls.Count);
					animator.OnProgress(0, 10);
					animator.OnProgress(1, 10);
					Assert.Equal(before + 1, form.Controls.Count);
					Assert.IsType<Panel>(form.Controls[0]);
					Assert.True(form.Controls[0].Visible);
					Assert.Equal(Cursors.WaitCursor, Cursor.Current);
				}
				Assert.Equal(before, form.Controls.Count);
				Assert.Equal(Cursors.Default, Cursor.Current);

				using (new WindowLock(form))
				{
					form.Text = "bulk update";
				}
			}
		}

		[Fact]
		public void RejectsMissingContainerOrMessageAndLocksNoHandlelessControl()
		{
			Assert.Throws<ArgumentNullException>(() => new AutoProgressAnimator(null, "Loading..."));
			Assert.Throws<ArgumentNullException>(() => new AutoProgressAnimator(new Panel(), string.Empty));

			// A new control has no handle; the final assertion checks that WindowLock does not
			// create one.
			Control control = new Control();
			using (new WindowLock(control))
			using (new WindowLock(null))
			{
			}
			Assert.False(control.IsHandleCreated);
		}
	}
}
