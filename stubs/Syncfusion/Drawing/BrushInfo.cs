// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Drawing
{
	/// <summary>
	/// A two-colour gradient description that can fill a rectangle.
	/// </summary>
	public class BrushInfo
	{
		private readonly GradientStyle m_Style;
		private readonly Color m_ForeColor;
		private readonly Color m_BackColor;

		/// <summary>
		/// Creates a gradient from <paramref name="foreColor"/> to <paramref name="backColor"/>.
		/// </summary>
		public BrushInfo(GradientStyle style, Color foreColor, Color backColor)
		{
			m_Style = style;
			m_ForeColor = foreColor;
			m_BackColor = backColor;
		}

		/// <summary>
		/// Fills <paramref name="bounds"/> with this gradient.
		/// </summary>
		internal void Fill(Graphics g, Rectangle bounds)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			if (m_Style == GradientStyle.None)
			{
				using (Brush solid = new SolidBrush(m_ForeColor))
				{
					g.FillRectangle(solid, bounds);
				}
				return;
			}
			LinearGradientMode mode = m_Style == GradientStyle.Horizontal ? LinearGradientMode.Horizontal
				: m_Style == GradientStyle.Vertical ? LinearGradientMode.Vertical
				: m_Style == GradientStyle.ForwardDiagonal ? LinearGradientMode.ForwardDiagonal
				: LinearGradientMode.BackwardDiagonal;
			using (Brush brush = new LinearGradientBrush(bounds, m_ForeColor, m_BackColor, mode))
			{
				g.FillRectangle(brush, bounds);
			}
		}
	}
}
