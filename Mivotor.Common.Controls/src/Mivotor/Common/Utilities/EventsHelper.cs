using System;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Raises events whose handler fields may be null.
	/// </summary>
	public static class EventsHelper
	{
		/// <summary>
		/// Calls each subscriber of <paramref name="handler"/> in turn; does nothing when it is null.
		/// </summary>
		public static void Fire(EventHandler handler, object sender, EventArgs e)
		{
			if (handler == null)
				return;
			foreach (EventHandler single in handler.GetInvocationList())
			{
				single(sender, e);
			}
		}

		/// <summary>
		/// Calls each subscriber of <paramref name="handler"/> in turn; does nothing when it is null.
		/// </summary>
		public static void Fire<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
		{
			if (handler == null)
				return;
			foreach (EventHandler<T> single in handler.GetInvocationList())
			{
				single(sender, e);
			}
		}
	}
}
