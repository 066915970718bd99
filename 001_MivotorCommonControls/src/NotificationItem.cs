using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A message of an IMultiMessageBarController, as GetMessage returns it.
	/// </summary>
	public class NotificationItem
	{
		/// <summary>
		/// NotificationItem ctor.
		/// </summary>
		public NotificationItem(Guid messageId, string message, MessageImportance importance)
		{
			MessageId = messageId;
			Message = message;
			Importance = importance;
		}

		/// <summary> The id AddMessage returned for the message </summary>
		public Guid MessageId { get; private set; }

		/// <summary> The message text </summary>
		public string Message { get; private set; }

		/// <summary> The message importance </summary>
		public MessageImportance Importance { get; private set; }
	}
}
