using System;

namespace Mivotor.Common.Controls.ProgressControls
{
	/// <summary>
	/// EventArgs for the StatusTextChanged-event
	/// </summary>
	public class StatusTextChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new value of the Line2 property
		/// </summary>
		public string Status
		{
			get;
			private set;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StatusTextChangedEventArgs"/> class
		/// </summary>
		/// <param name="status">The new value of the Line2 property</param>
		public StatusTextChangedEventArgs(string status)
		{
			// Only the status text is stored; this class does not check it for null.
			Status = status;
		}
	}
}
