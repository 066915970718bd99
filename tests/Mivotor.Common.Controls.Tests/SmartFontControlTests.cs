/*
 * Tests drive SmartFontControl through its named child controls, found with
 * BrushGridGroupingControlTests.Find, always starting from a 10 pt font. They type a size and
 * validate, press bold and grow, open the colour picker popup and use the standard font dialog.
 * They check event counts, that bad sizes leave the font alone, that a typed millimetre unit
 * survives growing, and that a dialog size shows in the size box.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Picking a font (size, style) and its colour in the compact font control.
	/// </summary>
	public class SmartFontControlTests
	{
		/// <summary>Shows the control on the form and gives it a 10 pt font.</summary>
		private static SmartFontControl ShowWithTenPointFont(Form form, SmartFontControl control)
		{
			form.Controls.Add(control);
			form.Show();
			control.ControlledFont = new Font(FontFamily.GenericSansSerif, 10);
			return control;
		}

		[Fact]
		public void TypedSizeBoldAndPickedColourReachTheFont()
		{
			using (Form form = new Form())
			{
				SmartFontControl control = ShowWithTenPointFont(form, new SmartFontControl { ShowColor = true, Width = 400 });
				int fontChanges = 0, colorChanges = 0, propertyChanges = 0;
				control.ControlledFontChanged += (sender, e) => fontChanges++;
				control.ControlledColorChanged += (sender, e) => colorChanges++;
				control.PropertyValueChanged += (sender, e) => propertyChanges++;

				BrushGridGroupingControlTests.Find<ComboBoxAdv>(control, "comboBoxAdvSize").Text = "12";
				// The typed size takes effect only when the children are validated: "12" gives a
				// 12 pt font.
				Assert.True(control.ValidateChildren());
				Assert.Equal(12, control.ControlledFont.Size);
				BrushGridGroupingControlTests.Find<ButtonAdv>(control, "buttonAdvBold").PerformClick();
				Assert.True(control.ControlledFont.Bold);
				// Two font changes so far: one for the size and one for bold.
				Assert.Equal(2, fontChanges);

				// Setting Color from code changes the colour but raises no ControlledColorChanged.
				control.Color = Color.Red;
				Assert.Equal(Color.Red, control.Color);
				Assert.Equal(0, colorChanges);
				ColorPickerButton colorButton = control.Controls.OfType<ColorPickerButton>().Single();
				Assert.True(colorButton.Visible);
				colorButton.PerformClick();
				Application.DoEvents();
				// The picker opens in a PopupHostForm and is found among the open forms by its
				// content; it starts at the current colour, red.
				ColorPickerUIAdv picker = Application.OpenForms.OfType<PopupHostForm>().Select(popup => popup.Content).OfType<ColorPickerUIAdv>().Single();
				Assert.Equal(Color.Red, picker.SelectedColor);
				// The picker's state button sets the colour to Empty, raising one colour change;
				// after the size, bold and picker changes, PropertyValueChanged has fired 3 times.
				picker.StateButton.PerformClick();
				Assert.Equal(Color.Empty, control.Color);
				Assert.Equal(1, colorChanges);
				Assert.Equal(3, propertyChanges);
			}
		}

		[Fact]
		public void MalformedOrOutOfRangeSizeIsRefusedAndTheFontKept()
		{
			using (Form form = new Form())
			{
				SmartFontControl control = ShowWithTenPointFont(form, new SmartFontControl());
				ComboBoxAdv size = BrushGridGroupingControlTests.Find<ComboBoxAdv>(control, "comboBoxAdvSize");
				// Empty text, non-numeric text, an unknown unit and 2000 each fail validation, and
				// the font stays at 10.
				foreach (string text in new[] { "", "big", "12 px", "2000" })
				{
					size.Text = text;
					Assert.False(control.ValidateChildren());
					Assert.Equal(10, control.ControlledFont.Size);
				}
			}
		}

		[Fact]
		public void GrowAfterATypedMillimetreSizeKeepsTheUnitAndShowsTheNewSize()
		{
			using (Form form = new Form())
			{
				SmartFontControl control = ShowWithTenPointFont(form, new SmartFontControl());
				ComboBoxAdv size = BrushGridGroupingControlTests.Find<ComboBoxAdv>(control, "comboBoxAdvSize");
				size.Text = "5 mm";
				Assert.True(control.ValidateChildren());
				// From 5 mm, the grow button gives 5.25 while keeping millimetres, and the size
				// box shows the new value with its unit.
				BrushGridGroupingControlTests.Find<ButtonAdv>(control, "buttonAdvIncrease").PerformClick();
				Assert.Equal(GraphicsUnit.Millimeter, control.ControlledFont.Unit);
				Assert.Equal(5.25f, control.ControlledFont.Size);
				// The expected text is built with string.Format, so its decimal separator follows
				// the current culture.
				Assert.Equal(string.Format("{0} mm", 5.25), size.Text);
			}
		}

		[Fact]
		public void SizePickedInTheStandardFontDialogShowsInTheSizeBoxAndSurvivesValidation()
		{
			using (Form form = new Form())
			{
				SmartFontControl control = ShowWithTenPointFont(form, new SmartFontControl { ShowStandardFontDialog = true });
				// The dialog handler must be set up before the click that opens the dialog. It
				// picks "20" in the size list and presses the accept button; the returned function
				// is checked for null once the dialog has closed.
				Func<Exception> shown = BrushGridGroupingControlTests.WhenDialogShows("DialogForm", dialog =>
				{
					dialog.Controls.OfType<ListBox>().First(list => list.Items.Contains("20")).SelectedItem = "20";
					((IButtonControl)dialog.AcceptButton).PerformClick();
				});
				BrushGridGroupingControlTests.Find<ButtonAdv>(control, "buttonAdvMore").PerformClick();
				Assert.Null(shown());
				Assert.Equal(20, control.ControlledFont.Size);
				// The dialog's size appears as "20 pt", and validating that text keeps the font at
				// 20.
				Assert.Equal("20 pt", BrushGridGroupingControlTests.Find<ComboBoxAdv>(control, "comboBoxAdvSize").Text);
				Assert.True(control.ValidateChildren());
				Assert.Equal(20, control.ControlledFont.Size);
			}
		}
	}
}
