using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// Conversions of <see cref="HatchType"/>.
	/// </summary>
	public static class HatchType_Extensions
	{
		/// <summary>
		/// The GDI+ hatch style of <paramref name="hatchType"/>. <see cref="HatchType.NoHatch"/> and
		/// <see cref="HatchType.UnknownEnumValue"/> have none and throw.
		/// </summary>
		public static HatchStyle ConvertToHatchStyle(this HatchType hatchType)
		{
			switch (hatchType)
			{
				case HatchType.Horizontal:
					return HatchStyle.Horizontal;
				case HatchType.Vertical:
					return HatchStyle.Vertical;
				case HatchType.ForwardDiagonal:
					return HatchStyle.ForwardDiagonal;
				case HatchType.BackwardDiagonal:
					return HatchStyle.BackwardDiagonal;
				case HatchType.Cross:
					return HatchStyle.Cross;
				case HatchType.DiagonalCross:
					return HatchStyle.DiagonalCross;
				default:
					throw EnumHelper.NotSupportedEnumerationValueException(hatchType);
			}
		}

		/// <summary>
		/// The name shown for <paramref name="hatchType"/>: its member name split into words, for
		/// example "Diagonal cross".
		/// </summary>
		public static string ToLocalizedString(this HatchType hatchType)
		{
			string words = Regex.Replace(hatchType.ToString(), "(?<=[a-z])([A-Z])", " $1");
			return words.Substring(0, 1) + words.Substring(1).ToLowerInvariant();
		}
	}
}
