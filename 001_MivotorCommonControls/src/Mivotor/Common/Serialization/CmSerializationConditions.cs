using System.Collections.Generic;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// The conditions defined by the creator of a serialization target or source, shared by all its sub-targets and
	/// sub-sources.
	/// </summary>
	public sealed class CmSerializationConditions
	{
		private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		/// <summary>
		/// Defines a condition with a value; a null value removes it.
		/// </summary>
		public void DefineValue( string conditionName, object value )
		{
			if (value == null)
			{
				m_Values.Remove( conditionName );
			}
			else
			{
				m_Values[conditionName] = value;
			}
		}

		/// <summary>
		/// Gets the value of a condition, or null when it is not defined.
		/// </summary>
		public object GetDefinedValue( string conditionName )
		{
			object value;
			return m_Values.TryGetValue( conditionName, out value ) ? value : null;
		}
	}
}
