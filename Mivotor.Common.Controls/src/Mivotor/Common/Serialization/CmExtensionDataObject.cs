using System.Collections.Generic;
using System.Xml;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Holds the elements of an object that a read did not consume, filled and written back by the framework.
	/// </summary>
	public sealed class CmExtensionDataObject
	{
		private readonly List<XmlElement> m_Elements;
		private readonly string m_UnknownTypeName;

		internal CmExtensionDataObject( List<XmlElement> elements, string unknownTypeName )
		{
			m_Elements = elements;
			m_UnknownTypeName = unknownTypeName;
		}

		/// <summary>
		/// The elements not consumed by the read, in their written order.
		/// </summary>
		internal List<XmlElement> Elements
		{
			get { return m_Elements; }
		}

		/// <summary>
		/// The written type name when the object stands in for a type that could not be found; otherwise null.
		/// </summary>
		internal string UnknownTypeName
		{
			get { return m_UnknownTypeName; }
		}
	}
}
