using System;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Event arguments that carry one value.
	/// </summary>
	public class DataEventArgs<T> : EventArgs
	{
		private readonly T m_Data;

		/// <summary>
		/// Creates the arguments for <paramref name="data"/>.
		/// </summary>
		public DataEventArgs(T data)
		{
			m_Data = data;
		}

		/// <summary>
		/// The value the event carries.
		/// </summary>
		public T Data
		{
			get { return m_Data; }
		}
	}
}
