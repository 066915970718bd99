using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A RichListBoxItemButtonAdv with the following new features:
	/// - capability to specify the width of the button
	/// - show a text
	/// - show an arrow pointing downwards on the right side of the button
	/// </summary>
	public class RichListBoxItemButtonAdv : RichListBoxItemButton
	{
		#region member variables

		private string m_Text;
		private Font m_Font;
		private bool m_DrawDropDownArrow;

		#endregion member variables

		#region properties

		/// <summary>
		/// the text to draw on the button
		/// </summary>
		[Category("Appearance"), Description("The text to draw into the button.")]
		public string Text
		{
			get{return m_Text;}
			set{m_Text = value;}
		}

		/// <summary>
		/// the font to use for drawing the text
		/// </summary>
		[Category("Appearance"), Description("The Font to use for drawing the text.")]
		public Font Font
		{
			get{return m_Font;}
			set{m_Font = value;}
		}

		/// <summary>
		/// specifies whether or not to draw the drop down arrow
		/// </summary>
		[Category("Appearance"), Description("Specifies whether or not to draw the drop down arrow.")]
		public bool DrawDropDownArrow
		{
			get{return m_DrawDropDownArrow;}
			set{m_DrawDropDownArrow = value;}
		}

		/// <summary>
		/// the width if set to a value or the biggest width of any contained image, 
		/// otherwise
		/// </summary>
		[Category("Layout"), Description("The width if set to a value or the biggest width of any contained image, otherwise.")]
		public override int Width
		{
			get
			{
				// Zero means "not set"; the first read stores the largest image width through the
				// base property, which caches it as well.
				if (base.Width == 0)
					base.Width = MaxImageWidth;
				return base.Width;
			}
			set{base.Width = value;}
		}
		#endregion properties

		#region methods

		public RichListBoxItemButtonAdv() : base() {}

		public RichListBoxItemButtonAdv(Image image) : this(){EnabledImage = image;}

		private void DrawImage(Graphics graphics, Rectangle rect, Image image)
		{
			if (image == null)
				return;

			// Align image to left edge, with a slight indent.
			int imageX = rect.Left+4;

			// draw image in middle
			int imageY = rect.Top + (rect.Height - image.Height) / 2;

			graphics.DrawImage(image, imageX, imageY, image.Width, image.Height);
		}

		private void DrawButtonAdv(Graphics graphics, Rectangle rect, Image image,
			Image overlay, string text, Color fillColor, Color frameColor)
		{
			// draw background
			DrawRoundedBackgroundRectangle(graphics, rect, 2, fillColor, frameColor);

			// draw image
			DrawImage(graphics, rect, image);

			// draw overlay
			DrawImage(graphics, rect, overlay);

			// draw text
			DrawText(graphics, rect, text);

			// draw drop down triangle
			if (m_DrawDropDownArrow)
				DrawDropDownTriangle(graphics, rect, 14);
		}

		private void DrawText(Graphics graphics, Rectangle rect, string text)
		{
			if (String.IsNullOrEmpty(text))
				return;

			// Without a font no text is drawn at all rather than falling back to a default font.
			if (Font == null)
				return;

			// text is centered vertically
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;

			// take the drop down triangle into account, if visible
			int width = (m_DrawDropDownArrow ? rect.Width - 2 * rect.Height : rect.Width - rect.Height);

			// draw area
			Rectangle textArea = new Rectangle(rect.X+rect.Height, rect.Y, width, rect.Height);

			graphics.DrawString(text, Font, Brushes.Black, textArea, stringFormat);
		}

		protected void DrawDropDownTriangle(Graphics graphics, Rectangle rect, int width)
		{
			// Four points with the last equal to the first close the triangle explicitly.
			Point[] p = new Point[4];

			// draw at the right side, vertically centered
			int x = rect.Right-width;
			// Sits 1 px above the vertical middle so the 3 px tall triangle looks centred.
			int y = rect.Top + rect.Height/2 - 1;
			
			// from left to right
			p[0] = p[3] = new Point(x, y);
			p[1] = new Point(x + 6, y);
			// down to the tip
			p[2] = new Point(x + 3, y + 3);

			// draw and fill arrow-like polygon
			graphics.DrawPolygon(Pens.Black, p);
			// Drawn and filled so that its edges are solid as well as its inside.
			graphics.FillPolygon(Brushes.Black, p);
		}

		/// <summary>
		/// Draw this object to the specified graphics surface.
		/// </summary>
		/// <param name="graphics">The graphics surface to draw this object to.</param>
		public override void DrawTo(Graphics graphics, int itemX, int itemY)
		{
			if (graphics == null)
				throw new ArgumentNullException("graphics");

			// Execute this method only if the DrawingRectangle is a "normal"
			// rectangle (all four values (left top width height) are unequal zero.
			// Set by method RecalculateDrawRectangle.
			if (DrawRectangle.IsEmpty)
				return;

			// remember that coordinates for drawing are on the scrolled RichListBox
			Rectangle rect = ShiftedRectangle(DrawRectangle, itemX, itemY);

			Image overlay = (ShowOverlay ? OverlayImage : null);

			// draw button depending on visual state
			if (!Enabled)
				DrawButtonAdv(graphics, rect, DisabledImage, overlay, Text, BackgroundColorDisabled, FrameColorDisabled);
			else if (Hovered )
				DrawButtonAdv(graphics, rect, HoveredImage, overlay, Text, BackgroundColorHovered, FrameColorHovered);
			else
				DrawButtonAdv(graphics, rect, EnabledImage, overlay, Text, BackgroundColorEnabled, FrameColorEnabled);
		}
		#endregion methods
	}
}
