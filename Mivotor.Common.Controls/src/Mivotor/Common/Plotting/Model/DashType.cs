namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// The dash pattern of a line.
	/// </summary>
	public enum DashType
	{
		/// <summary>Not a valid pattern; never offered for choice.</summary>
		UnknownEnumValue,
		/// <summary>A solid line.</summary>
		Solid,
		/// <summary>Dashes.</summary>
		Dash,
		/// <summary>Dots.</summary>
		Dot,
		/// <summary>Dash, dot.</summary>
		DashDot,
		/// <summary>Dash, dot, dot.</summary>
		DashDotDot
	}
}
