/*
 * Shows a CategoryBox in a form and checks three things: its filled child starts below the title
 * banner, collapsing reports one change and remembers the height, and a click near the top-right
 * corner expands it again. A CustomGroupBox with help icon and no border is then only painted.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Mivotor.Common.Forms;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Titled category box with collapse, and the group box with help icon.
	/// </summary>
	public class CategoryBoxTests
	{
		[Fact]
		public void ChildSitsBelowBannerAndCollapseIsReportedOnce()
		{
			using (Form form = new Form())
			{
				CategoryBox box = new CategoryBox { Text = "Detection", HelpString = "tip", DrawHelpIcon = false, DrawCollapseIcon = true, Size = new Size(200, 120) };
				Button child = new Button { Dock = DockStyle.Fill };
				box.Controls.Add(child);
				form.Controls.Add(box);
				form.Show();
				Application.DoEvents();
				// The child's top must be at least 21 pixels down; the bounds are printed when it
				// is not.
				Assert.True(child.Top >= 21, child.Bounds.ToString());

				int changes = 0;
				box.CollapsedChanged += (sender, e) => changes++;
				box.Collapsed = true;
				// Setting the same value again raises no second CollapsedChanged.
				box.Collapsed = true;
				Assert.Equal(1, changes);
				// ExpandedHeight keeps the 120-pixel height set before collapsing.
				Assert.Equal(120, box.ExpandedHeight);
				box.Refresh();
				// OnMouseDown is protected, so it is invoked via reflection; the point 17 pixels
				// left of the right edge and 12 down is where the test expects the collapse icon.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, box.Width - 17, 12, 0) });
				Assert.False(box.Collapsed);

				CustomGroupBox group = new CustomGroupBox { ShowHelpIcon = true, HelpString = "tip", DrawBorder = false };
				form.Controls.Add(group);
				group.Refresh();
			}
		}
	}
}
