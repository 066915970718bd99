using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Forms;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// A colour legend list drawing a swatch and caption per item.
	/// </summary>
	public class ColorListBoxTests
	{
		/// <summary>
		/// Paints the list and returns the colour at <paramref name="x"/> in the middle of the
		/// first row's height.
		/// </summary>
		private static Color Paint(ColorListBox list, int x)
		{
			using (Bitmap bitmap = new Bitmap(list.Width, list.Height))
			{
				list.DrawToBitmap(bitmap, new Rectangle(0, 0, list.Width, list.Height));
				return bitmap.GetPixel(x, list.ItemHeight / 2);
			}
		}

		[Fact]
		public void RowsShowSwatchAndLongCaptionsWidenTheScrollRange()
		{
			using (Form form = new Form())
			{
				ColorListBox list = new ColorListBox { HorizontalScrollbar = true, Size = new Size(120, 80) };
				form.Controls.Add(list);
				list.DrawMode = DrawMode.Normal;
				Assert.Equal(DrawMode.OwnerDrawFixed, ((ListBox)list).DrawMode);
				Assert.Equal("ColorListBox", ((IControlCmSerializable)list).SerializationId);
				form.Show();
				Application.DoEvents();
				Paint(list, 6);

				list.Items.Add(new ColorListItem("Peak A with a rather long caption for the list", Color.Red));
				list.ClearSelected();
				Assert.Equal(Color.Red.ToArgb(), Paint(list, 8).ToArgb());
				Assert.True(list.HorizontalExtent > list.ItemHeight * 3 / 2);
			}
		}
	}
}
