using System;
using System.ComponentModel;
using System.Globalization;

namespace Mivotor.Common.Controls.PlotControls
{
	/// <summary>
	/// Converts a <see cref="ChromeleonColor"/> to and from the text of
	/// <see cref="LocalizedChromeleonColorConverter"/>; an empty text is the empty colour.
	/// </summary>
	public class ChromeleonColorConverter : TypeConverter
	{
		/// <summary>
		/// Text can be converted.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Reads a colour name or RGB form; bad text throws a FormatException.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}
			if (text.Trim().Length == 0)
			{
				return new ChromeleonColor(System.Drawing.Color.Empty);
			}
			return new ChromeleonColor(LocalizedChromeleonColorConverter.ColorFromString(text));
		}

		/// <summary>
		/// Writes the colour's localized name or RGB form.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ChromeleonColor)
			{
				return LocalizedChromeleonColorConverter.ColorToString(((ChromeleonColor)value).Color, true);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
