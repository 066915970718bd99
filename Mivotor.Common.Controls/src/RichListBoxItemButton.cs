using System;
using System.Drawing;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// An image button for a rich list box item; its size defaults to the largest of its images
	/// when no explicit height or width is set.
	/// </summary>
	public class RichListBoxItemButton : RichListBoxItemControl
	{
		#region member variables

		private Image m_DisabledImage;
		private Image m_EnabledImage;
		private Image m_HoveredImage;
		private Image m_OverlayImage;
		private bool m_ShowOverlay;
		private int m_Height;
		private int m_Width;

		#endregion member variables

		#region properties

		[Category("Appearance"), Description("Image displayed when the button is disabled.")]
		public Image DisabledImage
		{
			// Falls back to the enabled image, so a button with only one image still draws
			// something when disabled.
			get{return (m_DisabledImage == null ? m_EnabledImage : m_DisabledImage);}
			set{m_DisabledImage = value;}
		}

		[Category("Appearance"), Description("Image displayed when the button is enabled.")]
		public Image EnabledImage
		{
			get{return m_EnabledImage;}
			set{m_EnabledImage = value;}
		}

		[Category("Appearance"), Description("Image displayed when the button is hovered.")]
		public Image HoveredImage
		{
			// Falls back to the enabled image when no hover image is set.
			get{return (m_HoveredImage == null ? m_EnabledImage : m_HoveredImage);}
			set{m_HoveredImage = value;}
		}

		[Category("Appearance"), Description("Image displayed when the is the ShowOverlay flag is set to true.")]
		public Image OverlayImage
		{
			get{return m_OverlayImage;}
			set{m_OverlayImage = value;}
		}

		[Category("Appearance"), Description("Specifies whether the button display the OverlayImage.")]
		public bool ShowOverlay
		{
			get{return m_ShowOverlay;}
			set{m_ShowOverlay = value;}
		}

		/// <summary>
		/// the height if set to a value or the biggest height of any contained image, 
		/// otherwise
		/// </summary>
		[Category("Layout"), Description("The height if set to a value or the biggest height of any contained image, otherwise.")]
		public override int Height
		{
			get
			{
				// Zero means "not set": the first read caches the largest image height, so images
				// assigned after that read no longer change the height unless it is reset to 0.
				if (m_Height == 0)
					m_Height = MaxImageHeight;
				return m_Height;
			}
			set{m_Height = value;}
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
				// Same lazy caching as Height: once read while 0, the current largest image width
				// is stored and kept.
				if (m_Width == 0)
					m_Width = MaxImageWidth;
				return m_Width;
			}
			set{m_Width = value;}
		}

		/// <summary>
		/// Always 0 and ignores writes, so this button is sized only by its absolute width.
		/// </summary>
		public override int RelativeWidth
		{
			get{return 0;}
			set{}
		}

		/// <summary>
		/// the width of the largest image contained in this button or 0 if there is no image
		/// </summary>
		[Category("Layout"), Description("The width of the largest image contained in this button or 0 if there is no image.")]
		public int MaxImageWidth
		{
			get
			{
				// Reads the stored fields, not the properties with fallbacks, so unset images add
				// nothing; with no images the result is 0.
				int width = 0;

				if (m_DisabledImage != null && width < m_DisabledImage.Width)
					width = m_DisabledImage.Width;

				if (m_EnabledImage != null && width < m_EnabledImage.Width)
					width = m_EnabledImage.Width;

				if (m_HoveredImage != null && width < m_HoveredImage.Width)
					width = m_HoveredImage.Width;

				if (m_OverlayImage != null && width < m_OverlayImage.Width)
					width = m_OverlayImage.Width;

				return width;
			}// get width
		}

		/// <summary>
		/// the height of the largest image contained in this button or 0 if there is no image
		/// </summary>
		[Category("Layout"), Description("The height of the largest image contained in this button or 0 if there is no image.")]
		public int MaxImageHeight
		{
			get
			{
				int height = 0;

				if (m_DisabledImage != null && height < m_DisabledImage.Height)
					height = m_DisabledImage.Height;

				if (m_EnabledImage != null && height < m_EnabledImage.Height)
					height = m_EnabledImage.Height;

				if (m_HoveredImage != null && height < m_HoveredImage.Height)
					height = m_HoveredImage.Height;

				if (m_OverlayImage != null && height < m_OverlayImage.Height)
					height = m_OverlayImage.Height;

				return height;
			}// get height
		}

		/// <summary>
		/// user defined data associated with this button
		/// </summary>
		public object Tag { get; set; }
		#endregion properties

		#region methods

		public RichListBoxItemButton() : base() {}

		public RichListBoxItemButton(Image image) : this(){m_EnabledImage = image;}

		private void DrawImage(Graphics graphics, Rectangle rect, Image image)
		{
			// A missing image (for example no overlay) is simply skipped.
			if (image == null)
				return;

			// draw image in middle of given rectangle
			int imageX = rect.Left + (rect.Width - image.Width) / 2;
			// Centred; an image larger than the rectangle gets a negative offset and overhangs
			// equally on both sides, e.g. a 20 px image in a 16 px rectangle starts 2 px before
			// it.
			int imageY = rect.Top + (rect.Height - image.Height) / 2;

			graphics.DrawImage(image, imageX, imageY, image.Width, image.Height);
		}

		private void DrawButton(Graphics graphics, Rectangle rect, Image image,
			Image overlay, Color fillColor, Color frameColor)
		{
			// draw background
			DrawRoundedBackgroundRectangle(graphics, rect, 2, fillColor, frameColor);

			// draw image
			DrawImage(graphics, rect, image);

			// draw overlay
			DrawImage(graphics, rect, overlay);
		}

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

			// The overlay is drawn over the state image, after it, so it stays visible.
			Image overlay = (ShowOverlay ? OverlayImage : null);

			// draw button depending on visual state
			if (!Enabled)
				DrawButton(graphics, rect, DisabledImage, overlay, BackgroundColorDisabled, FrameColorDisabled);
			else if (Hovered )
				DrawButton(graphics, rect, HoveredImage, overlay, BackgroundColorHovered, FrameColorHovered);
			else
				DrawButton(graphics, rect, EnabledImage, overlay, BackgroundColorEnabled, FrameColorEnabled);
		}
		#endregion methods
	}
}
