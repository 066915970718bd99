using System;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Thrown when a value that must be present is missing from a serialization source.
	/// </summary>
	public class MissingSerializationValueException : Exception
	{
		/// <summary>
		/// Initializes a new instance for the missing value of the given name.
		/// </summary>
		public MissingSerializationValueException( string name )
			: base( "Missing serialization value: " + name )
		{
		}
	}
}
