/*
 * Shows a ChromeleonColorPicker, finds a colour's swatch by moving the mouse over every pixel, and
 * checks the tool tip, the Picked event and SelectedColor. It then edits a grid colour cell
 * through its text box. Empty and unknown colour text is refused with resource-text messages, and
 * a localized colour name is saved to the DataTable.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using Mivotor.Common.Controls.PlotControls;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Picking a colour in the Chromeleon colour picker and in a grid colour cell.
	/// </summary>
	public class ChromeleonColorPickerTests
	{
		/// <summary>
		/// Subclass giving the test access to the picker's protected tool tip text, highlighted
		/// item and mouse handlers.
		/// </summary>
		private class PointingPicker : ChromeleonColorPicker
		{
			public PointingPicker(ChromeleonColorPickerGroups groups)
				: base(groups)
			{
			}

			public string ShownToolTip
			{
				get { return ToolTipText; }
			}

			/// <summary>
			/// Moves the mouse over the picker until a swatch of <paramref name="color"/> is under
			/// it, then clicks there.
			/// </summary>
			public bool ClickColor(Color color)
			{
				// Scans row by row from the top-left pixel, so the first pixel whose hover
				// highlights that colour is clicked. This costs up to Width x Height mouse moves
				// and returns false when no swatch matches.
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
						OnMouseMove(e);
						if (HighLightedItem != null && HighLightedItem.Color == color)
						{
							OnMouseClick(e);
							return true;
						}
					}
				}
				return false;
			}
		}

		private static string ResourceText(string name)
		{
			// Reads strings from the controls assembly's resources, so expected messages match the
			// current UI culture.
			return new ResourceManager("Mivotor.Common.Controls.Properties.Resources", typeof(ChromeleonColorPicker).Assembly).GetString(name);
		}

		[Fact]
		public void PicksChromeleon6ColourAndNamesItInTheToolTip()
		{
			using (Form form = new Form())
			{
				PointingPicker picker = new PointingPicker(ChromeleonColorPickerGroups.ChromeleonDefault);
				// The default set holds Chromeleon6Group followed by RecentGroup.
				Assert.Equal(new[] { picker.Chromeleon6Group, picker.RecentGroup }, picker.Groups);
				// The client area is sized to the picker so every swatch can be reached.
				form.ClientSize = picker.Size;
				form.Controls.Add(picker);
				form.Show();
				Application.DoEvents();

				Color picked = Color.Empty;
				picker.Picked += (sender, e) => picked = e.Color;
				Assert.True(picker.ClickColor(Chromeleon6ColorConverter.Lavender));
				string name;
				Chromeleon6ColorConverter.TryGetLocalizedNameFromColor(Chromeleon6ColorConverter.Lavender, out name);
				// The tool tip shows the localized name of the clicked colour.
				Assert.Equal(name, picker.ShownToolTip);
				Assert.Equal(Chromeleon6ColorConverter.Lavender, picked);
				Assert.Equal(Chromeleon6ColorConverter.Lavender, picker.SelectedColor);
			}
		}

		[Fact]
		public void GridColourCellSavesNamesAndRejectsEmptyOrUnknownText()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Colour", typeof(string));
			table.Rows.Add("Red");
			using (Form form = new Form())
			{
				GridGroupingControl grid = new GridGroupingControl { Dock = DockStyle.Fill };
				form.Controls.Add(grid);
				grid.DataSource = table;
				// Registers the colour cell model under ColorCell and assigns it to every record
				// cell of the Colour column.
				grid.TableModel.CellModels.Add("ColorCell", new GridDropDownColorUIAdvCellModel(grid.TableModel));
				grid.TableDescriptor.Columns["Colour"].Appearance.AnyRecordFieldCell.CellType = "ColorCell";
				form.Show();
				Application.DoEvents();

				GridCurrentCell cell = grid.TableControl.CurrentCell;
				// Turns off the error message box so a failed confirm reports through ErrorMessage
				// instead of opening a modal box.
				cell.ShowErrorMessageBox = false;
				// The first display element that holds a record, skipping header elements.
				int row = Enumerable.Range(0, grid.Table.DisplayElements.Count).First(i => grid.Table.DisplayElements[i].GetRecord() != null);
				cell.MoveTo(row, 1);
				Assert.IsType<GridDropDownColorUIAdvCellRenderer>(cell.Renderer);
				Rectangle bounds = cell.Renderer.GetCellBoundsCore(row, 1);
				// Clicking inside the current cell shows its text box, the only visible one
				// afterwards.
				BrushGridGroupingControlTests.Click(grid.TableControl, bounds.X + 5, bounds.Y + 5);
				TextBox typed = grid.TableControl.Controls.OfType<TextBox>().Single(box => box.Visible);

				typed.Text = string.Empty;
				// ConfirmChanges fails for empty text and for unknown names, each with its own
				// resource message; the second message has the typed text formatted in.
				Assert.False(cell.ConfirmChanges(false));
				Assert.Equal(ResourceText("ERR_ColorCellModel_EmptyColor"), cell.ErrorMessage);

				typed.Text = "nope";
				Assert.False(cell.ConfirmChanges(false));
				Assert.Equal(string.Format(ResourceText("ERR_ColorCellModel_InvalidColor"), "nope"), cell.ErrorMessage);

				// A name produced by LocalizedChromeleonColorConverter is accepted and stored in
				// the DataTable as that same string.
				string lavender = LocalizedChromeleonColorConverter.ColorToString(Chromeleon6ColorConverter.Lavender, true);
				typed.Text = lavender;
				Assert.True(cell.ConfirmChanges(false));
				Assert.Equal(lavender, table.Rows[0]["Colour"]);
			}
		}
	}
}
