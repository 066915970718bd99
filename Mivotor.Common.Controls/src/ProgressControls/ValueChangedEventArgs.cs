using System;

namespace Mivotor.Common.Controls.ProgressControls
{
	/// <summary>
	/// EventArgs for the ValueChanged-event
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new value of the Value property
		/// </summary>
		public int Value
		{
			get;
			private set;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ValueChangedEventArgs"/> class
		/// </summary>
		/// <param name="value">The new value of the Value property</param>
		public ValueChangedEventArgs(int value)
		{
			// Only the value is stored; no range check is done here.
			Value = value;
		}
	}
}
