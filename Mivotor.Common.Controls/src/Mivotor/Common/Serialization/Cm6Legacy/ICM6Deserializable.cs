using System.Xml;

namespace Mivotor.Common.Serialization.Cm6Legacy
{
	/// <summary>
	/// An object that reads itself from the legacy CM6 XML.
	/// </summary>
	public interface ICM6Deserializable
	{
		/// <summary>
		/// Reads the object from a legacy node.
		/// </summary>
		void ReadXml( XmlNode node );
	}
}
