namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// The conditions defined by the creator of a serialization target or source, shared by all its sub-targets and
	/// sub-sources.
	/// </summary>
	public sealed class CmSerializationConditions
	{
		/// <summary>
		/// Gets the value of a condition, or null when it is not defined; the serializations of this library define none.
		/// </summary>
		public object GetDefinedValue( string conditionName )
		{
			return null;
		}
	}
}
