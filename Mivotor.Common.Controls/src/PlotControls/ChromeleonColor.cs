/*
 * Wraps a System.Drawing.Color in a value type that carries a TypeConverter and defines equality
 * by the wrapped color.
 */
using System.Drawing;
using System.ComponentModel;

namespace Mivotor.Common.Controls.PlotControls
{
	[TypeConverter(typeof(ChromeleonColorConverter))]
	public struct ChromeleonColor
	{
		public ChromeleonColor(Color color)
		{
			m_Color = color;
		}

		public Color Color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		#region Overrides
		public override bool Equals(object obj)
		{
			if (obj is ChromeleonColor)
			{
				ChromeleonColor other = (ChromeleonColor)obj;
				// Color equality also compares the color's name and known-color state, so
				// Color.Red and an ARGB-built red with the same channels count as unequal.
				return m_Color == other.Color;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return m_Color.GetHashCode();
		}

		public static bool operator ==(ChromeleonColor left, ChromeleonColor right)
		{
			return left.Color == right.Color;
		}

		public static bool operator !=(ChromeleonColor left, ChromeleonColor right)
		{
			return !(left == right);
		}
		#endregion

		private Color m_Color;
	}
}
