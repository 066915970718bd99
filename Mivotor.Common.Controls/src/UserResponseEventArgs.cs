using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// IMultiMessageBarController.UserResponded event data.
	/// </summary>
	public class UserResponseEventArgs : EventArgs
	{
	}
}
