namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// The direction of a linear gradient, on screen (y grows downwards). The angles are measured
	/// clockwise from the positive x axis.
	/// </summary>
	public enum LinearGradientDirection
	{
		/// <summary>No direction given.</summary>
		NotSpecified,
		/// <summary>Left to right (0 degrees).</summary>
		Horizontal,
		/// <summary>Top to bottom (90 degrees).</summary>
		Vertical,
		/// <summary>Top left to bottom right (45 degrees).</summary>
		Diagonal45,
		/// <summary>Top right to bottom left (135 degrees).</summary>
		Diagonal135
	}
}
