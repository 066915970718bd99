// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A button drawn in the tab strip of a TabControlAdv, right of the tabs.
	/// </summary>
	public class TabPrimitive
	{
		private readonly TabPrimitiveType m_Type;
		private Image m_Image;
		private string m_ToolTip = string.Empty;
		private bool m_Enabled = true;

		/// <summary>
		/// Creates a primitive of <paramref name="type"/>.
		/// </summary>
		public TabPrimitive(TabPrimitiveType type)
		{
			m_Type = type;
		}

		/// <summary>Gets the kind of the primitive.</summary>
		public TabPrimitiveType TabPrimitiveType
		{
			get { return m_Type; }
		}

		/// <summary>Gets the bounds in the tab control.</summary>
		public Rectangle Bounds { get; internal set; }

		/// <summary>Gets the location in the tab control.</summary>
		public Point Location
		{
			get { return Bounds.Location; }
		}

		/// <summary>Gets the state (normal, hot, pressed).</summary>
		public TabPrimitiveState State { get; internal set; }

		/// <summary>Gets or sets whether a click is passed on.</summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>Gets or sets the image.</summary>
		public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>Gets or sets the tool tip.</summary>
		public string ToolTip
		{
			get { return m_ToolTip; }
			set { m_ToolTip = value ?? string.Empty; }
		}

		/// <summary>Fills the background by the state.</summary>
		protected virtual void DrawBackground(Graphics g)
		{
			if (State == TabPrimitiveState.Hot)
			{
				g.FillRectangle(SystemBrushes.ControlLight, Bounds);
			}
			else if (State == TabPrimitiveState.Pressed)
			{
				g.FillRectangle(SystemBrushes.ControlDark, Bounds);
			}
		}

		/// <summary>Draws background, image (or a plus) and border.</summary>
		internal void Draw(Graphics g)
		{
			DrawBackground(g);
			Rectangle r = Bounds;
			if (m_Image != null)
			{
				g.DrawImage(m_Image, r.Left + (r.Width - m_Image.Width) / 2, r.Top + (r.Height - m_Image.Height) / 2, m_Image.Width, m_Image.Height);
			}
			else
			{
				Pen pen = m_Enabled ? SystemPens.ControlText : SystemPens.GrayText;
				g.DrawLine(pen, r.Left + 4, r.Top + r.Height / 2, r.Right - 5, r.Top + r.Height / 2);
				g.DrawLine(pen, r.Left + r.Width / 2, r.Top + 4, r.Left + r.Width / 2, r.Bottom - 5);
			}
			g.DrawRectangle(SystemPens.ControlDark, r.Left, r.Top, r.Width - 1, r.Height - 1);
		}
	}
}
