using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// IMultiMessageBarController.NotificationLinkClicked event data: the message whose link was clicked.
	/// </summary>
	public class NotificationLinkClickedEventArgs : EventArgs
	{
		/// <summary>
		/// NotificationLinkClickedEventArgs ctor.
		/// </summary>
		public NotificationLinkClickedEventArgs(Guid messageId)
		{
			MessageId = messageId;
		}

		/// <summary> The id of the message whose link was clicked </summary>
		public Guid MessageId { get; private set; }
	}
}
