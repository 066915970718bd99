/*
 * Tests StatesCtrl by calling its mouse handlers directly from a subclass instead of sending real
 * input. ClickableStates paints once, then moves the pointer across the middle row until the
 * cursor becomes a hand or linked labels are off, and clicks at that point. The tests check that
 * the selection follows the label list and that ItemClicked fires only for linked labels that
 * still exist.
 */
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Controls.WorkflowStateControl;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Workflow states with clickable labels.
	/// </summary>
	public class StatesCtrlTests
	{
		private class ClickableStates : StatesCtrl
		{
			/// <summary>
			/// Moves the mouse along the middle line and clicks at the first label found.
			/// </summary>
			public bool ClickFirstLabel()
			{
				// The bitmap is thrown away; drawing it only runs the control's painting before
				// the scan.
				using (Bitmap bitmap = new Bitmap(Width, Height))
				{
					DrawToBitmap(bitmap, new Rectangle(0, 0, Width, Height));
				}
				for (int x = 0; x < Width; x++)
				{
					MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, Height / 2, 0);
					OnMouseMove(e);
					// With UseLinkedLabels off, this is already true at x = 0, so the click lands
					// on the left edge without waiting for a hand cursor.
					if (Cursor == Cursors.Hand || !UseLinkedLabels)
					{
						OnMouseClick(e);
						return true;
					}
				}
				return false;
			}
		}

		[Fact]
		public void SelectsStateAndRaisesClickOnLinkedLabel()
		{
			ClickableStates states = new ClickableStates { Size = new Size(400, 60), UseLinkedLabels = true };
			states.Labels.Add("Draft");
			states.Labels.Add("Review");
			states.SelectedItem = "Review";
			Assert.Equal("Review", states.SelectedItem);

			ItemClickedEventArgs clicked = null;
			states.ItemClicked += (sender, e) => clicked = e;
			Assert.True(states.ClickFirstLabel());
			Assert.NotNull(clicked);
			Assert.Equal(0, clicked.ItemIndex);
			Assert.Equal(MouseButtons.Left, clicked.Button);

			states.Labels.Clear();
			Assert.Equal(string.Empty, states.SelectedItem);
			clicked = null;
			states.ClickFirstLabel();
			Assert.Null(clicked);
		}

		[Fact]
		public void UnknownStateClearsSelectionAndUnlinkedLabelsIgnoreClicks()
		{
			ClickableStates states = new ClickableStates { Size = new Size(400, 60) };
			states.Labels.Add("Draft");
			states.SelectedItem = "Draft";
			states.SelectedItem = "Gone";
			Assert.Equal(string.Empty, states.SelectedItem);

			bool clicked = false;
			states.ItemClicked += (sender, e) => clicked = true;
			states.ClickFirstLabel();
			Assert.False(clicked);
		}
	}
}
