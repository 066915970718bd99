namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// An object that writes a human-readable description of itself.
	/// </summary>
	public interface ICmFormattedSerializable
	{
		/// <summary>
		/// Writes label and value pairs to the target.
		/// </summary>
		void WriteTo( ICmFormattedSerializationTarget target );
	}
}
