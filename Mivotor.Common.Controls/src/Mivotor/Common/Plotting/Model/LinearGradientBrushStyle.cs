using System.Drawing;

namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// A fill that blends evenly spaced colours along a direction.
	/// </summary>
	public class LinearGradientBrushStyle : BrushStyle
	{
		private readonly LinearGradientDirection m_GradientDirection;
		private readonly Color[] m_Colors;

		/// <summary>
		/// Creates the style that runs in <paramref name="gradientDirection"/> from the first of
		/// <paramref name="colors"/> to the last.
		/// </summary>
		public LinearGradientBrushStyle(LinearGradientDirection gradientDirection, Color[] colors)
		{
			m_GradientDirection = gradientDirection;
			m_Colors = colors;
		}

		/// <summary>
		/// The direction the colours run in.
		/// </summary>
		public LinearGradientDirection GradientDirection
		{
			get { return m_GradientDirection; }
		}

		/// <summary>
		/// The colours, from the start of the gradient to its end.
		/// </summary>
		public Color[] Colors
		{
			get { return m_Colors; }
		}
	}
}
