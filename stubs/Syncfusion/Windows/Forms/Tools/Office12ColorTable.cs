// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Office 12 colours for tool strips and menus. One managed table is shared; UpdateColors
	/// derives the table's own colours from a base colour.
	/// </summary>
	public class Office12ColorTable : ProfessionalColorTable
	{
		private static Office12ColorTable m_managedColors;
		private Color m_BaseColor = Color.FromArgb(165, 165, 165);

		private void UpdateColors(Color baseColor)
		{
			m_BaseColor = baseColor;
		}

		private Color Shade(float amount)
		{
			Color to = amount < 0 ? Color.Black : Color.White;
			float a = amount < 0 ? -amount : amount;
			return Color.FromArgb((int)(m_BaseColor.R + (to.R - m_BaseColor.R) * a), (int)(m_BaseColor.G + (to.G - m_BaseColor.G) * a), (int)(m_BaseColor.B + (to.B - m_BaseColor.B) * a));
		}

		/// <summary>Gets the border colour of a check.</summary>
		public virtual Color CheckBorder { get { return Shade(-0.3f); } }
		/// <summary>Gets the colour of a pressed menu button.</summary>
		public virtual Color MenuButtonPressed { get { return Shade(-0.1f); } }
		/// <summary>Gets the highlight of a pressed menu button.</summary>
		public virtual Color MenuButtonPressedHighlight { get { return Shade(0.2f); } }
		/// <summary>Gets the colour of a selected menu button.</summary>
		public virtual Color MenuButtonSelected { get { return Shade(0.4f); } }
		/// <summary>Gets the highlight of a selected menu button.</summary>
		public virtual Color MenuButtonSelectedHighlight { get { return Shade(0.6f); } }
		/// <summary>Gets the text colour of a ribbon tab.</summary>
		public virtual Color RibbonTabText { get { return Shade(-0.7f); } }
		/// <summary>Gets the start colour of a selected inactive button.</summary>
		public virtual Color SelectedButtonInActiveBegin { get { return Shade(0.7f); } }
		/// <summary>Gets the end colour of a selected inactive button.</summary>
		public virtual Color SelectedButtonInActiveEnd { get { return Shade(0.5f); } }
	}
}
