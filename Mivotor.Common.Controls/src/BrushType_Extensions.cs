using System.ComponentModel;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Extension methods for BrushType
	/// </summary>
	public static class BrushType_Extensions
	{
		/// <summary>
		/// Returns a localized string for a BrushType
		/// </summary>
		/// <param name="brushType">BrushType</param>
		/// <returns>Localized string for the given BrushType</returns>
		public static string ToLocalizedString( this BrushType brushType )
		{
			// The text comes from whatever TypeConverter is attached to BrushType, so localisation
			// depends on that converter.
			TypeConverter converter = TypeDescriptor.GetConverter( typeof (BrushType) );
			return converter.ConvertToString(brushType);
		}
	}
}
