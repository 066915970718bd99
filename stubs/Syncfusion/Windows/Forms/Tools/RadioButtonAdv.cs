// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A radio button: a click checks it, checking it unchecks the other RadioButtonAdv controls of
	/// the same parent, and each change of Checked raises CheckChanged.
	/// </summary>
	public class RadioButtonAdv : Control, ISupportInitialize
	{
		private bool m_Checked;
		private Color m_MetroColor;
		private Office2007Theme m_Office2007ColorScheme = Office2007Theme.Default;
		private RadioButtonAdvStyle m_Style;
		private bool m_ThemesEnabled;

		/// <summary>
		/// Raised when Checked changes.
		/// </summary>
		public event EventHandler CheckChanged;

		/// <summary>
		/// Creates the radio button.
		/// </summary>
		public RadioButtonAdv()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
			Size = new Size(120, 21);
		}

		/// <summary>Gets or sets whether the button is checked.</summary>
		public bool Checked
		{
			get { return m_Checked; }
			set
			{
				if (m_Checked == value)
				{
					return;
				}
				m_Checked = value;
				if (value && Parent != null)
				{
					foreach (Control sibling in Parent.Controls)
					{
						RadioButtonAdv other = sibling as RadioButtonAdv;
						if (other != null && other != this)
						{
							other.Checked = false;
						}
					}
				}
				Invalidate();
				EventHandler handler = CheckChanged;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Sets the Metro colour.</summary>
		public Color MetroColor
		{
			set { m_MetroColor = value; Invalidate(); }
		}

		/// <summary>Sets the Office 2007 colour scheme.</summary>
		public Office2007Theme Office2007ColorScheme
		{
			set { m_Office2007ColorScheme = value; Invalidate(); }
		}

		/// <summary>Sets the look.</summary>
		public RadioButtonAdvStyle Style
		{
			set { m_Style = value; Invalidate(); }
		}

		/// <summary>Sets whether themes are used.</summary>
		public bool ThemesEnabled
		{
			set { m_ThemesEnabled = value; Invalidate(); }
		}

		/// <summary>Checks the button.</summary>
		protected override void OnClick(EventArgs e)
		{
			Focus();
			Checked = true;
			base.OnClick(e);
		}

		/// <summary>Space checks the button.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				Checked = true;
			}
			base.OnKeyDown(e);
		}

		/// <summary>Repaints the focus cue.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		/// <summary>Repaints the focus cue.</summary>
		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}

		/// <summary>Draws the circle, the check dot and the text.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int size = Math.Min(13, Height - 2);
			Rectangle circle = new Rectangle(1, (Height - size) / 2, size, size);
			g.FillEllipse(Enabled ? SystemBrushes.Window : SystemBrushes.Control, circle);
			g.DrawEllipse(SystemPens.ControlDarkDark, circle);
			if (m_Checked)
			{
				Rectangle dot = Rectangle.Inflate(circle, -3, -3);
				g.FillEllipse(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, dot);
			}
			Rectangle textRect = new Rectangle(circle.Right + 4, 0, Width - circle.Right - 4, Height);
			TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			if (Focused && ShowFocusCues)
			{
				ControlPaint.DrawFocusRectangle(g, textRect);
			}
		}

		/// <summary>Repaints with the new text.</summary>
		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
