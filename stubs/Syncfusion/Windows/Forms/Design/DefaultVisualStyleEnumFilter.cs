// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Design
{
	/// <summary>
	/// Converter of a VisualStyle property.
	/// </summary>
	public class DefaultVisualStyleEnumFilter : EnumConverter
	{
		/// <summary>
		/// Creates the converter for <paramref name="type"/>.
		/// </summary>
		public DefaultVisualStyleEnumFilter(Type type)
			: base(type)
		{
		}
	}
}
