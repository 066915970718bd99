using System.ComponentModel;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Keeps the subscribers of an <see cref="INotifyPropertyChanged.PropertyChanged"/> event and raises it.
	/// </summary>
	public class PropertyChangeManager
	{
		private PropertyChangedEventHandler m_Handlers;

		/// <summary>
		/// Subscribes <paramref name="handler"/>.
		/// </summary>
		public void Add(PropertyChangedEventHandler handler)
		{
			m_Handlers += handler;
		}

		/// <summary>
		/// Unsubscribes <paramref name="handler"/>.
		/// </summary>
		public void Remove(PropertyChangedEventHandler handler)
		{
			m_Handlers -= handler;
		}

		/// <summary>
		/// Tells the subscribers that the property <paramref name="propertyName"/> of <paramref name="sender"/> changed.
		/// </summary>
		public void RaiseEvent(string propertyName, object sender)
		{
			RaiseEvent(new PropertyChangedEventArgs(propertyName), sender);
		}

		/// <summary>
		/// Raises the event with <paramref name="args"/> for <paramref name="sender"/>.
		/// </summary>
		public void RaiseEvent(PropertyChangedEventArgs args, object sender)
		{
			PropertyChangedEventHandler handlers = m_Handlers;
			if (handlers != null)
				handlers(sender, args);
		}
	}
}
