using System.Drawing.Drawing2D;

namespace Mivotor.Common.Plotting.Geometry
{
	/// <summary>
	/// An affine map of the plane: (x, y) goes to (M11 x + M21 y + OffsetX, M12 x + M22 y + OffsetY).
	/// </summary>
	public struct Matrix2D
	{
		private readonly double m_M11;
		private readonly double m_M12;
		private readonly double m_M21;
		private readonly double m_M22;
		private readonly double m_OffsetX;
		private readonly double m_OffsetY;

		/// <summary>
		/// Creates the map with these elements.
		/// </summary>
		private Matrix2D(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			m_M11 = m11;
			m_M12 = m12;
			m_M21 = m21;
			m_M22 = m22;
			m_OffsetX = offsetX;
			m_OffsetY = offsetY;
		}

		/// <summary>
		/// The map that scales and moves <paramref name="from"/> onto <paramref name="to"/>, corner
		/// onto corner. An empty <paramref name="from"/> gives a map that is not finite.
		/// </summary>
		public static Matrix2D CreateMapping(Rectangle2D from, Rectangle2D to)
		{
			double scaleX = to.Width / from.Width;
			double scaleY = to.Height / from.Height;
			return new Matrix2D(scaleX, 0, 0, scaleY, to.Left - from.Left * scaleX, to.Top - from.Top * scaleY);
		}

		/// <summary>
		/// Whether every element is a finite number.
		/// </summary>
		public bool IsFinite
		{
			get
			{
				return IsFiniteNumber(m_M11) && IsFiniteNumber(m_M12) && IsFiniteNumber(m_M21) && IsFiniteNumber(m_M22)
					&& IsFiniteNumber(m_OffsetX) && IsFiniteNumber(m_OffsetY);
			}
		}

		private static bool IsFiniteNumber(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}

		/// <summary>
		/// The same map as a GDI+ matrix.
		/// </summary>
		public Matrix ToMatrix()
		{
			return new Matrix((float)m_M11, (float)m_M12, (float)m_M21, (float)m_M22, (float)m_OffsetX, (float)m_OffsetY);
		}
	}
}
