using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// IMultiMessageBarController.NotificationLinkClicked event data.
	/// </summary>
	public class NotificationLinkClickedEventArgs : EventArgs
	{
	}
}
