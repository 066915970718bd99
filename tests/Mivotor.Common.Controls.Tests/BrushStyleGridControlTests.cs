/*
 * Shows a BrushStyleGridControl on a form and checks three things: picking the gradient brush type
 * in its grid gives a linear gradient style, the settings dialog edits that gradient's colours and
 * direction, and the description converts back to plot brush styles. Row lookup, list picking,
 * dialog handling and clicks come from helpers in PenStyleGridControlTests and
 * BrushGridGroupingControlTests. A dialog handler must be set up with WhenDialogShows before the
 * settings button is clicked. The function it returns is called afterwards, and it must give null,
 * so a failure inside the dialog fails the test.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.PlotGridControls;
using Mivotor.Common.Plotting.Model;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Brush styles of the newer generation edited in the style grid and its linear gradient
	/// dialog, and converted to plot brush styles.
	/// </summary>
	public class BrushStyleGridControlTests
	{
		[Fact]
		public void GradientPickedInTheStyleGridIsEditedInTheDialogAndConverted()
		{
			BrushStyleDescription fill = new BrushStyleDescription("Fill");
			// A description made only from a name has no brush yet, so converting it gives null.
			Assert.Null(fill.ConvertToBrushStyle());
			StyleDescriptionCollection<BrushStyleDescription> styles = new StyleDescriptionCollection<BrushStyleDescription> { fill };
			using (Form form = new Form { Size = new Size(500, 300) })
			{
				BrushStyleGridControl control = new BrushStyleGridControl { DataSource = styles, Dock = DockStyle.Fill };
				form.Controls.Add(control);
				form.Show();
				Application.DoEvents();
				// The grid control must hold exactly one GridGroupingControl, or Single throws.
				GridGroupingControl grid = control.Controls.OfType<GridGroupingControl>().Single();
				int row = PenStyleGridControlTests.FirstRecordRow(grid);

				// Picks the localized Gradient entry from the drop-down in column 2 of the first
				// record, which changes the brush type.
				PenStyleGridControlTests.PickFromList(grid.TableControl, row, 2, BrushType.Gradient.ToLocalizedString());
				LinearGradientBrushStyle style = Assert.IsType<LinearGradientBrushStyle>(fill.ConvertToBrushStyle());
				// A freshly picked gradient defaults to the 135° diagonal with two colours.
				Assert.Equal(LinearGradientDirection.Diagonal135, style.GradientDirection);
				Assert.Equal(2, style.Colors.Length);

				Func<Exception> shown = BrushGridGroupingControlTests.WhenDialogShows("LinearGradientBrushStyleSettingsDialog", dialog =>
				{
					GridGroupingControl colors = BrushGridGroupingControlTests.Find<GridGroupingControl>(dialog, "gridGroupingControl");
					Button remove = BrushGridGroupingControlTests.Find<Button>(dialog, "buttonRemove");
					BrushGridGroupingControlTests.SelectColorRow(dialog, 1);
					// The click lands 5 pixels below the first record row's height, inside the
					// second colour row, and must enable Remove.
					BrushGridGroupingControlTests.Click(colors.TableControl, 30, colors.TableOptions.RecordRowHeight + 5);
					Assert.True(remove.Enabled);
					remove.PerformClick();
					Assert.Equal(2, colors.Table.Records.Count);
					BrushGridGroupingControlTests.Find<Button>(dialog, "buttonAdd").PerformClick();
					BrushGridGroupingControlTests.Find<ComboBoxAdv>(dialog, "comboBoxAdvLinearGradientDirection").SelectedItem = "Horizontal";
					BrushGridGroupingControlTests.Find<Button>(dialog, "buttonOk").PerformClick();
				});
				// The click opens the dialog, so the handler set up above has to be in place
				// before this call.
				BrushGridGroupingControlTests.ClickSettingsButton(grid);
				Assert.Null(shown());
				LinearGradientBrushStyle edited = Assert.IsType<LinearGradientBrushStyle>(fill.ConvertToBrushStyle());
				Assert.Equal(LinearGradientDirection.Horizontal, edited.GradientDirection);
				// The dialog's edits are now in the style: Horizontal from the combo box, and
				// three colours after Add.
				Assert.Equal(3, edited.Colors.Length);

				// A gradient with no direction keeps it when OK is clicked without choosing one.
				fill.Update(new LinearGradientBrushStyle(LinearGradientDirection.NotSpecified, new[] { Color.Red, Color.Blue }));
				// A second dialog opening needs a new handler; this one only clicks OK.
				shown = BrushGridGroupingControlTests.WhenDialogShows("LinearGradientBrushStyleSettingsDialog",
					dialog => BrushGridGroupingControlTests.Find<Button>(dialog, "buttonOk").PerformClick());
				BrushGridGroupingControlTests.ClickSettingsButton(grid);
				Assert.Null(shown());
				Assert.Equal(LinearGradientDirection.NotSpecified, ((LinearGradientBrushStyle)fill.ConvertToBrushStyle()).GradientDirection);
			}

			// These run after the form is disposed: brush type None converts to a transparent
			// solid brush, and Update with a solid style gives its colour back.
			fill.BrushType = BrushType.None;
			Assert.Equal(Color.Transparent, Assert.IsType<SolidBrushStyle>(fill.ConvertToBrushStyle()).Color);
			fill.Update(new SolidBrushStyle(Color.Red));
			Assert.Equal(Color.Red, Assert.IsType<SolidBrushStyle>(fill.ConvertToBrushStyle()).Color);
		}
	}
}
