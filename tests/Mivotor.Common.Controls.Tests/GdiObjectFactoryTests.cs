using System.Drawing;
using System.Drawing.Drawing2D;

using Mivotor.Common.Plotting.Geometry;
using Mivotor.Common.Plotting.Model;
using Mivotor.Common.Plotting.Views.Gdi;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Own helper rules: plotting styles turned into GDI brushes, unit-square mapping and dash types.
	/// </summary>
	public class GdiObjectFactoryTests
	{
		private static Bitmap Fill(LinearGradientDirection direction)
		{
			Bitmap bitmap = new Bitmap(100, 50);
			using (Brush brush = GdiObjectFactory.CreateBrush(new LinearGradientBrushStyle(direction, new[] { Color.Red, Color.Blue })))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				float[] before = ((LinearGradientBrush)brush).Transform.Elements;
				using (new BrushTransformScope(brush, new Rectangle2D(0, 0, 100, 50)))
				{
					graphics.FillRectangle(brush, 0, 0, 100, 50);
				}
				Assert.Equal(before, ((LinearGradientBrush)brush).Transform.Elements);
			}
			return bitmap;
		}

		private static bool IsRedish(Color c)
		{
			return c.R > 200 && c.B < 60;
		}

		private static bool IsBluish(Color c)
		{
			return c.B > 200 && c.R < 60;
		}

		[Fact]
		public void GradientBrushRunsInItsDirectionAcrossTheRectangle()
		{
			using (Bitmap vertical = Fill(LinearGradientDirection.Vertical))
			{
				Assert.True(IsRedish(vertical.GetPixel(50, 1)));
				Assert.True(IsBluish(vertical.GetPixel(50, 48)));
				Assert.Equal(vertical.GetPixel(2, 25), vertical.GetPixel(97, 25));
			}
			using (Bitmap horizontal = Fill(LinearGradientDirection.Horizontal))
			{
				Assert.True(IsRedish(horizontal.GetPixel(1, 25)));
				Assert.True(IsBluish(horizontal.GetPixel(98, 25)));
				Assert.Equal(horizontal.GetPixel(50, 2), horizontal.GetPixel(50, 47));
			}
			using (Brush solid = GdiObjectFactory.CreateBrush(new SolidBrushStyle(Color.Green)))
			{
				Assert.Equal(Color.Green, ((SolidBrush)solid).Color);
			}
		}

		[Fact]
		public void MapsUnitSquareOntoRectangleAndConvertsDashTypes()
		{
			Matrix2D mapping = Matrix2D.CreateMapping(Rectangle2D.UnitSquare, new Rectangle2D(10, 20, 100, 50));
			PointF[] points = { new PointF(0, 0), new PointF(1, 1) };
			using (Matrix matrix = mapping.ToMatrix())
			{
				matrix.TransformPoints(points);
			}
			Assert.Equal(new PointF(10, 20), points[0]);
			Assert.Equal(new PointF(110, 70), points[1]);
			Assert.False(Matrix2D.CreateMapping(new Rectangle2D(0, 0, 0, 0), Rectangle2D.UnitSquare).IsFinite);

			foreach (DashType type in new[] { DashType.Solid, DashType.Dash, DashType.Dot, DashType.DashDot, DashType.DashDotDot })
			{
				Assert.Equal(type, type.ConvertToDashStyle().ConvertToDashType());
			}
			Assert.Equal(DashStyle.Dash, DashType.Dash.ConvertToDashStyle());
			Assert.Equal(DashStyle.Solid, DashType.UnknownEnumValue.ConvertToDashStyle());
			Assert.Equal(DashType.UnknownEnumValue, DashStyle.Custom.ConvertToDashType());
		}
	}
}
