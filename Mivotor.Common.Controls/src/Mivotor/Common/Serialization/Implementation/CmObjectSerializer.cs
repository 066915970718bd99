using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace Mivotor.Common.Serialization.Implementation
{
	/// <summary>
	/// Writes values to XML elements and reads them back. A simple value (number, boolean, string, enum, color, or a
	/// value with a string converter) is the element's text. A list is one "Item" child per entry. Any other object
	/// has its <see cref="CmDataMemberAttribute"/> members as children, then what its
	/// <see cref="ICmSerializable.WriteTo"/> writes, then its kept extension data. A null value has the attribute
	/// null="true"; a value whose type differs from the declared one has its type name in the attribute "type".
	/// </summary>
	internal static class CmObjectSerializer
	{
		private const string NullAttribute = "null";
		private const string TypeAttribute = "type";
		private const string ItemElement = "Item";

		#region Data members

		/// <summary>
		/// A field or property marked with <see cref="CmDataMemberAttribute"/>.
		/// </summary>
		private sealed class DataMember
		{
			public FieldInfo Field;
			public PropertyInfo Property;
			public CmDataMemberAttribute Attribute;
			public string Name;
			public Type Type;
			public Type ItemType;

			public object GetValue( object owner )
			{
				return Field != null ? Field.GetValue( owner ) : Property.GetValue( owner, null );
			}

			public void SetValue( object owner, object value )
			{
				if (Field != null)
				{
					Field.SetValue( owner, value );
				}
				else if (Property.CanWrite)
				{
					Property.SetValue( owner, value, null );
				}
			}
		}

		/// <summary>
		/// Gets the members of a type and its bases, public or private, each name once (the most derived wins).
		/// </summary>
		private static DataMember[] GetMembers( Type type )
		{
			List<DataMember> members = new List<DataMember>();
			HashSet<string> names = new HashSet<string>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type level = type; level != null && level != typeof( object ); level = level.BaseType)
			{
				List<MemberInfo> levelMembers = new List<MemberInfo>( level.GetFields( flags ) );
				levelMembers.AddRange( level.GetProperties( flags ) );
				List<DataMember> found = new List<DataMember>();
				foreach (MemberInfo member in levelMembers)
				{
					CmDataMemberAttribute attribute = (CmDataMemberAttribute)Attribute.GetCustomAttribute( member, typeof( CmDataMemberAttribute ), false );
					PropertyInfo property = member as PropertyInfo;
					if (attribute == null || (property != null && property.GetIndexParameters().Length > 0))
					{
						continue;
					}
					DataMember dataMember = new DataMember();
					dataMember.Field = member as FieldInfo;
					dataMember.Property = property;
					dataMember.Attribute = attribute;
					dataMember.Name = string.IsNullOrEmpty( attribute.MemberName ) ? member.Name : attribute.MemberName;
					dataMember.Type = attribute.SerializationType
						?? (dataMember.Field != null ? dataMember.Field.FieldType : property.PropertyType);
					dataMember.ItemType = IsList( dataMember.Type ) ? (attribute.KnownType ?? GetItemType( dataMember.Type )) : null;
					if (names.Add( dataMember.Name ))
					{
						found.Add( dataMember );
					}
				}
				// Members of a base class come first.
				members.InsertRange( 0, found );
			}
			return members.ToArray();
		}

		private static bool IsActive( DataMember member, CmSerializationContext context )
		{
			return string.IsNullOrEmpty( member.Attribute.Condition )
				|| context.Conditions.GetDefinedValue( member.Attribute.Condition ) != null;
		}

		#endregion

		#region Types

		/// <summary>
		/// Gets the contract attribute of the type (or of a base), or null.
		/// </summary>
		internal static CmDataContractAttribute GetContract( Type type )
		{
			return (CmDataContractAttribute)Attribute.GetCustomAttribute( type, typeof( CmDataContractAttribute ), true );
		}

		/// <summary>
		/// Whether the type is a list that is written entry by entry (not a contract nor an ICmSerializable).
		/// </summary>
		private static bool IsList( Type type )
		{
			if (GetContract( type ) != null || typeof( ICmSerializable ).IsAssignableFrom( type ) || type.IsArray)
			{
				return false;
			}
			return typeof( IList ).IsAssignableFrom( type )
				|| (type.IsGenericType && type.GetGenericTypeDefinition() == typeof( IList<> ));
		}

		private static Type GetItemType( Type listType )
		{
			if (listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof( IList<> ))
			{
				return listType.GetGenericArguments()[0];
			}
			foreach (Type implemented in listType.GetInterfaces())
			{
				if (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == typeof( IList<> ))
				{
					return implemented.GetGenericArguments()[0];
				}
			}
			return typeof( object );
		}

		/// <summary>
		/// Whether values of the type are written as text.
		/// </summary>
		private static bool IsSimple( Type type )
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof( string ) || type == typeof( decimal ) || type == typeof( Color ))
			{
				return true;
			}
			if (type.IsInterface || type == typeof( object ) || GetContract( type ) != null
				|| typeof( ICmSerializable ).IsAssignableFrom( type ) || typeof( IEnumerable ).IsAssignableFrom( type ))
			{
				return false;
			}
			TypeConverter converter = TypeDescriptor.GetConverter( type );
			return converter.CanConvertTo( typeof( string ) ) && converter.CanConvertFrom( typeof( string ) );
		}

		private static object CreateInstance( Type type, Type itemType )
		{
			if ((type.IsInterface || type.IsAbstract) && IsList( type ))
			{
				type = typeof( List<> ).MakeGenericType( itemType ?? GetItemType( type ) );
			}
			if (type.IsValueType)
			{
				return Activator.CreateInstance( type );
			}
			ConstructorInfo constructor = type.GetConstructor( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, Type.EmptyTypes, null );
			// A class without a parameterless constructor is created empty; its members are then read.
			return constructor != null ? constructor.Invoke( null ) : FormatterServices.GetUninitializedObject( type );
		}

		#endregion

		#region Text

		/// <summary>
		/// Converts a simple value to its text, culture-invariant.
		/// </summary>
		internal static string ToText( object value )
		{
			if (value is string)
			{
				return (string)value;
			}
			if (value is bool)
			{
				return XmlConvert.ToString( (bool)value );
			}
			if (value is double)
			{
				return XmlConvert.ToString( (double)value );
			}
			if (value is float)
			{
				return XmlConvert.ToString( (float)value );
			}
			if (value is Enum)
			{
				return value.ToString();
			}
			if (value is Color)
			{
				Color color = (Color)value;
				if (color.IsEmpty)
				{
					return string.Empty;
				}
				return color.IsNamedColor ? color.Name : "#" + color.ToArgb().ToString( "X8", CultureInfo.InvariantCulture );
			}
			if (value.GetType().IsPrimitive || value is decimal)
			{
				return Convert.ToString( value, CultureInfo.InvariantCulture );
			}
			return TypeDescriptor.GetConverter( value.GetType() ).ConvertToInvariantString( value );
		}

		/// <summary>
		/// Converts text written by <see cref="ToText"/> back to a value of the type.
		/// </summary>
		internal static object Parse( string text, Type type )
		{
			if (type == typeof( string ))
			{
				return text;
			}
			if (type == typeof( bool ))
			{
				return XmlConvert.ToBoolean( text );
			}
			if (type == typeof( double ))
			{
				return XmlConvert.ToDouble( text );
			}
			if (type == typeof( float ))
			{
				return XmlConvert.ToSingle( text );
			}
			if (type.IsEnum)
			{
				return Enum.Parse( type, text.Trim() );
			}
			if (type == typeof( Color ))
			{
				text = text.Trim();
				if (text.Length == 0)
				{
					return Color.Empty;
				}
				return text[0] == '#'
					? Color.FromArgb( int.Parse( text.Substring( 1 ), NumberStyles.HexNumber, CultureInfo.InvariantCulture ) )
					: Color.FromName( text );
			}
			if (type.IsPrimitive || type == typeof( decimal ))
			{
				return Convert.ChangeType( text.Trim(), type, CultureInfo.InvariantCulture );
			}
			return TypeDescriptor.GetConverter( type ).ConvertFromInvariantString( text );
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes a value into an element.
		/// </summary>
		/// <param name="element">The element, already added, that receives the value.</param>
		/// <param name="value">The value; may be null.</param>
		/// <param name="declaredType">The type the reader will expect; null when the reader supplies it.</param>
		/// <param name="itemType">The entry type when the value is a list; null to take it from the list.</param>
		/// <param name="context">The writer's context.</param>
		internal static void Write( XmlElement element, object value, Type declaredType, Type itemType, CmSerializationContext context )
		{
			if (value == null)
			{
				element.SetAttribute( NullAttribute, "true" );
				return;
			}
			Type type = value.GetType();
			ICmExtensibleDataObject extensible = value as ICmExtensibleDataObject;
			CmExtensionDataObject extensionData = extensible != null ? extensible.ExtensionData : null;
			if (declaredType != null && type != declaredType)
			{
				// A stand-in for an unknown type writes the type name it was read with.
				element.SetAttribute( TypeAttribute, (extensionData != null ? extensionData.UnknownTypeName : null) ?? type.FullName );
			}
			if (IsSimple( type ))
			{
				element.InnerText = ToText( value );
				return;
			}

			XmlSerializationTarget target = new XmlSerializationTarget( element, context );
			bool isContract = GetContract( type ) != null;
			if (isContract)
			{
				foreach (DataMember member in GetMembers( type ))
				{
					if (IsActive( member, context ))
					{
						Write( target.AddElement( member.Name ), member.GetValue( value ), member.Type, member.ItemType, context );
					}
				}
			}
			ICmSerializable serializable = value as ICmSerializable;
			if (serializable != null)
			{
				serializable.WriteTo( target );
			}
			else if (!isContract && value is IList)
			{
				Type entryType = itemType ?? GetItemType( type );
				foreach (object item in (IList)value)
				{
					Write( target.AddElement( ItemElement ), item, entryType, null, context );
				}
			}
			if (extensionData != null)
			{
				// Kept elements are written again, unless the object now writes a value of that name itself.
				foreach (XmlElement kept in extensionData.Elements)
				{
					if (element[kept.Name] == null)
					{
						element.AppendChild( element.OwnerDocument.ImportNode( kept, true ) );
					}
				}
			}
		}

		#endregion

		#region Reading

		/// <summary>
		/// Reads a value from an element.
		/// </summary>
		/// <param name="element">The element written by <see cref="Write"/>.</param>
		/// <param name="declaredType">The expected type.</param>
		/// <param name="existing">An object to fill when it is of the written type; otherwise a new one is made. Lists are
		/// always made new.</param>
		/// <param name="itemType">The entry type when the value is a list; null to take it from the list type.</param>
		/// <param name="unknownAs">The type made for a value (or list entry) whose written type is not found; null to
		/// fail.</param>
		/// <param name="context">The reader's context.</param>
		/// <returns>The value read; null when null was written.</returns>
		internal static object Read( XmlElement element, Type declaredType, object existing, Type itemType, Type unknownAs,
			CmSerializationContext context )
		{
			if (element.GetAttribute( NullAttribute ) == "true")
			{
				return null;
			}
			Type type = declaredType;
			string unknownTypeName = null;
			string typeName = element.GetAttribute( TypeAttribute );
			if (typeName.Length > 0)
			{
				Type writtenType = context.ResolveType( typeName );
				if (writtenType != null)
				{
					type = writtenType;
				}
				else if (unknownAs != null)
				{
					type = unknownAs;
					unknownTypeName = typeName;
				}
				else
				{
					throw new SerializationException( "Unknown serialized type: " + typeName );
				}
			}
			if (IsSimple( type ))
			{
				return Parse( element.InnerText, type );
			}

			bool isList = IsList( type );
			object value = !isList && existing != null && type.IsInstanceOfType( existing ) ? existing : CreateInstance( type, itemType );
			type = value.GetType();
			context.AddKnownType( type );

			XmlSerializationSource source = new XmlSerializationSource( element, context );
			bool isContract = GetContract( type ) != null;
			if (isContract)
			{
				foreach (DataMember member in GetMembers( type ))
				{
					if (!IsActive( member, context ))
					{
						continue;
					}
					XmlElement memberElement = source.Take( member.Name, member.Attribute.IsRequired );
					if (memberElement == null)
					{
						continue;
					}
					context.AddKnownType( member.Attribute.KnownType );
					object current = member.Field != null || member.Property.CanRead ? member.GetValue( value ) : null;
					object memberValue = Read( memberElement, member.Type, current, member.ItemType,
						member.Attribute.SerializeUnknownTypeAs, context );
					if (!ReferenceEquals( memberValue, current ))
					{
						member.SetValue( value, memberValue );
					}
				}
			}
			ICmSerializable serializable = value as ICmSerializable;
			if (serializable != null)
			{
				serializable.ReadFrom( source );
			}
			else if (isList)
			{
				IList list = (IList)value;
				Type entryType = itemType ?? GetItemType( type );
				foreach (XmlElement itemElement in source.TakeAll())
				{
					list.Add( Read( itemElement, entryType, null, null, unknownAs, context ) );
				}
			}
			ICmExtensibleDataObject extensible = value as ICmExtensibleDataObject;
			if (extensible != null)
			{
				extensible.ExtensionData = new CmExtensionDataObject( source.GetUnread(), unknownTypeName );
			}
			return value;
		}

		#endregion
	}
}
