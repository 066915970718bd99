// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Drawing
{
	/// <summary>
	/// Direction of a two-colour gradient.
	/// </summary>
	public enum GradientStyle
	{
		/// <summary>Solid fill with the first colour.</summary>
		None = 0,
		/// <summary>Left to right.</summary>
		Horizontal = 1,
		/// <summary>Top to bottom.</summary>
		Vertical = 2,
		/// <summary>Top left to bottom right.</summary>
		ForwardDiagonal = 3,
		/// <summary>Top right to bottom left.</summary>
		BackwardDiagonal = 4
	}
}
