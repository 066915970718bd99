// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A button that keeps its display state (hover, pressed) in State, optionally as a push
	/// button that stays pressed until clicked again. Drawn plainly.
	/// </summary>
	public class ButtonAdv : Button
	{
		private ButtonAdvState m_State = ButtonAdvState.Normal;
		private ButtonAppearance m_Appearance;
		private Office2007Theme m_Office2007ColorScheme = Office2007Theme.Default;
		private bool m_KeepFocusRectangle = true;
		private bool m_PushButton;
		private bool m_ResetStateOnLostFocus = true;
		private bool m_UseVisualStyle;

		#region Properties

		/// <summary>Sets the look of the button.</summary>
		public ButtonAppearance Appearance
		{
			set { m_Appearance = value; Invalidate(); }
		}

		/// <summary>Gets or sets whether the focus rectangle is drawn while focused.</summary>
		public bool KeepFocusRectangle
		{
			get { return m_KeepFocusRectangle; }
			set { m_KeepFocusRectangle = value; Invalidate(); }
		}

		/// <summary>Gets or sets the Office 2007 colour theme.</summary>
		public Office2007Theme Office2007ColorScheme
		{
			get { return m_Office2007ColorScheme; }
			set { m_Office2007ColorScheme = value; Invalidate(); }
		}

		/// <summary>Sets whether a click toggles the pressed state.</summary>
		public bool PushButton
		{
			set { m_PushButton = value; }
		}

		/// <summary>Sets whether losing the focus resets the state to Normal.</summary>
		public bool ResetStateOnLostFocus
		{
			set { m_ResetStateOnLostFocus = value; }
		}

		/// <summary>Gets or sets the display state; a change repaints the button.</summary>
		public ButtonAdvState State
		{
			get { return m_State; }
			set
			{
				if (m_State != value)
				{
					m_State = value;
					Invalidate();
				}
			}
		}

		/// <summary>Sets whether the visual style is used.</summary>
		public bool UseVisualStyle
		{
			set { m_UseVisualStyle = value; Invalidate(); }
		}

		#endregion

		#region State tracking

		/// <summary>Marks the button hovered.</summary>
		protected override void OnMouseEnter(System.EventArgs e)
		{
			State |= ButtonAdvState.MouseOver;
			base.OnMouseEnter(e);
		}

		/// <summary>Clears the hover mark.</summary>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			State &= ~ButtonAdvState.MouseOver;
			base.OnMouseLeave(e);
		}

		/// <summary>Shows the button pressed while the left button is down.</summary>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			if (!m_PushButton && mevent.Button == MouseButtons.Left)
			{
				State |= ButtonAdvState.Pressed;
			}
			base.OnMouseDown(mevent);
		}

		/// <summary>Releases the pressed look.</summary>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			if (!m_PushButton && mevent.Button == MouseButtons.Left)
			{
				State &= ~ButtonAdvState.Pressed;
			}
			base.OnMouseUp(mevent);
		}

		/// <summary>Toggles the pressed state of a push button, then raises Click.</summary>
		protected override void OnClick(System.EventArgs e)
		{
			if (m_PushButton)
			{
				State ^= ButtonAdvState.Pressed;
			}
			base.OnClick(e);
		}

		/// <summary>Resets the state when ResetStateOnLostFocus is set.</summary>
		protected override void OnLostFocus(System.EventArgs e)
		{
			if (m_ResetStateOnLostFocus && !m_PushButton)
			{
				State = ButtonAdvState.Normal;
			}
			base.OnLostFocus(e);
		}

		#endregion

		/// <summary>Draws background, image, text and border by the state.</summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			Graphics g = pevent.Graphics;
			Rectangle r = ClientRectangle;
			Color back = (m_State & ButtonAdvState.Pressed) != 0 ? SystemColors.ControlDark
				: (m_State & ButtonAdvState.MouseOver) != 0 ? SystemColors.ControlLight : BackColor;
			using (Brush brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, r);
			}
			Image image = Image;
			if (image == null && ImageList != null)
			{
				if (ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
				{
					image = ImageList.Images[ImageIndex];
				}
				else if (!string.IsNullOrEmpty(ImageKey) && ImageList.Images.ContainsKey(ImageKey))
				{
					image = ImageList.Images[ImageKey];
				}
			}
			Rectangle textRect = Rectangle.Inflate(r, -3, -3);
			if (image != null)
			{
				Point at = Align(ImageAlign, textRect, image.Size);
				g.DrawImage(image, new Rectangle(at, image.Size));
				if (TextImageRelation == TextImageRelation.ImageBeforeText)
				{
					textRect = Rectangle.FromLTRB(at.X + image.Width + 2, textRect.Top, textRect.Right, textRect.Bottom);
				}
			}
			TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText, Flags(TextAlign));
			ControlPaint.DrawBorder(g, r, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
			if (Focused && m_KeepFocusRectangle && ShowFocusCues)
			{
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(r, -2, -2));
			}
		}

		private static Point Align(ContentAlignment align, Rectangle r, Size s)
		{
			int x = (align & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0 ? r.Left
				: (align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0 ? r.Right - s.Width
				: r.Left + (r.Width - s.Width) / 2;
			int y = (align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? r.Top
				: (align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0 ? r.Bottom - s.Height
				: r.Top + (r.Height - s.Height) / 2;
			return new Point(x, y);
		}

		/// <summary>
		/// Text flags for a content alignment.
		/// </summary>
		internal static TextFormatFlags Flags(ContentAlignment align)
		{
			TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
			if ((align & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0)
			{
				flags |= TextFormatFlags.Left;
			}
			else if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
			{
				flags |= TextFormatFlags.Right;
			}
			else
			{
				flags |= TextFormatFlags.HorizontalCenter;
			}
			if ((align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0)
			{
				flags |= TextFormatFlags.Top;
			}
			else if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
			{
				flags |= TextFormatFlags.Bottom;
			}
			else
			{
				flags |= TextFormatFlags.VerticalCenter;
			}
			return flags;
		}
	}
}
