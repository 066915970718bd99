namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Wraps an enum value as a serializable object; the value is written by name.
	/// </summary>
	[CmDataContract]
	public class EnumSerializationAdapter<T> where T : struct
	{
		[CmDataMember( MemberName = "Value" )]
		private T m_Value;

		/// <summary>
		/// Initializes a new instance holding the default value.
		/// </summary>
		public EnumSerializationAdapter()
		{
		}

		/// <summary>
		/// Initializes a new instance holding the given value.
		/// </summary>
		public EnumSerializationAdapter( T value )
		{
			m_Value = value;
		}

		/// <summary>
		/// Gets or sets the wrapped value.
		/// </summary>
		public T Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
	}
}
