using System;
using System.Globalization;
using System.Xml;

namespace Mivotor.Common.Serialization.Cm6Legacy
{
	/// <summary>
	/// Reads the named values of a legacy CM6 node: an attribute of the node, or else a child element of that name.
	/// An absent or empty value gives 0, false or null.
	/// </summary>
	public static class ReadXmlUtilities
	{
		/// <summary>
		/// Reads an integer value; 0 when absent.
		/// </summary>
		public static int GetInt( XmlNode node, string name )
		{
			string text = GetString( node, name );
			return string.IsNullOrEmpty( text ) ? 0 : int.Parse( text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Reads a boolean value, written as true/false or as a number (non-zero is true); false when absent.
		/// </summary>
		public static bool GetBool( XmlNode node, string name )
		{
			string text = GetString( node, name );
			if (string.IsNullOrEmpty( text ))
			{
				return false;
			}
			text = text.Trim();
			int number;
			if (int.TryParse( text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number ))
			{
				return number != 0;
			}
			return bool.Parse( text );
		}

		/// <summary>
		/// Reads a byte value; 0 when absent.
		/// </summary>
		public static byte GetByte( XmlNode node, string name )
		{
			string text = GetString( node, name );
			return string.IsNullOrEmpty( text ) ? (byte)0 : byte.Parse( text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Reads a string value; null when absent.
		/// </summary>
		public static string GetString( XmlNode node, string name )
		{
			XmlAttribute attribute = node.Attributes != null ? node.Attributes[name] : null;
			if (attribute != null)
			{
				return attribute.Value;
			}
			XmlNode child = node[name];
			return child != null ? child.InnerText : null;
		}
	}
}
