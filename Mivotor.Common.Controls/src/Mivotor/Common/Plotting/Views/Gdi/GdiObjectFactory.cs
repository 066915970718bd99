using System.Drawing;
using System.Drawing.Drawing2D;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Plotting.Views.Gdi
{
	/// <summary>
	/// Creates GDI+ objects for plotting styles.
	/// </summary>
	public static class GdiObjectFactory
	{
		/// <summary>
		/// A new brush for <paramref name="style"/>: a <see cref="SolidBrush"/> for a
		/// <see cref="SolidBrushStyle"/>, a <see cref="LinearGradientBrush"/> for a
		/// <see cref="LinearGradientBrushStyle"/>. A gradient brush spans the unit square; a
		/// <see cref="BrushTransformScope"/> maps it onto the area to fill. The caller disposes the brush.
		/// </summary>
		public static Brush CreateBrush(BrushStyle style)
		{
			var solid = style as SolidBrushStyle;
			if (solid != null)
				return new SolidBrush(solid.Color);

			var gradient = (LinearGradientBrushStyle)style;
			PointF start, end;
			switch (gradient.GradientDirection)
			{
				case LinearGradientDirection.Vertical:
					start = new PointF(0, 0);
					end = new PointF(0, 1);
					break;
				case LinearGradientDirection.Diagonal45:
					start = new PointF(0, 0);
					end = new PointF(1, 1);
					break;
				case LinearGradientDirection.Diagonal135:
					start = new PointF(1, 0);
					end = new PointF(0, 1);
					break;
				default:
					start = new PointF(0, 0);
					end = new PointF(1, 0);
					break;
			}

			Color[] colors = gradient.Colors;
			var brush = new LinearGradientBrush(start, end, colors[0], colors[colors.Length - 1]);
			if (colors.Length > 2)
			{
				// The colours are spread evenly from 0 to 1.
				var positions = new float[colors.Length];
				for (int i = 0; i < colors.Length; i++)
					positions[i] = (float)i / (colors.Length - 1);
				brush.InterpolationColors = new ColorBlend { Colors = colors, Positions = positions };
			}
			return brush;
		}
	}
}
