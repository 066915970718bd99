using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Mivotor.Common.Serialization.Implementation
{
	/// <summary>
	/// A serialization source over an XML node. A value is the first child element of its name; the elements that
	/// were read are remembered, so that the others can be kept as extension data.
	/// </summary>
	internal sealed class XmlSerializationSource : ICmSerializationSource
	{
		private readonly XmlNode m_Node;
		private readonly CmSerializationContext m_Context;
		private readonly HashSet<XmlNode> m_Read = new HashSet<XmlNode>();

		public XmlSerializationSource( XmlNode node, CmSerializationContext context )
		{
			m_Node = node;
			m_Context = context;
		}

		/// <summary>
		/// Gets the conditions of the reader.
		/// </summary>
		public CmSerializationConditions Conditions
		{
			get { return m_Context.Conditions; }
		}

		/// <summary>
		/// Gets the element name of the source; empty for a whole document.
		/// </summary>
		public string Name
		{
			get { return m_Node is XmlElement ? XmlConvert.DecodeName( m_Node.LocalName ) : string.Empty; }
		}

		/// <summary>
		/// Gets the child sources in written order.
		/// </summary>
		public IEnumerable<ICmSerializationSource> SubSources
		{
			get
			{
				List<ICmSerializationSource> sources = new List<ICmSerializationSource>();
				foreach (XmlElement element in TakeAll())
				{
					sources.Add( new XmlSerializationSource( element, m_Context ) );
				}
				return sources;
			}
		}

		/// <summary>
		/// Finds the first child element of the name and marks it read; null, or an exception, when absent.
		/// </summary>
		internal XmlElement Take( string name, bool throwUnlessFound )
		{
			string localName = XmlConvert.EncodeLocalName( name );
			foreach (XmlNode child in m_Node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element != null && element.LocalName == localName)
				{
					m_Read.Add( element );
					return element;
				}
			}
			if (throwUnlessFound)
			{
				throw new MissingSerializationValueException( name );
			}
			return null;
		}

		/// <summary>
		/// Gets all child elements in written order and marks them read.
		/// </summary>
		internal List<XmlElement> TakeAll()
		{
			List<XmlElement> elements = new List<XmlElement>();
			foreach (XmlNode child in m_Node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element != null)
				{
					m_Read.Add( element );
					elements.Add( element );
				}
			}
			return elements;
		}

		/// <summary>
		/// Gets the child elements that were not read, in written order.
		/// </summary>
		internal List<XmlElement> GetUnread()
		{
			List<XmlElement> elements = new List<XmlElement>();
			foreach (XmlNode child in m_Node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element != null && !m_Read.Contains( element ))
				{
					elements.Add( element );
				}
			}
			return elements;
		}

		public ICmSerializationSource GetSubSource( string name, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			return element == null ? null : new XmlSerializationSource( element, m_Context );
		}

		public bool ReadBoolean( string name, out bool value, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			value = element != null && XmlConvert.ToBoolean( element.InnerText );
			return element != null;
		}

		public bool ReadColor( string name, out Color value, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			value = element == null ? Color.Empty : (Color)CmObjectSerializer.Parse( element.InnerText, typeof( Color ) );
			return element != null;
		}

		public bool ReadInteger( string name, out int value, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			value = element == null ? 0 : XmlConvert.ToInt32( element.InnerText );
			return element != null;
		}

		public bool ReadString( string name, out string value, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			value = element == null ? null : (string)CmObjectSerializer.Read( element, typeof( string ), null, null, null, m_Context );
			return element != null;
		}

		public T ReadKnownObject<T>( string name, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			if (element == null)
			{
				return default( T );
			}
			m_Context.AddKnownType( typeof( T ) );
			return (T)CmObjectSerializer.Read( element, typeof( T ), null, null, null, m_Context );
		}

		public void ReadObject<T>( string name, T value, bool throwUnlessFound )
		{
			XmlElement element = Take( name, throwUnlessFound );
			if (element != null && value != null)
			{
				CmObjectSerializer.Read( element, value.GetType(), value, null, null, m_Context );
			}
		}
	}
}
