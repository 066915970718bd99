namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A message of an IMultiMessageBarController, as GetMessage returns it.
	/// </summary>
	public class NotificationItem
	{
	}
}
