// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A panel filled with a gradient and framed by a border.
	/// </summary>
	public class GradientPanel : Panel, ISupportInitialize
	{
		private BrushInfo m_BackgroundColor;
		private Border3DStyle m_Border3DStyle = Border3DStyle.Sunken;
		private Color m_BorderColor = SystemColors.ControlDark;

		/// <summary>
		/// Creates the panel.
		/// </summary>
		public GradientPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		/// <summary>Sets the gradient that fills the panel.</summary>
		public BrushInfo BackgroundColor
		{
			set { m_BackgroundColor = value; Invalidate(); }
		}

		/// <summary>Sets the 3D style of the border (drawn with BorderStyle Fixed3D).</summary>
		public Border3DStyle Border3DStyle
		{
			set { m_Border3DStyle = value; Invalidate(); }
		}

		/// <summary>Sets the colour of the border (drawn with BorderStyle FixedSingle).</summary>
		public Color BorderColor
		{
			set { m_BorderColor = value; Invalidate(); }
		}

		/// <summary>Fills the gradient and draws the border.</summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (m_BackgroundColor == null)
			{
				base.OnPaintBackground(e);
			}
			else
			{
				m_BackgroundColor.Fill(e.Graphics, ClientRectangle);
			}
			if (BorderStyle == BorderStyle.FixedSingle)
			{
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, m_BorderColor, ButtonBorderStyle.Solid);
			}
			else if (BorderStyle == BorderStyle.Fixed3D)
			{
				ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, m_Border3DStyle);
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
