// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A form in Office 2007 colours.
	/// </summary>
	public class Office2007Form : Form
	{
		private bool m_UseOffice2007SchemeBackColor;

		/// <summary>
		/// Gets or sets whether the back colour comes from the default Office 2007 theme.
		/// </summary>
		public bool UseOffice2007SchemeBackColor
		{
			get { return m_UseOffice2007SchemeBackColor; }
			set
			{
				m_UseOffice2007SchemeBackColor = value;
				if (value)
				{
					BackColor = Office2007Colors.Default.GroupBarClientAreaBackground;
				}
			}
		}
	}
}
