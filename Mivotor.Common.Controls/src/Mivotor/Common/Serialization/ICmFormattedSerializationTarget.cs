namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Receives a human-readable dump of label and value pairs.
	/// </summary>
	public interface ICmFormattedSerializationTarget
	{
		/// <summary>
		/// Gets the conditions defined by the creator of the target.
		/// </summary>
		CmSerializationConditions Conditions { get; }

		/// <summary>
		/// Writes a label and its formatted value.
		/// </summary>
		void WriteProperty( string displayName, string value );

		/// <summary>
		/// Writes a labelled object with its formatted value and identifier.
		/// </summary>
		void WriteObject( string displayName, string value, string id );

		/// <summary>
		/// Starts a labelled sub-object.
		/// </summary>
		void AddSubObject( string displayName, string id );

		/// <summary>
		/// Writes a label with a yes or no value.
		/// </summary>
		void WriteYesNo( string displayName, bool value );
	}
}
