// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A numeric up-down with a visual style and colour scheme kept as state.
	/// </summary>
	public class NumericUpDownExt : NumericUpDown
	{
		private Office2007Theme m_ColorScheme = Office2007Theme.Default;
		private VisualStyle m_VisualStyle;

		/// <summary>Sets the Office 2007 colour scheme.</summary>
		public Office2007Theme ColorScheme
		{
			set { m_ColorScheme = value; Invalidate(); }
		}

		/// <summary>Sets the visual style.</summary>
		public VisualStyle VisualStyle
		{
			set { m_VisualStyle = value; Invalidate(); }
		}
	}
}
