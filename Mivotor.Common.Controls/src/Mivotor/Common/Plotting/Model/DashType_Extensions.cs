using System.Drawing.Drawing2D;

namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// Conversions between <see cref="DashType"/> and GDI+ dash styles.
	/// </summary>
	public static class DashType_Extensions
	{
		/// <summary>
		/// The GDI+ dash style of <paramref name="dashType"/>; <see cref="DashType.UnknownEnumValue"/> draws solid.
		/// </summary>
		public static DashStyle ConvertToDashStyle(this DashType dashType)
		{
			switch (dashType)
			{
				case DashType.Dash:
					return DashStyle.Dash;
				case DashType.Dot:
					return DashStyle.Dot;
				case DashType.DashDot:
					return DashStyle.DashDot;
				case DashType.DashDotDot:
					return DashStyle.DashDotDot;
				default:
					return DashStyle.Solid;
			}
		}

		/// <summary>
		/// The dash type of <paramref name="dashStyle"/>; a custom GDI+ pattern has none and gives
		/// <see cref="DashType.UnknownEnumValue"/>.
		/// </summary>
		public static DashType ConvertToDashType(this DashStyle dashStyle)
		{
			switch (dashStyle)
			{
				case DashStyle.Solid:
					return DashType.Solid;
				case DashStyle.Dash:
					return DashType.Dash;
				case DashStyle.Dot:
					return DashType.Dot;
				case DashStyle.DashDot:
					return DashType.DashDot;
				case DashStyle.DashDotDot:
					return DashType.DashDotDot;
				default:
					return DashType.UnknownEnumValue;
			}
		}
	}
}
