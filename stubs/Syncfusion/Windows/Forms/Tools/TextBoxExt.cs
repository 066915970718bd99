// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A text box with a border colour, a corner radius and images at its near and far ends, kept
	/// as state.
	/// </summary>
	public class TextBoxExt : TextBox
	{
		private Color m_BorderColor = SystemColors.ControlDark;
		private int m_CornerRadius;
		private Image m_NearImage;
		private Image m_FarImage;

		/// <summary>Gets or sets the border colour.</summary>
		public Color BorderColor
		{
			get { return m_BorderColor; }
			set { m_BorderColor = value; Invalidate(); }
		}

		/// <summary>Gets or sets the corner radius.</summary>
		public int CornerRadius
		{
			get { return m_CornerRadius; }
			set { m_CornerRadius = value; Invalidate(); }
		}

		/// <summary>Gets or sets the image at the near end.</summary>
		public Image NearImage
		{
			get { return m_NearImage; }
			set { m_NearImage = value; Invalidate(); }
		}

		/// <summary>Gets or sets the image at the far end.</summary>
		public Image FarImage
		{
			get { return m_FarImage; }
			set { m_FarImage = value; Invalidate(); }
		}
	}
}
