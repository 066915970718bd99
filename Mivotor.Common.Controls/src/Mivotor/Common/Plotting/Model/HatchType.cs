namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// The hatch pattern of a fill.
	/// </summary>
	public enum HatchType
	{
		/// <summary>Not a valid pattern; never offered for choice.</summary>
		UnknownEnumValue,
		/// <summary>No hatching.</summary>
		NoHatch,
		/// <summary>Horizontal lines.</summary>
		Horizontal,
		/// <summary>Vertical lines.</summary>
		Vertical,
		/// <summary>Lines from top left to bottom right.</summary>
		ForwardDiagonal,
		/// <summary>Lines from top right to bottom left.</summary>
		BackwardDiagonal,
		/// <summary>Horizontal and vertical lines.</summary>
		Cross,
		/// <summary>Both diagonals.</summary>
		DiagonalCross
	}
}
