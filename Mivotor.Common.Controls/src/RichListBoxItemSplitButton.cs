using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A RichListBoxItemSplitButton behaves like the RichListBoxItemButtonAdv
	/// but if the position of the click was in the right splitter area the
	/// dropdown menu is shown.
	/// In the left area the RichListBoxItemSplitButton is drawn like a 
	/// RichListBoxItemButtonAdv.
	/// </summary>
	public class RichListBoxItemSplitButton : RichListBoxItemButtonAdv
	{
		#region member variables

		/// <summary>
		/// Default width of the right-hand area that opens the drop-down; the splitter line and
		/// arrow are placed from it.
		/// </summary>
		private int m_SplitterWidth = 16;

		#endregion member variables

		#region properties

		/// <summary>
		/// the width of this button
		/// </summary>
		/// <remarks>
		/// if none is specified the width of this button is determined by
		/// the largest image + the splitter width
		/// </remarks>
		[DefaultValue(0), Category("Layout"), Description("Width of the button")]
		public override int Width
		{
			get
			{
				// Zero means "not set": image width plus splitter width, so the splitter does not
				// cover the image.
				if (base.Width == 0)
					base.Width = MaxImageWidth + SplitterWidth;
				return base.Width;
			}
			set{base.Width = value;}
		}

		/// <summary>
		/// the width of the part of the splitter which shows the dropdown
		/// menu
		/// </summary>
		public int SplitterWidth
		{
			get{return m_SplitterWidth;}
			set{m_SplitterWidth = value;}
		}
		#endregion properties

		#region methods

		public bool PositionIsInsideSplitButton(Point position)
		{
			Rectangle rect = DrawRectangle;
			// Hit testing is only meaningful after a layout has produced a non-empty draw
			// rectangle.
			if (rect.IsEmpty)
				throw new InvalidOperationException();

			// Compares against the unshifted DrawRectangle, so the position must be in the same
			// coordinates as that rectangle, not in scrolled drawing coordinates.
			return position.X > DrawRectangle.Right - SplitterWidth;
		}

		public RichListBoxItemSplitButton():this((Image)null){}

		public RichListBoxItemSplitButton(Image image) : base()
		{
			if (image != null)
				this.EnabledImage = image;

			// A split button always shows its arrow by default, which also narrows the text area.
			DrawDropDownArrow = true;
		}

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

		private void DrawSplitButton(Graphics graphics, Rectangle rect, Image image, Image overlay,
			string text, Color fillColor, Color frameColor)
		{
			// draw background and border
			DrawRoundedBackgroundRectangle(graphics, rect, 2, fillColor, frameColor);

			// draw image
			DrawImage(graphics, rect, image);

			// draw overlay
			DrawImage(graphics, rect, overlay);

			// draw text
			DrawText(graphics, rect, text);

			// draw splitter
			DrawSplitter(graphics, rect, frameColor);
		}

		private void DrawText(Graphics graphics, Rectangle rect, string text)
		{
			if (String.IsNullOrEmpty(text))
				return;

			if (Font == null)
				return;

			// text is centered vertically
			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;

			// take the splitter into account, if visible
			int width = (DrawDropDownArrow ? rect.Width - 2 * rect.Height : rect.Width - rect.Height);
			
			// draw area
			Rectangle textArea = new Rectangle(rect.X+rect.Height, rect.Y, width, rect.Height);

			graphics.DrawString(text, Font, Brushes.Black, textArea, stringFormat);
		}

		private void DrawSplitter(Graphics graphics, Rectangle rect, Color color)
		{
			Point top = new Point(rect.Right - SplitterWidth, rect.Top+1);
			Point bottom = new Point(top.X, rect.Bottom - 1);

			graphics.DrawLine(new Pen(color, 1.0F), top, bottom);

			// Centres the 7 px triangle in the splitter: with the default of 16 the offset is 16 -
			// (10/2) = 11 px from the right edge.
			DrawDropDownTriangle(graphics, rect, SplitterWidth - (SplitterWidth-6)/2);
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
				DrawSplitButton(graphics, rect, DisabledImage, overlay, Text, BackgroundColorDisabled, FrameColorDisabled);
			else if (Hovered )
				DrawSplitButton(graphics, rect, HoveredImage, overlay, Text, BackgroundColorHovered, FrameColorHovered);
			else
				DrawSplitButton(graphics, rect, EnabledImage, overlay, Text, BackgroundColorEnabled, FrameColorEnabled);
		}
		#endregion methods
	}
}
