// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A colour swatch of a ColorPickerUIAdv.
	/// </summary>
	public class ColorItem
	{
		private readonly Color m_Color;

		/// <summary>
		/// Creates a swatch of <paramref name="color"/> below <paramref name="parent"/>.
		/// </summary>
		public ColorItem(GroupColorItem parent, Color color)
		{
			m_Color = color;
		}

		/// <summary>Gets the colour.</summary>
		public Color Color
		{
			get { return m_Color; }
		}

		/// <summary>Where the swatch was last laid out.</summary>
		internal Rectangle Bounds { get; set; }
	}
}
