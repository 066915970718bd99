/*
 * Tests ImageHelper overlays on a single bitmap and on an image list, each returning a new object.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Badges on icons.
	/// </summary>
	public class ImageHelperTests
	{
		[Fact]
		public void PutsOverlayAtBottomOfACopy()
		{
			Bitmap original = new Bitmap(32, 32);
			Bitmap overlay = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(overlay))
			{
				g.Clear(Color.Red);
			}
			// A red 16x16 overlay aligned to the bottom of a transparent 32x32 image covers (0,
			// 31) and leaves (0, 0) transparent. The original stays unchanged, and a null base
			// gives null.
			Bitmap result = ImageHelper.CreateImageOverlay(original, overlay, VerticalAlignment.Bottom);
			Assert.NotSame(original, result);
			Assert.Equal(new Size(32, 32), result.Size);
			Assert.Equal(Color.Red.ToArgb(), result.GetPixel(0, 31).ToArgb());
			Assert.Equal(0, result.GetPixel(0, 0).A);
			Assert.Equal(0, original.GetPixel(0, 31).A);
			Assert.Null(ImageHelper.CreateImageOverlay(null, overlay, VerticalAlignment.Bottom));

			ImageList list = new ImageList { ImageSize = new Size(16, 16) };
			list.Images.Add(new Bitmap(16, 16));
			// The image-list overload returns a new list with the same image size and count.
			ImageList badged = ImageHelper.CreateImageOverlay(new System.ComponentModel.Container(), list, false);
			Assert.NotSame(list, badged);
			Assert.Equal(1, badged.Images.Count);
			Assert.Equal(list.ImageSize, badged.ImageSize);
		}
	}
}
