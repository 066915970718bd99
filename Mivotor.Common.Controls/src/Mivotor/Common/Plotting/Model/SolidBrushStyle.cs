using System.Drawing;

namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// A fill of one colour.
	/// </summary>
	public class SolidBrushStyle : BrushStyle
	{
		private readonly Color m_Color;

		/// <summary>
		/// Creates the style of colour <paramref name="color"/>.
		/// </summary>
		public SolidBrushStyle(Color color)
		{
			m_Color = color;
		}

		/// <summary>
		/// The fill colour.
		/// </summary>
		public Color Color
		{
			get { return m_Color; }
		}
	}
}
