/*
 * Tests GridParametersManager keyed by Guid. It attaches a grouping grid under an id, saves its
 * column widths, exports the settings as XML and parses them back, and restores the widths when a
 * new grid is attached under the same id. Missing or bad input must throw or return null.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// A grouping grid's column layout kept per view id, stored as XML and restored.
	/// </summary>
	public class GridParametersManagerTests
	{
		/// <summary>
		/// Each grid gets its own table with the columns Name and Amount and one row. It is docked
		/// in the given form, so it is disposed with that form.
		/// </summary>
		private static GridGroupingControl NewGrid(Form form)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Amount", typeof(double));
			table.Rows.Add("a", 1.0);
			GridGroupingControl grid = new GridGroupingControl { DataSource = table, Dock = DockStyle.Fill };
			form.Controls.Add(grid);
			return grid;
		}

		[Fact]
		public void SavedWidthsGoToXmlAndComeBackWhenTheViewIsAttachedAgain()
		{
			using (Form form = new Form())
			{
				GridParametersManager<Guid> manager = new GridParametersManager<Guid>();
				Guid id = Guid.NewGuid();
				GridGroupingControl grid = NewGrid(form);
				// The first attach for an id reports no return visit.
				manager.Attach(id, grid);
				Assert.False(manager.ReturnVisit);
				grid.TableDescriptor.Columns["Amount"].Width = 155;
				manager.SaveSettings(id, grid);

				// GetGridParametersFromXml reads the saved columns back in table order, with the
				// width set before saving.
				IColumnsManagementInfo info = GridParametersManager<Guid>.GetGridParametersFromXml(manager.GridParametersToXml());
				Assert.Equal(new[] { "Name", "Amount" }, info.ColumnVisibilityManagement.Select(column => column.OriginalName));
				Assert.Equal(155, info.ColumnVisibilityManagement[1].Width);

				GridGroupingControl again = NewGrid(form);
				// A second attach under the same id reports a return visit and applies the saved
				// width to the new grid.
				manager.Attach(id, again);
				Assert.True(manager.ReturnVisit);
				Assert.Equal(155, again.TableDescriptor.Columns["Amount"].Width);
			}
		}

		[Fact]
		public void MissingOrBadInputIsRefused()
		{
			// Null throws ArgumentNullException, unclosed XML throws ArgumentException, and an
			// empty root element gives null.
			Assert.Throws<ArgumentNullException>(() => GridParametersManager<Guid>.GetGridParametersFromXml(null));
			Assert.Throws<ArgumentException>(() => GridParametersManager<Guid>.GetGridParametersFromXml("<gridparams>"));
			Assert.Null(GridParametersManager<Guid>.GetGridParametersFromXml("<gridparams/>"));

			using (Form form = new Form())
			{
				GridParametersManager<Guid> manager = new GridParametersManager<Guid>();
				Guid id = Guid.NewGuid();
				manager.Attach(id, NewGrid(form));
				// Apply throws ArgumentException for an id never attached, and also for the
				// attached id without saved settings. A null grid throws ArgumentNullException in
				// Apply and in Attach.
				Assert.Throws<ArgumentException>(() => manager.Apply(Guid.NewGuid(), NewGrid(form)));
				Assert.Throws<ArgumentException>(() => manager.Apply(id, NewGrid(form)));
				Assert.Throws<ArgumentNullException>(() => manager.Apply(id, null));
				Assert.Throws<ArgumentNullException>(() => manager.Attach(id, null));
			}
		}
	}
}
