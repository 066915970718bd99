using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Assorted image helper routines
	/// </summary>
	public static class ImageHelper
	{
		/// <summary>
		/// Create red diagonal line overlay for disabled icons (small size and big size)
		/// </summary>
		public static Bitmap CreateImageOverlay(Image originalBitmap, bool bigImage)
		{
			// Load the appropriate overlay
			Bitmap disableOverlay = bigImage ? Resources.ErrorOverlayBig : Resources.ErrorOverlaySmall;
			// Draws on a copy, so the caller's image is left untouched; the caller owns the
			// returned bitmap.
			Bitmap newImage = new Bitmap(originalBitmap);
			Graphics g = Graphics.FromImage(newImage);
			// Anchors the overlay to the bottom-left corner; an overlay taller than the image
			// gives a negative Y and is cut off at the top.
			int gYVal = newImage.Height - disableOverlay.Height;
			g.DrawImage(disableOverlay, 0, gYVal, disableOverlay.Width, disableOverlay.Height);
			g.Dispose();

			return newImage;
		}

		/// <summary>
		/// Overlay a second image on an existing image.
		/// </summary>
		/// <param name="originalImage">image to be overlaid on</param>
		/// <param name="overlayImage">image to overlay</param>
		/// <param name="vAlignment">vertical alignment for the overlay within the image - top, bottom, or center</param>
		public static Bitmap CreateImageOverlay(Image originalImage, Image overlayImage, VerticalAlignment vAlignment)
		{
            // Check if the image does not exist
            if(originalImage == null)
            {
                // A missing original yields null instead of an exception, so callers must check
                // the result.
                return null;
            }

			Bitmap newImage = new Bitmap(originalImage);
			Graphics g = Graphics.FromImage(newImage);

			// determine vertical position for overlay
			int gYVal = 0;
			// Any other alignment value leaves the overlay at the top.
			if (vAlignment == VerticalAlignment.Bottom)
			{
				gYVal = newImage.Height - overlayImage.Height;
			}
			else if (vAlignment == VerticalAlignment.Center)
			{
				// Centres by halving both heights, e.g. image 32 and overlay 16 give Y = 16 - 8 =
				// 8.
				gYVal = (int) (newImage.Height/2.0 - overlayImage.Height/2.0);
			}
			else if (vAlignment == VerticalAlignment.Top)
			{
				gYVal = 0;
			}
			g.DrawImage(overlayImage, 0, gYVal, overlayImage.Width, overlayImage.Height);
			g.Dispose();

			return newImage;
		}

		/// <summary>
		/// This draws an image vertically aligned inside a rectangle of any size
		/// </summary>
		public static void DrawImage(Graphics g, Rectangle imageRect, Image image, VerticalAlignment vAlignment)
		{
			// determine vertical offset for image
			int finalImageOfsetY = 0;

			if (vAlignment == VerticalAlignment.Bottom)
			{
				// The extra 1 keeps the bottom edge inside the rectangle, e.g. rectangle 20 and
				// image 16 give offset 3.
				finalImageOfsetY = imageRect.Height - image.Height - 1;
			}
			else if (vAlignment == VerticalAlignment.Center)
			{
				finalImageOfsetY = (int) (imageRect.Height/2.0 - image.Height/2.0);
			}
			else if (vAlignment == VerticalAlignment.Top)
			{
				finalImageOfsetY = 0;
			}

			// Only the vertical position adapts; the image always starts at the rectangle's left
			// edge and is drawn at its own size.
			g.DrawImage(image, imageRect.X, imageRect.Y + finalImageOfsetY, image.Width, image.Height);
		}

		/// <summary>
		/// Create new image list from old one adding small red cross mark over each image.
		/// Usually used for image list of enabled faults at specific priority.
		/// </summary>
		public static ImageList CreateImageOverlay(IContainer container, ImageList originalImageList, bool bigImage)
		{
			var overlayImageList = new ImageList(container);
			// Size and colour depth are copied before adding images, since the list scales added
			// images to its ImageSize.
			overlayImageList.ImageSize = originalImageList.ImageSize;
			overlayImageList.ColorDepth = originalImageList.ColorDepth;

			foreach (Image image in originalImageList.Images)
			{
				// Each image gets the same overlay, and the new list keeps the original order, so
				// indexes still match.
				Bitmap overlayImage = CreateImageOverlay(image, bigImage);
				overlayImageList.Images.Add(overlayImage);
			}
			
			return overlayImageList;
		}
	}
}
