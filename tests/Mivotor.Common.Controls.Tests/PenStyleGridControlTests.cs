/*
 * Tests drive the Syncfusion pen-style grids as a user would: make a cell current, open its combo
 * drop-down with F4 and click an entry in the list. Then they check the bound description object.
 * The first test covers a style description collection in PenStyleGridControl. The second covers a
 * named pen description collection in PenGridGroupingControl, where the dash and width columns sit
 * one place further right. Both tests check that each pick raises PropertyChanged and Changed
 * once, in pick order, and that lookup by name is case-sensitive. The second also converts between
 * the description and a GDI+ Pen in both directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Mivotor.Common.Controls.PlotControls;
using Mivotor.Common.Controls.PlotGridControls;
using Mivotor.Common.Plotting.Model;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Named pen styles edited in a grid, in both generations (style descriptions and named
	/// pen descriptions).
	/// </summary>
	public class PenStyleGridControlTests
	{
		/// <summary>
		/// Calls a protected event raiser of a control, as the window would on user input.
		/// </summary>
		internal static void Raise(Control control, string method, EventArgs e)
		{
			// Only raisers declared on Control that take a single event-argument parameter can be
			// reached, because the lookup is by name on typeof(Control).
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		/// <summary>
		/// Makes a cell current, opens its drop-down with F4 and clicks <paramref name="value"/> in the list.
		/// </summary>
		internal static void PickFromList(GridTableControl table, int row, int col, object value)
		{
			GridCurrentCell cell = table.CurrentCell;
			cell.MoveTo(row, col);
			// F4 opens the current cell's drop-down; the assertion confirms it opened before the
			// list is touched.
			Raise(table, "OnKeyDown", new KeyEventArgs(Keys.F4));
			Assert.True(cell.IsDroppedDown);
			// The entries live in the combo renderer's list box part, so value must be one of its
			// items.
			ListBox list = ((GridComboBoxCellRenderer)cell.Renderer).ListBoxPart;
			list.SelectedItem = value;
			// A left mouse-up on the list commits the selected item and closes the drop-down,
			// which the following assertion confirms.
			Raise(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.False(cell.IsDroppedDown);
		}

		internal static int FirstRecordRow(GridGroupingControl grid)
		{
			// Skips display elements that carry no record, so the result is the index of the first
			// data row.
			return Enumerable.Range(0, grid.Table.DisplayElements.Count).First(i => grid.Table.DisplayElements[i].GetRecord() != null);
		}

		[Fact]
		public void DashAndWidthPickedInTheGridReachTheStyleDescription()
		{
			StyleDescriptionCollection<PenStyleDescription> styles = new StyleDescriptionCollection<PenStyleDescription>
			{
				new PenStyleDescription("Peak", PenStyleDescription.LineWidthUnit.Point)
			};
			PenStyleDescription peak = styles["Peak"];
			List<string> properties = new List<string>();
			int changes = 0;
			peak.PropertyChanged += (sender, e) => properties.Add(e.PropertyName);
			peak.Changed += (sender, e) => changes++;
			using (Form form = new Form())
			{
				PenStyleGridControl control = new PenStyleGridControl { DataSource = styles, Dock = DockStyle.Fill };
				form.Controls.Add(control);
				// The form is shown and pending messages run so the grid has laid out its table
				// before cells are addressed.
				form.Show();
				Application.DoEvents();
				GridGroupingControl grid = control.Controls.OfType<GridGroupingControl>().Single();
				int row = FirstRecordRow(grid);

				// In this grid column 3 holds the dash and column 2 the width. Dash is picked
				// first, so the property names arrive as DashType then LineWidth.
				PickFromList(grid.TableControl, row, 3, DashType.Dot);
				PickFromList(grid.TableControl, row, 2, LineWidth.ThreePt);
				Assert.Equal(DashType.Dot, peak.DashType);
				Assert.Equal(LineWidth.ThreePt, peak.LineWidth);
				Assert.Equal(new[] { "DashType", "LineWidth" }, properties);
				Assert.Equal(2, changes);

				// ThreePt becomes a width of 3f in the converted PenStyle.
				PenStyle style = peak.ConvertToPenStyle();
				Assert.Equal(3f, style.Width);
				Assert.Equal(DashType.Dot, style.DashType);

				// Column 1 of the record row is read-only.
				Assert.True(grid.TableControl.GetViewStyleInfo(row, 1).ReadOnly);
			}
			// "Peak" exists, yet "peak" throws: names are matched case-sensitively.
			Assert.Throws<ArgumentException>(() => styles["peak"]);
		}

		[Fact]
		public void NamedPenEditedInTheGroupingGridUpdatesAndReadsPens()
		{
			NamedGdiObjectDescriptionCollection<NamedPenDescription> pens = new NamedGdiObjectDescriptionCollection<NamedPenDescription>
			{
				new NamedPenDescription("Baseline", Color.Blue)
			};
			NamedPenDescription baseline = pens["Baseline"];
			List<string> properties = new List<string>();
			int changes = 0;
			baseline.PropertyChanged += (sender, e) => properties.Add(e.PropertyName);
			baseline.Changed += (sender, e) => changes++;
			using (Form form = new Form())
			{
				PenGridGroupingControl grid = new PenGridGroupingControl { DataSource = pens, Dock = DockStyle.Fill };
				form.Controls.Add(grid);
				form.Show();
				Application.DoEvents();
				int row = FirstRecordRow(grid);

				// Here column 4 holds the dash and column 3 the width.
				PickFromList(grid.TableControl, row, 4, DashType.DashDot);
				PickFromList(grid.TableControl, row, 3, LineWidth.OnePt);
				Assert.Equal(DashType.DashDot, baseline.DashType);
				Assert.Equal(LineWidth.OnePt, baseline.LineWidth);
				Assert.Equal(new[] { "DashType", "LineWidth" }, properties);
				Assert.Equal(2, changes);
			}

			using (Pen pen = new Pen(Color.Black, 5))
			{
				// UpdatePen overwrites all three pen settings: the colour becomes blue, the width
				// of 5 becomes 0.353 for OnePt (to three places), and the dash becomes DashDot.
				baseline.UpdatePen(pen);
				Assert.Equal(Color.Blue.ToArgb(), pen.Color.ToArgb());
				Assert.Equal(0.353f, pen.Width, 3);
				Assert.Equal(DashStyle.DashDot, pen.DashStyle);

				pen.Color = Color.Red;
				pen.Width = 1.0f;
				pen.DashStyle = DashStyle.Dot;
				// SetDescription reads the pen back: red, width 1.0 becomes ThreePt, and Dot; the
				// Changed count goes from 2 to 5.
				baseline.SetDescription(pen);
			}
			Assert.Equal(new ChromeleonColor(Color.Red), baseline.ChromeleonColor);
			Assert.Equal(LineWidth.ThreePt, baseline.LineWidth);
			Assert.Equal(DashType.Dot, baseline.DashType);
			Assert.Equal(5, changes);
			Assert.Throws<ArgumentException>(() => pens["baseline"]);
		}
	}
}
