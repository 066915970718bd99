using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Mivotor.Common.Plotting.Geometry;

namespace Mivotor.Common.Plotting.Views.Gdi
{
	/// <summary>
	/// Maps a brush made by <see cref="GdiObjectFactory"/> (which spans the unit square) onto a
	/// rectangle until the scope is disposed, and then gives the brush its transform back. Brushes
	/// without a transform (solid ones) are left as they are.
	/// </summary>
	public sealed class BrushTransformScope : IDisposable
	{
		private LinearGradientBrush m_Brush;
		private Matrix m_OriginalTransform;

		/// <summary>
		/// Maps <paramref name="brush"/> onto <paramref name="rectangle"/>.
		/// </summary>
		public BrushTransformScope(Brush brush, Rectangle2D rectangle)
		{
			m_Brush = brush as LinearGradientBrush;
			if (m_Brush == null)
				return;

			m_OriginalTransform = m_Brush.Transform;
			Matrix2D mapping = Matrix2D.CreateMapping(Rectangle2D.UnitSquare, rectangle);
			if (mapping.IsFinite)
			{
				Matrix transform = m_OriginalTransform.Clone();
				transform.Multiply(mapping.ToMatrix(), MatrixOrder.Append);
				m_Brush.Transform = transform;
			}
		}

		/// <summary>
		/// Gives the brush back the transform it had.
		/// </summary>
		public void Dispose()
		{
			if (m_Brush != null)
			{
				m_Brush.Transform = m_OriginalTransform;
				m_OriginalTransform.Dispose();
				m_Brush = null;
			}
		}
	}
}
