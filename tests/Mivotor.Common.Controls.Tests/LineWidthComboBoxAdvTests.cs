/*
 * Tests LineWidth conversions between points and millimetres and the choice of the nearest width,
 * with ties going to the thinner one. It also tests the combo box that lists the nine widths and
 * raises LineWidthChanged only when the selection changes, not when LineWidth is set in code.
 */
using System;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Line widths converted between points and millimetres and chosen from a combo box.
	/// </summary>
	public class LineWidthComboBoxAdvTests
	{
		[Fact]
		public void ConvertsWidthsAndPicksNearestThinnerOnTies()
		{
			// One point is 25.4 / 72 = 0.353 mm.
			Assert.Equal(0.353, LineWidth.OnePt.ConvertToMM(), 3);
			Assert.Equal(6.0, LineWidth.SixPt.ConvertToPT(), 3);
			Assert.Equal(LineWidth.ThreeQuarterPt, 0.3f.ConvertToLineWidth());
			// 1.2 pt resolves to 1 pt. 0.875 pt lies halfway between 0.75 and 1 pt and resolves to
			// the thinner 0.75. 40 mm is past the largest width and gives SixPt.
			Assert.Equal(LineWidth.OnePt, 1.2f.ConvertToLineWidthUsingPoints());
			Assert.Equal(LineWidth.ThreeQuarterPt, 0.875f.ConvertToLineWidthUsingPoints());
			Assert.Equal(LineWidth.SixPt, 40f.ConvertToLineWidth());

			// The unknown value falls back to 0.26 mm and 0.75 pt, and its text is the enum name
			// itself.
			Assert.Equal(0.26, LineWidth.UnknownEnumValue.ConvertToMM(), 3);
			Assert.Equal(0.75, LineWidth.UnknownEnumValue.ConvertToPT(), 3);
			Assert.Equal("UnknownEnumValue", LineWidth.UnknownEnumValue.ToLocalizedString());
			Assert.False(string.IsNullOrEmpty(LineWidth.OnePt.ToLocalizedString()));
		}

		/// <summary>
		/// Exposes the protected OnKeyDown so the test can send F4 to open the drop-down list.
		/// </summary>
		private class Box : LineWidthComboBoxAdv
		{
			public void PressF4()
			{
				OnKeyDown(new KeyEventArgs(Keys.F4));
			}
		}

		[Fact]
		public void ComboReportsOnlyUserChanges()
		{
			using (Form form = new Form())
			{
				Box box = new Box();
				form.Controls.Add(box);
				int changes = 0;
				box.LineWidthChanged += (sender, e) => changes++;
				// Setting LineWidth in code before showing raises no event but still selects the
				// item.
				box.LineWidth = LineWidth.OnePt;
				form.Show();
				Application.DoEvents();
				Assert.Equal(9, box.Items.Count);
				Assert.Equal(0, changes);
				Assert.Equal(LineWidth.OnePt, box.SelectedItem);

				// Index 8, the last of the nine items, is SixPt, and this selection change raises
				// one event.
				box.SelectedIndex = 8;
				Assert.Equal(LineWidth.SixPt, box.LineWidth);
				Assert.Equal(1, changes);
				box.Refresh();

				box.PressF4();
				// The opened list starts at its top and shows the last item in full, so no
				// scrolling is needed.
				Assert.Equal(0, box.ListBox.Top);
				Assert.True(box.ListBox.GetItemRectangle(8).Bottom <= box.ListBox.ClientSize.Height);
			}
		}
	}
}
