/*
 * Exercises NamedBrushDescription directly, checking the events, kept settings and GDI+ brushes as
 * its BrushType changes, and how SetDescription reads brushes back. It then drives a
 * BrushGridGroupingControl in a shown form to edit a gradient through its modal dialog.
 * WhenDialogShows must be called before the click that opens a dialog: that click does not return
 * until the dialog closes, so the dialog's work runs from a timer tick inside the modal message
 * loop, and the returned check is called afterwards. Click, ClickSettingsButton and SelectColorRow
 * turn grid positions into pixel coordinates for synthetic mouse events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Named brushes switched between none, solid and gradient, built as GDI+ brushes, and
	/// edited in the brush grid with its gradient dialog.
	/// </summary>
	public class BrushGridGroupingControlTests
	{
		/// <summary>
		/// Runs <paramref name="act"/> on the next modal dialog of type <paramref name="typeName"/>
		/// once it is shown; an exception closes the dialog and is handed back by the returned check.
		/// </summary>
		internal static Func<Exception> WhenDialogShows(string typeName, Action<Form> act)
		{
			// Holds the exception thrown by the action, if any; it stays null when the action
			// completes, which is what callers assert.
			Exception error = null;
			// Set before the action runs, so a later tick cannot start it a second time; the
			// returned check asserts it to catch a dialog that never appeared.
			bool done = false;
			// A WinForms timer ticks on the UI thread, so it keeps firing while a modal dialog
			// runs its own message loop; 50 ms is the polling interval.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				// The dialog is matched by its simple type name and must be modal; the first such
				// open form is taken.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.GetType().Name == typeName);
				// Ticks before the dialog opens do nothing, so polling goes on until it appears.
				if (dialog == null || done)
					return;
				done = true;
				timer.Stop();
				try
				{
					act(dialog);
				}
				catch (Exception exception)
				{
					// The exception is stored rather than rethrown from the tick handler. The
					// dialog is closed so its modal loop ends and the blocked click returns;
					// without the close the test would keep waiting on the open dialog.
					error = exception;
					dialog.Close();
				}
			};
			timer.Start();
			// Call only after the dialog-opening action has returned. It disposes the timer even
			// when no dialog was found and fails the test in that case; otherwise it returns the
			// stored exception or null.
			return () =>
			{
				timer.Dispose();
				Assert.True(done, "no dialog was shown");
				return error;
			};
		}

		internal static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants by control name; Single throws when no control or more than
			// one has that name, and the cast throws when the found control is not a T.
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Clicks with the mouse at a point of a grid's table control.
		/// </summary>
		internal static void Click(GridTableControl table, int x, int y)
		{
			// The same arguments go to the mouse-down and mouse-up handlers, making one left click
			// at (x, y) in the table control's client coordinates.
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
			PenStyleGridControlTests.Raise(table, "OnMouseDown", e);
			PenStyleGridControlTests.Raise(table, "OnMouseUp", e);
		}

		/// <summary>
		/// Clicks the button at the right end of the last column's cell in the first record row.
		/// </summary>
		internal static void ClickSettingsButton(GridGroupingControl grid)
		{
			// Repainting and pumping messages first lets the grid finish layout before positions
			// are computed from its column widths and row heights.
			grid.TableControl.Refresh();
			Application.DoEvents();
			// The sum of all column widths is the right edge of the last column when columns start
			// at x = 0. For widths 100, 80 and 120 the sum is 300 and the click lands at x = 295,
			// 5 pixels inside that edge.
			int right = grid.TableDescriptor.Columns.Cast<GridColumnDescriptor>().Sum(column => column.Width);
			// The y coordinate is the header row height plus half a record row, the middle of the
			// first record row; a 22-pixel header and 20-pixel rows give y = 32.
			Click(grid.TableControl, right - 5, grid.TableOptions.ColumnHeaderRowHeight + grid.TableOptions.RecordRowHeight / 2);
		}

		/// <summary>
		/// Clicks the row header of a row of the dialog's colour grid, selecting that row.
		/// </summary>
		internal static void SelectColorRow(Form dialog, int row)
		{
			GridGroupingControl grid = Find<GridGroupingControl>(dialog, "gridGroupingControl");
			// x = 5 hits the row header, and y is the row's top plus 5 with no column header
			// height added. With 20-pixel rows, row 0 is clicked at y = 5 and row 1 at y = 25.
			Click(grid.TableControl, 5, row * grid.TableOptions.RecordRowHeight + 5);
		}

		[Fact]
		public void BrushTypeSwitchKeepsEachTypesSettingsAndBuildsMatchingBrushes()
		{
			NamedBrushDescription fill = new NamedBrushDescription("Fill", Color.Green);
			List<string> properties = new List<string>();
			int changes = 0;
			fill.PropertyChanged += (sender, e) => properties.Add(e.PropertyName);
			fill.Changed += (sender, e) => changes++;
			Assert.Equal(BrushType.Solid, fill.BrushType);

			// Switching to Gradient creates a GradientBrushTypeSettings seeded from the solid
			// colour. It gives two property notifications in this order, a single Changed event,
			// and a brush blending green into white.
			fill.BrushType = BrushType.Gradient;
			GradientBrushTypeSettings gradient = Assert.IsType<GradientBrushTypeSettings>(fill.BrushTypeSettings);
			Assert.Equal(new[] { "BrushType", "BrushTypeSettings" }, properties);
			Assert.Equal(1, changes);
			using (LinearGradientBrush brush = Assert.IsType<LinearGradientBrush>(fill.CreateBrush()))
			{
				Assert.Equal(new[] { Color.Green.ToArgb(), Color.White.ToArgb() }, brush.InterpolationColors.Colors.Select(color => color.ToArgb()));
			}
			// Clone copies the colour array, so editing the copy leaves the original's first
			// colour green.
			GradientBrushTypeSettings copy = (GradientBrushTypeSettings)gradient.Clone();
			copy.Colors[0] = Color.Red;
			Assert.Equal(Color.Green, gradient.Colors[0]);
			// Updating the active settings raises Changed on the description.
			gradient.Update(GradientType.Vertical, new[] { Color.Blue, Color.Yellow, Color.Red });
			Assert.Equal(2, changes);

			// Going back to Solid restores the green solid settings, and the now inactive gradient
			// still raises Changed on the description when updated.
			fill.BrushType = BrushType.Solid;
			Assert.Equal(Color.Green, ((SolidBrushTypeSettings)fill.BrushTypeSettings).Color);
			gradient.Update(GradientType.Horizontal, gradient.Colors);
			Assert.Equal(3, changes);
			// None builds a SolidBrush of Color.Transparent rather than returning no brush.
			fill.BrushType = BrushType.None;
			using (SolidBrush none = Assert.IsType<SolidBrush>(fill.CreateBrush()))
			{
				Assert.Equal(Color.Transparent, none.Color);
			}
			// Switching back returns the very same gradient object, so each type's settings are
			// kept while another type is active.
			fill.BrushType = BrushType.Gradient;
			Assert.Same(gradient, fill.BrushTypeSettings);

			// A solid colour read back becomes Solid settings, and a transparent solid brush
			// becomes None.
			fill.SetDescription(new SolidBrush(Color.Red));
			Assert.Equal(BrushType.Solid, fill.BrushType);
			Assert.Equal(Color.Red, ((SolidBrushTypeSettings)fill.BrushTypeSettings).Color);
			fill.SetDescription(new SolidBrush(Color.Transparent));
			Assert.Equal(BrushType.None, fill.BrushType);
			// An enum value outside the known brush types is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => fill.BrushType = BrushType.UnknownEnumValue);
		}

		[Fact]
		public void GradientBrushReadBackKeepsItsDirectionAndColours()
		{
			Color[] colors = { Color.Red, Color.Lime, Color.Blue };
			NamedBrushDescription read = new NamedBrushDescription("Read", Color.Green);
			// The brush is disposed as soon as SetDescription returns, so the read-back settings
			// must not depend on it.
			using (Brush brush = new GradientBrushTypeSettings(colors, GradientType.ForwardDiagonal).CreateBrush())
			{
				read.SetDescription(brush);
			}
			GradientBrushTypeSettings settings = Assert.IsType<GradientBrushTypeSettings>(read.BrushTypeSettings);
			Assert.Equal(GradientType.ForwardDiagonal, settings.GradientType);
			// Colours are compared by ARGB because Color equality also compares names, and
			// Color.Red differs from a colour read back with the same value.
			Assert.Equal(colors.Select(color => color.ToArgb()), settings.Colors.Select(color => color.ToArgb()));
			// This description is built without a colour argument.
			NamedBrushDescription fromMode = new NamedBrushDescription("Mode");
			// A brush made directly with LinearGradientMode.Vertical and a two-colour blend must
			// also read back as Vertical, not only brushes made by GradientBrushTypeSettings.
			using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, 100, 50), Color.Red, Color.Blue, LinearGradientMode.Vertical))
			{
				brush.InterpolationColors = new ColorBlend { Colors = new[] { Color.Red, Color.Blue }, Positions = new[] { 0f, 1f } };
				fromMode.SetDescription(brush);
			}
			Assert.Equal(GradientType.Vertical, ((GradientBrushTypeSettings)fromMode.BrushTypeSettings).GradientType);
			// Only checks that creating a brush from eleven colours does not throw; the brush is
			// disposed at once.
			using (new GradientBrushTypeSettings(Enumerable.Repeat(Color.Red, 11).ToArray(), GradientType.Horizontal).CreateBrush())
			{
			}
		}

		[Fact]
		public void GradientPickedInTheGridIsEditedInTheDialogWithAtLeastTwoColours()
		{
			NamedBrushDescription fill = new NamedBrushDescription("Fill", Color.Green);
			using (Form form = new Form { Size = new Size(500, 300) })
			{
				// The form is shown and messages pumped so the grid builds its rows before they
				// are located and clicked.
				BrushGridGroupingControl grid = new BrushGridGroupingControl { Dock = DockStyle.Fill };
				form.Controls.Add(grid);
				grid.DataSource = new NamedGdiObjectDescriptionCollection<NamedBrushDescription> { fill };
				form.Show();
				Application.DoEvents();
				int row = PenStyleGridControlTests.FirstRecordRow(grid);

				// Chooses the gradient type by its localized text in the drop-down of column 2 of
				// the record row.
				PenStyleGridControlTests.PickFromList(grid.TableControl, row, 2, BrushType.Gradient.ToLocalizedString());
				Assert.Equal(BrushType.Gradient, fill.BrushType);
				// Captured now so the later asserts can check that the dialogs edit this object in
				// place instead of replacing it.
				GradientBrushTypeSettings settings = (GradientBrushTypeSettings)fill.BrushTypeSettings;
				// Column 3 of the same row now uses the settings cell type, whose button opens the
				// dialog.
				Assert.Equal("BrushTypeSettingsCell", grid.TableControl.GetViewStyleInfo(row, 3).CellType);

				// Registered before ClickSettingsButton because that click shows the dialog
				// modally and does not return until the dialog closes.
				Func<Exception> shown = WhenDialogShows("GradientBrushTypeSettingsDialog", dialog =>
				{
					Button remove = Find<Button>(dialog, "buttonRemove");
					GridGroupingControl colors = Find<GridGroupingControl>(dialog, "gridGroupingControl");
					SelectColorRow(dialog, 0);
					remove.PerformClick();
					// After one removal the colour grid holds two records.
					Assert.Equal(2, colors.Table.Records.Count);
					Find<Button>(dialog, "buttonAdd").PerformClick();
					// Adding a third colour enables Remove again.
					Assert.True(remove.Enabled);
					SelectColorRow(dialog, 0);
					remove.PerformClick();
					// Back at two colours, Remove is disabled, and the Delete key does not remove
					// a row either, so two colours is the minimum.
					Assert.False(remove.Enabled);
					PenStyleGridControlTests.Raise(colors.TableControl, "OnKeyDown", new KeyEventArgs(Keys.Delete));
					Assert.Equal(2, colors.Table.Records.Count);
					Find<ComboBoxAdv>(dialog, "comboBoxAdvGradientType").SelectedItem = GradientType.Vertical.ToLocalizedString();
					// OK writes the edited colours and the Vertical direction back into the
					// settings.
					Find<Button>(dialog, "buttonOk").PerformClick();
				});
				ClickSettingsButton(grid);
				// A null result means every assert inside the dialog passed.
				Assert.Null(shown());
				Assert.Same(settings, fill.BrushTypeSettings);
				Assert.Equal(GradientType.Vertical, settings.GradientType);
				Assert.Equal(new[] { Color.White.ToArgb(), Color.White.ToArgb() }, settings.Colors.Select(color => color.ToArgb()));

				// The array reference is kept so the Cancel path can be checked for leaving Colors
				// untouched, not merely equal.
				Color[] kept = settings.Colors;
				shown = WhenDialogShows("GradientBrushTypeSettingsDialog", dialog =>
				{
					Find<ComboBoxAdv>(dialog, "comboBoxAdvGradientType").SelectedItem = GradientType.Horizontal.ToLocalizedString();
					Find<Button>(dialog, "buttonCancel").PerformClick();
				});
				ClickSettingsButton(grid);
				Assert.Null(shown());
				// Cancel discards the Horizontal choice and keeps the same colour array.
				Assert.Equal(GradientType.Vertical, settings.GradientType);
				Assert.Same(kept, settings.Colors);
			}
		}
	}
}
