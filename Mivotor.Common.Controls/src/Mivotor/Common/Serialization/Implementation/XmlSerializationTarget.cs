using System.Drawing;
using System.Xml;

namespace Mivotor.Common.Serialization.Implementation
{
	/// <summary>
	/// A serialization target over an XML node: each written value is a child element, in written order.
	/// </summary>
	internal sealed class XmlSerializationTarget : ICmSerializationTarget
	{
		private readonly XmlNode m_Node;
		private readonly CmSerializationContext m_Context;

		public XmlSerializationTarget( XmlNode node, CmSerializationContext context )
		{
			m_Node = node;
			m_Context = context;
		}

		/// <summary>
		/// Gets the conditions of the writer.
		/// </summary>
		public CmSerializationConditions Conditions
		{
			get { return m_Context.Conditions; }
		}

		/// <summary>
		/// Appends a child element of the name.
		/// </summary>
		internal XmlElement AddElement( string name )
		{
			XmlDocument document = m_Node as XmlDocument ?? m_Node.OwnerDocument;
			XmlElement element = document.CreateElement( XmlConvert.EncodeLocalName( name ) );
			m_Node.AppendChild( element );
			return element;
		}

		public ICmSerializationTarget AddSubTarget( string name )
		{
			return new XmlSerializationTarget( AddElement( name ), m_Context );
		}

		public void WriteBoolean( string name, bool value )
		{
			AddElement( name ).InnerText = XmlConvert.ToString( value );
		}

		public void WriteColor( string name, Color value )
		{
			AddElement( name ).InnerText = CmObjectSerializer.ToText( value );
		}

		public void WriteInteger( string name, int value )
		{
			AddElement( name ).InnerText = XmlConvert.ToString( value );
		}

		public void WriteString( string name, string value )
		{
			CmObjectSerializer.Write( AddElement( name ), value, typeof( string ), null, m_Context );
		}

		public void WriteObject( string name, object value )
		{
			CmObjectSerializer.Write( AddElement( name ), value, null, null, m_Context );
		}
	}
}
