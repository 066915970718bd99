using System.Xml;
using Mivotor.Common.Serialization.Implementation;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Writes values and objects into a new <see cref="System.Xml.XmlDocument"/>; each value written to
	/// <see cref="Target"/> becomes an element of the document.
	/// </summary>
	public class CmDataWriter
	{
		private readonly XmlDocument m_XmlDocument = new XmlDocument();
		private readonly ICmSerializationTarget m_Target;

		/// <summary>
		/// Initializes a new instance with an empty document.
		/// </summary>
		public CmDataWriter()
		{
			m_Target = new XmlSerializationTarget( m_XmlDocument, new CmSerializationContext() );
		}

		/// <summary>
		/// Gets the target that writes into the document.
		/// </summary>
		public ICmSerializationTarget Target
		{
			get { return m_Target; }
		}

		/// <summary>
		/// Gets the document written.
		/// </summary>
		public XmlDocument XmlDocument
		{
			get { return m_XmlDocument; }
		}
	}
}
