using System;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Keeps the subscribers of an <see cref="EventHandler"/> event and raises it.
	/// </summary>
	public class EventManager
	{
		private EventHandler m_Handlers;

		/// <summary>
		/// Subscribes <paramref name="handler"/>.
		/// </summary>
		public void Add(EventHandler handler)
		{
			m_Handlers += handler;
		}

		/// <summary>
		/// Unsubscribes <paramref name="handler"/>.
		/// </summary>
		public void Remove(EventHandler handler)
		{
			m_Handlers -= handler;
		}

		/// <summary>
		/// Raises the event for <paramref name="sender"/> with empty arguments.
		/// </summary>
		public void RaiseEvent(object sender)
		{
			EventHandler handlers = m_Handlers;
			if (handlers != null)
				handlers(sender, EventArgs.Empty);
		}
	}
}
