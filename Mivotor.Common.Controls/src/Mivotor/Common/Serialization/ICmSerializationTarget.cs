using System.Drawing;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Receives named values; each value becomes a child of the target, in written order.
	/// </summary>
	public interface ICmSerializationTarget
	{
		/// <summary>
		/// Gets the conditions defined by the creator of the target.
		/// </summary>
		CmSerializationConditions Conditions { get; }

		/// <summary>
		/// Adds a named child target.
		/// </summary>
		ICmSerializationTarget AddSubTarget( string name );

		/// <summary>
		/// Writes a boolean value.
		/// </summary>
		void WriteBoolean( string name, bool value );

		/// <summary>
		/// Writes a color value.
		/// </summary>
		void WriteColor( string name, Color value );

		/// <summary>
		/// Writes an integer value.
		/// </summary>
		void WriteInteger( string name, int value );

		/// <summary>
		/// Writes a string value, which may be null.
		/// </summary>
		void WriteString( string name, string value );

		/// <summary>
		/// Writes an object: an <see cref="ICmSerializable"/>, a <see cref="CmDataContractAttribute"/> object, a list,
		/// a simple value or null.
		/// </summary>
		void WriteObject( string name, object value );
	}
}
