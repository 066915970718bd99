/*
 * Shows an object's properties in a properties grid under display names, descriptions and
 * categories taken from resources. GetProperties finds the resources through the value's type
 * attribute and wraps each property that carries ids; properties without ids are kept unchanged.
 * ConvertTo gives the object's own text from the type's display name id. The wrapper changes only
 * the shown texts and passes value access and type information to the original descriptor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Mivotor.Common.Globalization
{
	/// <summary>
	/// A type converter that shows an object's properties with the display names, descriptions and
	/// categories given by their <see cref="GlobalizedPropertyAttribute"/> ids in the resources that
	/// the object's <see cref="GlobalizedTypeAttribute"/> names.
	/// </summary>
	public class PropertiesDeluxeTypeConverter : ExpandableObjectConverter
	{
		/// <inheritdoc/>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the grid call GetProperties below when the object is expanded.
			return true;
		}

		/// <inheritdoc/>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			ResourceManager resources = GetResources(value.GetType());
			// Without resources no id can be resolved, so the framework's descriptors are returned
			// as they are.
			if (resources == null)
				return properties;

			// The new array keeps the order of the original collection, so properties appear in
			// the same sequence.
			var globalized = new PropertyDescriptor[properties.Count];
			for (int i = 0; i < properties.Count; i++)
			{
				// The attribute comes from the descriptor's own attributes, which also include the
				// inherited attributes that this attribute type allows.
				var ids = (GlobalizedPropertyAttribute)properties[i].Attributes[typeof(GlobalizedPropertyAttribute)];
				globalized[i] = ids == null ? properties[i] : new GlobalizedPropertyDescriptor(properties[i], ids, resources);
			}
			// The second argument makes the returned collection read-only.
			return new PropertyDescriptorCollection(globalized, true);
		}

		/// <inheritdoc/>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				var type = (GlobalizedTypeAttribute)TypeDescriptor.GetAttributes(value)[typeof(GlobalizedTypeAttribute)];
				// Without a display name id the object's text comes from the base converter.
				if (type != null && type.DisplayNameId != null)
					return GetResources(value.GetType()).GetString(type.DisplayNameId, culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// The resources named by the type's GlobalizedType attribute, or null when it has none.
		/// </summary>
		private static ResourceManager GetResources(Type type)
		{
			var attribute = (GlobalizedTypeAttribute)TypeDescriptor.GetAttributes(type)[typeof(GlobalizedTypeAttribute)];
			if (attribute == null || attribute.BaseName == null)
				return null;
			// A new manager is made on each call, and the base name is resolved in the assembly of
			// the given type, not in the assembly of the class that declared the attribute.
			return new ResourceManager(attribute.BaseName, type.Assembly);
		}

		/// <summary>
		/// A property shown under its localized name, description and category; everything else is
		/// passed to the original descriptor.
		/// </summary>
		private sealed class GlobalizedPropertyDescriptor : PropertyDescriptor
		{
			private readonly PropertyDescriptor m_Inner;
			private readonly GlobalizedPropertyAttribute m_Ids;
			private readonly ResourceManager m_Resources;

			public GlobalizedPropertyDescriptor(PropertyDescriptor inner, GlobalizedPropertyAttribute ids, ResourceManager resources)
				: base(inner)
			{
				m_Inner = inner;
				m_Ids = ids;
				m_Resources = resources;
			}

			private string Localized(string id, string fallback)
			{
				// GetString uses the current UI culture; a null id or a missing resource gives
				// null, and then the original text is shown, e.g. an unknown CategoryId keeps the
				// inner Category.
				string text = id == null ? null : m_Resources.GetString(id);
				return text ?? fallback;
			}

			public override string DisplayName
			{
				get { return Localized(m_Ids.DisplayNameId, m_Inner.DisplayName); }
			}

			public override string Description
			{
				get { return Localized(m_Ids.DescriptionId, m_Inner.Description); }
			}

			public override string Category
			{
				get { return Localized(m_Ids.CategoryId, m_Inner.Category); }
			}

			public override Type ComponentType
			{
				get { return m_Inner.ComponentType; }
			}

			public override bool IsReadOnly
			{
				get { return m_Inner.IsReadOnly; }
			}

			public override Type PropertyType
			{
				get { return m_Inner.PropertyType; }
			}

			public override bool CanResetValue(object component)
			{
				return m_Inner.CanResetValue(component);
			}

			/// <summary>
			/// Values are read and written through the inner descriptor, so editing works as
			/// without the wrapper.
			/// </summary>
			public override object GetValue(object component)
			{
				return m_Inner.GetValue(component);
			}

			public override void ResetValue(object component)
			{
				m_Inner.ResetValue(component);
			}

			public override void SetValue(object component, object value)
			{
				m_Inner.SetValue(component, value);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return m_Inner.ShouldSerializeValue(component);
			}
		}
	}
}
