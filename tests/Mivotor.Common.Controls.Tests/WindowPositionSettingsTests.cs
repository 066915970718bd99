/*
 * Checks that WindowPositionSettings moves stored bounds into the form's screen working area while
 * keeping their size. It also checks that ReadFrom reports and copies later moves and resizes.
 * Both methods reject a null form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Remembering and restoring a window's size and position.
	/// </summary>
	public class WindowPositionSettingsTests
	{
		[Fact]
		public void ClampsToScreenAndRecordsMovesAndResizes()
		{
			using (Form form = new Form { StartPosition = FormStartPosition.Manual })
			{
				form.Show();
				// The far-off location makes ApplyTo pull the window into the working area while
				// it keeps its 300 by 200 size.
				WindowPositionSettings settings = new WindowPositionSettings { WindowBounds = new Rectangle(5000, 5000, 300, 200) };
				settings.ApplyTo(form);
				Rectangle area = Screen.FromControl(form).WorkingArea;
				Assert.True(area.Contains(form.Bounds), form.Bounds + " in " + area);
				Assert.Equal(new Size(300, 200), form.Size);

				form.Location = new Point(area.Left + 5, area.Top + 5);
				Assert.True(settings.ReadFrom(form));
				Assert.Equal(form.Location, settings.WindowBounds.Location);
				form.Size = new Size(320, 240);
				Assert.True(settings.ReadFrom(form));
				Assert.Equal(new Size(320, 240), settings.WindowBounds.Size);
			}
			Assert.Throws<ArgumentNullException>(() => new WindowPositionSettings().ApplyTo(null));
			Assert.Throws<ArgumentNullException>(() => new WindowPositionSettings().ReadFrom(null));
		}
	}
}
