/*
 * Tests ToolStripGridTextFinder against a grouping grid bound to three rows: alpha, beta and
 * alphabet. Setting Text searches at once and moves the grid's current cell. FindNext, Enter,
 * FindPrevious and Shift+Enter step through the matches, and opening the drop-down lists past
 * search strings. A failed search turns the box red and leaves the cell in place. Results are read
 * back from the current cell's value and from the grid's painted pixels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Find text in a grid from a toolbar box.
	/// </summary>
	public class ToolStripGridTextFinderTests
	{
		private class Finder : ToolStripGridTextFinder
		{
			public void PressEnter(bool shift)
			{
				OnKeyDown(new KeyEventArgs(Keys.Return | (shift ? Keys.Shift : Keys.None)));
			}

			public void OpenDropDown()
			{
				OnDropDown(EventArgs.Empty);
			}
		}

		private static string CurrentText(GridControlBase grid)
		{
			// Reads the value the grid shows at its current cell, so assertions compare the cell
			// the finder moved to.
			return Convert.ToString(((GridTableControl)grid).GetViewStyleInfo(grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex).CellValue);
		}

		private static bool ShowsYellow(Control control)
		{
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				for (int y = 0; y < bitmap.Height; y++)
				{
					for (int x = 0; x < bitmap.Width; x++)
					{
						// Needs an exact ARGB match on pure yellow and returns at the first such
						// pixel.
						if (bitmap.GetPixel(x, y).ToArgb() == Color.Yellow.ToArgb())
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private static void WithGrid(Action<Finder, GridTableControl> test)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add("alpha");
			table.Rows.Add("beta");
			table.Rows.Add("alphabet");
			using (Form form = new Form { Size = new Size(400, 300) })
			{
				GridGroupingControl grid = new GridGroupingControl { Dock = DockStyle.Fill };
				ToolStrip strip = new ToolStrip();
				Finder finder = new Finder();
				strip.Items.Add(finder);
				form.Controls.Add(grid);
				form.Controls.Add(strip);
				grid.DataSource = table;
				form.Show();
				Application.DoEvents();
				finder.Grid = grid.TableControl;
				test(finder, grid.TableControl);
			}
		}

		[Fact]
		public void FindsAsYouTypeStepsThroughMatchesAndKeepsHistory()
		{
			WithGrid((finder, grid) =>
			{
				finder.Text = "bet";
				// alpha does not contain bet, so the first match is beta in the second row.
				Assert.Equal("beta", CurrentText(grid));
				Assert.True(ShowsYellow(grid));

				finder.FindNext();
				Assert.Equal("alphabet", CurrentText(grid));
				finder.PressEnter(false);
				// Only beta and alphabet match; stepping forward from alphabet, the last row,
				// wraps back to beta.
				Assert.Equal("beta", CurrentText(grid));
				finder.PressEnter(true);
				// Shift+Enter steps backwards and wraps from beta to alphabet.
				Assert.Equal("alphabet", CurrentText(grid));
				finder.FindPrevious();
				Assert.Equal("beta", CurrentText(grid));

				finder.OpenDropDown();
				Assert.Equal(new object[] { "bet" }, finder.Items.Cast<object>().ToArray());
			});
		}

		[Fact]
		public void NotFoundTurnsRedAndKeepsTheCellUntilTheTextIsCleared()
		{
			WithGrid((finder, grid) =>
			{
				finder.Text = "bet";
				Assert.Equal("beta", CurrentText(grid));
				Color normal = finder.BackColor;

				finder.Text = "betz";
				Assert.Equal(Color.Red, finder.BackColor);
				Assert.Equal(Color.White, finder.ForeColor);
				Assert.Equal("beta", CurrentText(grid));
				Assert.False(ShowsYellow(grid));

				finder.Text = string.Empty;
				Assert.Equal(normal, finder.BackColor);
			});
		}
	}
}
