using System.Collections.Generic;
using System.Drawing;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Gives back named values written to an <see cref="ICmSerializationTarget"/>. A missing value makes a read
	/// return false (or null) unless <c>throwUnlessFound</c> is true, in which case
	/// <see cref="MissingSerializationValueException"/> is thrown.
	/// </summary>
	public interface ICmSerializationSource
	{
		/// <summary>
		/// Gets the conditions defined by the creator of the source.
		/// </summary>
		CmSerializationConditions Conditions { get; }

		/// <summary>
		/// Gets the name of this source.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets all child sources in written order, including several of the same name.
		/// </summary>
		IEnumerable<ICmSerializationSource> SubSources { get; }

		/// <summary>
		/// Gets the first child source of the name, or null when absent.
		/// </summary>
		ICmSerializationSource GetSubSource( string name, bool throwUnlessFound );

		/// <summary>
		/// Reads a boolean value.
		/// </summary>
		bool ReadBoolean( string name, out bool value, bool throwUnlessFound );

		/// <summary>
		/// Reads a color value.
		/// </summary>
		bool ReadColor( string name, out Color value, bool throwUnlessFound );

		/// <summary>
		/// Reads an integer value.
		/// </summary>
		bool ReadInteger( string name, out int value, bool throwUnlessFound );

		/// <summary>
		/// Reads a string value.
		/// </summary>
		bool ReadString( string name, out string value, bool throwUnlessFound );

		/// <summary>
		/// Creates an object of type T (or of its written type) and reads it; null when null was written or the
		/// value is absent.
		/// </summary>
		T ReadKnownObject<T>( string name, bool throwUnlessFound );

		/// <summary>
		/// Reads into an existing object.
		/// </summary>
		void ReadObject<T>( string name, T value, bool throwUnlessFound );
	}
}
