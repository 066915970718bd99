using System;
using System.ComponentModel;
using System.Globalization;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Helpers for enum values.
	/// </summary>
	public static class EnumHelper
	{
		/// <summary>
		/// The value of <paramref name="enumType"/> whose converter string is <paramref name="text"/>:
		/// the inverse of <c>TypeDescriptor.GetConverter(enumType).ConvertToString</c>.
		/// </summary>
		public static Enum GetEnumValue(string text, Type enumType)
		{
			return (Enum)TypeDescriptor.GetConverter(enumType).ConvertFromString(text);
		}

		/// <summary>
		/// The exception to throw when code meets an enum value it does not handle.
		/// </summary>
		public static Exception NotSupportedEnumerationValueException(Enum value)
		{
			return new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
				"The value {0} of enumeration {1} is not supported.", value, value.GetType().FullName));
		}
	}
}
