/*
 * Manages several messages at once, each identified by the Guid that AddMessage returns. That Guid
 * is the key for ClearMessage, ContainsMessage and GetMessage, and events report user responses
 * and link clicks.
 */
using System;

namespace Mivotor.Common.Controls
{
	public interface IMultiMessageBarController
	{
		event EventHandler<UserResponseEventArgs> UserResponded;
		event EventHandler<NotificationLinkClickedEventArgs> NotificationLinkClicked;
		Guid AddMessage(string message);
		Guid AddMessage(string message, MessageImportance importance);
		bool ClearMessage(Guid messageId);
		bool ContainsMessage(Guid messageId);
		bool ContainsMessage(string message);
		NotificationItem GetMessage(Guid messageId);
	}
}
