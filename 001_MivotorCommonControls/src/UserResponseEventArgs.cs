using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// IMultiMessageBarController.UserResponded event data: which message the user answered, and how.
	/// </summary>
	public class UserResponseEventArgs : EventArgs
	{
		/// <summary>
		/// UserResponseEventArgs ctor.
		/// </summary>
		public UserResponseEventArgs(Guid messageId, DialogResult response)
		{
			MessageId = messageId;
			Response = response;
		}

		/// <summary> The id of the answered message </summary>
		public Guid MessageId { get; private set; }

		/// <summary> The button the user chose </summary>
		public DialogResult Response { get; private set; }
	}
}
