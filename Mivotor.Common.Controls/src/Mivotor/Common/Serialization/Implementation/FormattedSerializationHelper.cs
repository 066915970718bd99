using System.Drawing;
using System.Globalization;
using System.Text;

namespace Mivotor.Common.Serialization.Implementation
{
	/// <summary>
	/// Formats values for the human-readable (formatted) serialization.
	/// </summary>
	public static class FormattedSerializationHelper
	{
		/// <summary>
		/// Formats a color: "empty" for <see cref="Color.Empty"/>, the name of a named color, otherwise its hex value
		/// (#RRGGBB, or #AARRGGBB when not opaque).
		/// </summary>
		public static string FormatColor( Color color )
		{
			if (color.IsEmpty)
			{
				return "empty";
			}
			if (color.IsNamedColor)
			{
				return color.Name;
			}
			return color.A == 255
				? string.Format( CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B )
				: string.Format( CultureInfo.InvariantCulture, "#{0:X8}", color.ToArgb() );
		}

		/// <summary>
		/// Formats a font as its name, its size in points and its styles, for example "Arial; 10pt; Bold, Italic";
		/// "empty" for null.
		/// </summary>
		public static string FormatFont( Font font )
		{
			if (font == null)
			{
				return "empty";
			}
			StringBuilder sb = new StringBuilder();
			sb.Append( font.Name );
			sb.Append( "; " );
			sb.Append( font.SizeInPoints.ToString( CultureInfo.CurrentCulture ) );
			sb.Append( "pt" );
			if (font.Style != FontStyle.Regular)
			{
				sb.Append( "; " );
				sb.Append( font.Style.ToString() );
			}
			return sb.ToString();
		}
	}
}
