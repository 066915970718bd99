using System.Drawing;

namespace Mivotor.Common.Plotting.Model
{
	/// <summary>
	/// How a line is drawn: colour, width and dash pattern.
	/// </summary>
	public class PenStyle
	{
		private readonly Color m_Color;
		private readonly float m_Width;
		private readonly DashType m_DashType;

		/// <summary>
		/// Creates the style.
		/// </summary>
		public PenStyle(Color color, float width, DashType dashType)
		{
			m_Color = color;
			m_Width = width;
			m_DashType = dashType;
		}

		/// <summary>
		/// The line colour.
		/// </summary>
		public Color Color
		{
			get { return m_Color; }
		}

		/// <summary>
		/// The line width, in the unit of whoever made the style.
		/// </summary>
		public float Width
		{
			get { return m_Width; }
		}

		/// <summary>
		/// The dash pattern.
		/// </summary>
		public DashType DashType
		{
			get { return m_DashType; }
		}
	}
}
