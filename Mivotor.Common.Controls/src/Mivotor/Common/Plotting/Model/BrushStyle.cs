namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// How an area is filled. The kinds are <see cref="SolidBrushStyle"/> and <see cref="LinearGradientBrushStyle"/>.
	/// </summary>
	public abstract class BrushStyle
	{
	}
}
