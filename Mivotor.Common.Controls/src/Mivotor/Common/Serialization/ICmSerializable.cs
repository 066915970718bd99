namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// An object that writes and reads its own state.
	/// </summary>
	public interface ICmSerializable
	{
		/// <summary>
		/// Reads the object's state from the source.
		/// </summary>
		void ReadFrom( ICmSerializationSource source );

		/// <summary>
		/// Writes the object's state to the target.
		/// </summary>
		void WriteTo( ICmSerializationTarget target );
	}
}
