using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// An enum converter whose strings are the <see cref="DescriptionAttribute"/> texts (usually
	/// <see cref="ResourceDescriptionAttribute"/>) of the enum's fields, and which turns those
	/// texts back into values. Fields without a description use their names.
	/// </summary>
	public class EnumDescriptionConverter : EnumConverter
	{
		/// <summary>
		/// Creates the converter for <paramref name="type"/>.
		/// </summary>
		public EnumDescriptionConverter(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// The description of a field, or null when it has none.
		/// </summary>
		private static string GetDescription(FieldInfo field)
		{
			var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
			return attribute == null ? null : attribute.Description;
		}

		/// <inheritdoc/>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
			{
				string name = Enum.GetName(EnumType, value);
				if (name != null)
				{
					string description = GetDescription(EnumType.GetField(name));
					if (description != null)
						return description;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <inheritdoc/>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text != null)
			{
				foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (GetDescription(field) == text)
						return field.GetValue(null);
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
