using System;
using System.Xml;
using Mivotor.Common.Serialization.Implementation;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Reads values and objects from an <see cref="System.Xml.XmlDocument"/> written by <see cref="CmDataWriter"/>.
	/// </summary>
	public class CmDataReader
	{
		private readonly ICmSerializationSource m_Source;

		/// <summary>
		/// Initializes a new instance over the document.
		/// </summary>
		/// <param name="xmlDocument">The document to read.</param>
		/// <param name="knownRootTypes">Types (with the known types their contracts name) that written type names are
		/// looked up among first.</param>
		public CmDataReader( XmlDocument xmlDocument, Type[] knownRootTypes )
		{
			CmSerializationContext context = new CmSerializationContext();
			if (knownRootTypes != null)
			{
				foreach (Type type in knownRootTypes)
				{
					context.AddKnownType( type );
				}
			}
			m_Source = new XmlSerializationSource( xmlDocument, context );
		}

		/// <summary>
		/// Gets the source that reads the document.
		/// </summary>
		public ICmSerializationSource Source
		{
			get { return m_Source; }
		}
	}
}
