using System.Drawing;

namespace Mivotor.Common.Plotting.Geometry
{
	/// <summary>
	/// An axis-parallel rectangle with double coordinates.
	/// </summary>
	public struct Rectangle2D
	{
		private readonly double m_Left;
		private readonly double m_Top;
		private readonly double m_Width;
		private readonly double m_Height;

		/// <summary>
		/// The square from (0, 0) to (1, 1).
		/// </summary>
		public static readonly Rectangle2D UnitSquare = new Rectangle2D(0, 0, 1, 1);

		/// <summary>
		/// Creates the rectangle with corner (<paramref name="left"/>, <paramref name="top"/>) and the given size.
		/// </summary>
		public Rectangle2D(double left, double top, double width, double height)
		{
			m_Left = left;
			m_Top = top;
			m_Width = width;
			m_Height = height;
		}

		/// <summary>
		/// The smallest x.
		/// </summary>
		public double Left
		{
			get { return m_Left; }
		}

		/// <summary>
		/// The smallest y.
		/// </summary>
		public double Top
		{
			get { return m_Top; }
		}

		/// <summary>
		/// The extent along x.
		/// </summary>
		public double Width
		{
			get { return m_Width; }
		}

		/// <summary>
		/// The extent along y.
		/// </summary>
		public double Height
		{
			get { return m_Height; }
		}

		/// <summary>
		/// The same rectangle in single precision.
		/// </summary>
		public RectangleF ToRectangleF()
		{
			return new RectangleF((float)m_Left, (float)m_Top, (float)m_Width, (float)m_Height);
		}
	}
}
