// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Syncfusion.Windows.Forms.Tools.Design
{
	/// <summary>
	/// Converter of TabControlAdv.TabStyle: converts the style names (the library's) from text to
	/// renderer types and lists them.
	/// </summary>
	public class TabStyleConverter : TypeConverter
	{
		private static readonly Dictionary<string, Type> s_Styles = new Dictionary<string, Type>
		{
			{ "2D Style", typeof(TabRenderer2D) },
			{ "3D Style", typeof(TabRenderer3D) },
			{ "One Note Style", typeof(OneNoteStyleRenderer) },
			{ "VS 2008 Style", typeof(TabRendererVS2008) },
			{ "Internet Explorer 7 Style", typeof(TabRendererIE7) },
		};

		/// <summary>Gets whether <paramref name="sourceType"/> converts: text does.</summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>Converts a style name to its renderer type.</summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Type style;
			return value is string && s_Styles.TryGetValue((string)value, out style) ? style : base.ConvertFrom(context, culture, value);
		}

		/// <summary>Gets true: the style names are listed.</summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>Gets the style names.</summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new List<string>(s_Styles.Keys));
		}
	}
}
