/*
 * Tests LocatorComboBox<string> by drawing one item onto a white bitmap and checking its pixels. A
 * nested subclass calls the combo's protected OnDrawItem and exposes CheckDisposed. The first test
 * checks that the locator's rectangles are scaled to the item height, that the first, intermediate
 * and last pens outline them, and that the text is drawn after them. The second checks that a null
 * locator draws text only, still paints the item's back colour, and that CheckDisposed throws once
 * the combo is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Combo box drawing item locations.
	/// </summary>
	public class LocatorComboBoxTests
	{
		/// <summary>
		/// This subclass exists only to reach the combo's protected drawing method and its disposal
		/// check.
		/// </summary>
		private class DrawnCombo : LocatorComboBox<string>
		{
			public DrawnCombo(Func<string, IEnumerable<Rectangle>> locator)
				: base(locator)
			{
			}

			/// <summary>
			/// Draws the item as a list entry with the given back colour on a white bitmap of the
			/// given width.
			/// </summary>
			public Bitmap DrawListItem(int index, int width, Color backColor)
			{
				// The bitmap is exactly one item high and starts white, so any pixel that is not
				// white came from OnDrawItem.
				Bitmap bitmap = new Bitmap(width, ItemHeight);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					OnDrawItem(new DrawItemEventArgs(graphics, Font, new Rectangle(0, 0, width, ItemHeight), index,
						DrawItemState.None, Color.Black, backColor));
				}
				return bitmap;
			}

			public void Check()
			{
				CheckDisposed();
			}
		}

		/// <summary>
		/// Scans columns fromX up to toX - 1 over the full height and stops at the first matching
		/// pixel. A range with fromX &gt;= toX returns false.
		/// </summary>
		private static bool Shows(Bitmap bitmap, Func<Color, bool> match, int fromX, int toX)
		{
			for (int x = fromX; x < toX; x++)
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					if (match(bitmap.GetPixel(x, y)))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static bool Inked(Color color)
		{
			// Colours are compared by ToArgb because Color equality also compares names, and
			// pixels read from a bitmap carry no name.
			return color.ToArgb() != Color.White.ToArgb();
		}

		[Fact]
		public void DrawsScaledRectanglesWithFirstIntermediateAndLastPens()
		{
			using (DrawnCombo combo = new DrawnCombo(s => new[] { new Rectangle(0, 0, 10, 10), new Rectangle(20, 0, 10, 10), new Rectangle(40, 0, 10, 10) }))
			{
				combo.Items.Add("Tray A");
				// The expected item height is 32 pixels.
				Assert.Equal(32, combo.ItemHeight);
				using (Bitmap bitmap = combo.DrawListItem(0, 300, Color.White))
				{
					// Scale 30/10 = 3: rectangles at x 0-30, 60-90 and 120-150, 30 px high.
					Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 15).ToArgb());
					// By default the first rectangle is drawn in black, the middle one in cyan and
					// the last one in blue.
					Assert.Equal(Color.Cyan.ToArgb(), bitmap.GetPixel(60, 15).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(120, 15).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(150, 15).ToArgb());
					// The last outline includes its right edge at x = 150, and x = 151 is blank.
					Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(151, 15).ToArgb());
					// The text follows the widest rectangle.
					Assert.True(Shows(bitmap, Inked, 31, 59));
				}

				// Replacing the three pens changes the colour of each rectangle: red for the
				// first, magenta for the middle one and green for the last.
				combo.FirstPen = Pens.Red;
				combo.LastPen = Pens.Green;
				combo.IntermediatePen = Pens.Magenta;
				using (Bitmap bitmap = combo.DrawListItem(0, 300, Color.White))
				{
					Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 15).ToArgb());
					Assert.Equal(Color.Magenta.ToArgb(), bitmap.GetPixel(60, 15).ToArgb());
					Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(120, 15).ToArgb());
				}
			}
		}

		[Fact]
		public void NullLocatorDrawsTextOnlyAndDisposedComboRefusesUse()
		{
			// A null locator is accepted. The combo is not in a using block because the test
			// disposes it explicitly.
			DrawnCombo combo = new DrawnCombo(null);
			combo.Items.Add("Tray A");
			using (Bitmap bitmap = combo.DrawListItem(0, 300, Color.White))
			{
				// With a null locator there is no blue last-rectangle outline anywhere, but ink
				// within the first 30 pixels shows the text starts at the left edge.
				Assert.False(Shows(bitmap, color => color.ToArgb() == Color.Blue.ToArgb(), 0, 300));
				Assert.True(Shows(bitmap, Inked, 0, 30));
			}
			// A selected entry without rectangles still gets its highlight background.
			using (Bitmap bitmap = combo.DrawListItem(0, 300, Color.Navy))
			{
				Assert.Equal(Color.Navy.ToArgb(), bitmap.GetPixel(299, 1).ToArgb());
			}

			combo.Check();
			combo.Dispose();
			// CheckDisposed passes before Dispose and throws ObjectDisposedException after it.
			Assert.Throws<ObjectDisposedException>(() => combo.Check());
		}
	}
}
