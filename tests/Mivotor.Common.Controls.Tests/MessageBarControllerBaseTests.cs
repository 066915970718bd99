/*
 * Tests that MessageBarControllerBase raises PropertyChanged once per property, with its name,
 * when a value really changes, and stays silent when the same value is set again. The derived
 * Controller only records the result passed to HandleResponse.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The message bar controller and its change notifications.
	/// </summary>
	public class MessageBarControllerBaseTests
	{
		private class Controller : MessageBarControllerBase
		{
			public DialogResult Response;

			public override void HandleResponse(DialogResult result)
			{
				Response = result;
			}
		}

		[Fact]
		public void NotifiesEachRealChangeOnce()
		{
			Controller controller = new Controller();
			List<string> changes = new List<string>();
			controller.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

			controller.Message = "Disk full";
			controller.Visible = true;
			controller.Buttons = MessageBoxButtons.YesNo;
			controller.Importance = MessageImportance.Urgent;
			controller.Enabled = false;
			controller.HelpButtonVisible = true;
			// The names arrive in the order the setters ran, one each.
			Assert.Equal(new[] { "Message", "Visible", "Buttons", "Importance", "Enabled", "HelpButtonVisible" }, changes);

			changes.Clear();
			// Setting the same values a second time must raise nothing.
			controller.Message = "Disk full";
			controller.Visible = true;
			controller.Buttons = MessageBoxButtons.YesNo;
			controller.Importance = MessageImportance.Urgent;
			controller.Enabled = false;
			controller.HelpButtonVisible = true;
			Assert.Empty(changes);

			controller.HandleResponse(DialogResult.Yes);
			Assert.Equal(DialogResult.Yes, controller.Response);
		}
	}
}
