/*
 * Tests that SplitButtonAdv's main part raises Click and sets the form's DialogResult, and that it
 * also works as the accept button on Enter. The arrow part opens the menu below the button without
 * raising Click, and a disabled button ignores PerformClick.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Split button with a drop-down menu.
	/// </summary>
	public class SplitButtonAdvTests
	{
		private class DialogForm : Form
		{
			public void PressEnter()
			{
				// ProcessDialogKey is protected, so this wrapper lets the test press Enter and
				// reach the form's accept button.
				ProcessDialogKey(Keys.Enter);
			}
		}

		[Fact]
		public void MainPartClicksAndArrowPartOpensTheMenuBelow()
		{
			using (DialogForm form = new DialogForm())
			using (ContextMenuStrip menu = new ContextMenuStrip())
			{
				menu.Items.Add("Save as");
				SplitButtonAdv button = new SplitButtonAdv { Text = "Save", ContextMenuStrip = menu, DialogResult = DialogResult.OK, Location = new Point(10, 10) };
				form.Controls.Add(button);
				form.AcceptButton = button;
				form.Show();
				Application.DoEvents();
				int clicks = 0;
				button.Click += (sender, e) => clicks++;

				button.PerformClick();
				Assert.Equal(1, clicks);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				form.PressEnter();
				Assert.Equal(2, clicks);

				// The arrow part is the inner ButtonAdv that carries the menu.
				Button arrow = button.Controls.OfType<ButtonAdv>().Single(part => part.ContextMenuStrip == menu);
				arrow.PerformClick();
				Assert.True(menu.Visible);
				// The menu opens at the button's bottom-left corner, in screen coordinates.
				Assert.Equal(button.PointToScreen(new Point(0, button.Height)), menu.Location);
				Assert.Equal(2, clicks);

				menu.Close();
				Assert.False(menu.Visible);
				arrow.PerformClick();
				Assert.True(menu.Visible);
				menu.Close();

				// Once disabled, PerformClick raises no Click, so the count stays at 2.
				button.Enabled = false;
				button.PerformClick();
				Assert.Equal(2, clicks);
			}
		}
	}
}
