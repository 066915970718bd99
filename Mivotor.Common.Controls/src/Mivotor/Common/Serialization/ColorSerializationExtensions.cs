using System.Drawing;
using Mivotor.Common.Serialization.Implementation;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Formatting extensions for the human-readable serialization.
	/// </summary>
	public static class ColorSerializationExtensions
	{
		/// <summary>
		/// Formats the color as <see cref="FormattedSerializationHelper.FormatColor"/> does.
		/// </summary>
		public static string ToFormattedSerializationString( this Color color )
		{
			return FormattedSerializationHelper.FormatColor( color );
		}
	}
}
