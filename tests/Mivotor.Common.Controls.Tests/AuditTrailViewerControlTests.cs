/*
 * Tests for AuditTrailViewerControl, using one fake that serves as the viewable trail, its data
 * set and every row. The fake records each requested time range, so tests can check which range
 * the viewer asked for and how often. It also returns one magenta bitmap for every image cell, so
 * a pixel scan of the rendered grid shows whether cell images are drawn. One test checks the
 * default range, the row count, the headers and the images. The other checks that the date pickers
 * stay ordered, that a negative reload queries nothing and that clearing the trail empties the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Common.Controls.AuditTrailViewer;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Viewing the audit trail of a date range, with images in cells.
	/// </summary>
	public class AuditTrailViewerControlTests
	{
		private class FakeAuditTrail : IAuditTrailViewable, IAuditTrailData, IAuditTrailDataRow
		{
			/// <summary>
			/// Every GetData call appends its range here; the tests read it to check both the range
			/// and the number of requests.
			/// </summary>
			public readonly List<Tuple<DateTime, DateTime>> Requests = new List<Tuple<DateTime, DateTime>>();
			/// <summary>
			/// Filled with pure magenta so ShowsMagenta can find it by an exact ARGB match.
			/// </summary>
			public readonly Bitmap Image = new Bitmap(8, 8);

			public FakeAuditTrail()
			{
				using (Graphics g = Graphics.FromImage(Image))
				{
					g.Clear(Color.Magenta);
				}
			}

			public IEnumerable<AuditTrailColumnInfo> Columns
			{
				get
				{
					// The second argument is what the first test expects as the header text:
					// Operator and Operation.
					yield return new AuditTrailColumnInfo("User", "Operator", 80, typeof(string), false);
					yield return new AuditTrailColumnInfo("Action", "Operation", 120, typeof(string), true);
				}
			}

			public Control CustomViewerControl
			{
				get { return null; }
			}

			public int RowCount
			{
				get { return 3; }
			}

			public IAuditTrailData GetData(DateTime timeFrom, DateTime timeTo)
			{
				Requests.Add(Tuple.Create(timeFrom, timeTo));
				return this;
			}

			/// <summary>
			/// Returns itself for any index, so all three rows give the same values and the same
			/// image.
			/// </summary>
			public IAuditTrailDataRow GetRow(int index)
			{
				return this;
			}

			public object GetValue(string fieldId)
			{
				// Any field other than User reads "signed".
				return fieldId == "User" ? "anna" : "signed";
			}

			public Image GetImage(string field)
			{
				return Image;
			}
		}

		/// <summary>
		/// Renders the control into a bitmap of its own size and scans row by row, stopping at the
		/// first exact magenta pixel.
		/// </summary>
		private static bool ShowsMagenta(Control control)
		{
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				for (int y = 0; y < bitmap.Height; y++)
				{
					for (int x = 0; x < bitmap.Width; x++)
					{
						if (bitmap.GetPixel(x, y).ToArgb() == Color.Magenta.ToArgb())
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		[Fact]
		public void ShowsLastMonthOfTheTrailWithImages()
		{
			using (Form form = new Form { Size = new Size(600, 400) })
			{
				AuditTrailViewerControl viewer = new AuditTrailViewerControl { Dock = DockStyle.Fill };
				form.Controls.Add(viewer);
				form.Show();
				FakeAuditTrail trail = new FakeAuditTrail();
				viewer.AuditTrail = trail;
				// For example, if today is 15 March, the assertion below expects 1 February 00:00
				// through 15 March 23:59:59.999.
				viewer.ReloadData(0);

				DateTime now = DateTime.Now;
				DateTime start = new DateTime(now.Year, now.Month, 1).AddMonths(-1);
				// Single also fails if the viewer fetched data more than once.
				Assert.Equal(Tuple.Create(start, now.Date + new TimeSpan(0, 23, 59, 59, 999)), trail.Requests.Single());
				Assert.Equal(3, viewer.Grid.Table.Records.Count);
				Assert.Equal(new[] { "Operator", "Operation" }, viewer.Grid.TableDescriptor.Columns.Cast<Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor>().Select(c => c.HeaderText));
				// Lets queued paint messages run, so the grid has drawn its cells before the scan.
				Application.DoEvents();
				Assert.True(ShowsMagenta(viewer.Grid.TableControl));
			}
		}

		[Fact]
		public void RangeStaysOrderedAndNoTrailEmptiesTheView()
		{
			using (Form form = new Form())
			{
				AuditTrailViewerControl viewer = new AuditTrailViewerControl();
				form.Controls.Add(viewer);
				form.Show();
				FakeAuditTrail trail = new FakeAuditTrail();
				viewer.AuditTrail = trail;
				viewer.ReloadData(0);

				DateTimePicker startPicker = (DateTimePicker)viewer.Controls["dateTimePickerStart"];
				DateTimePicker endPicker = (DateTimePicker)viewer.Controls["dateTimePickerEnd"];
				// Start is put ten days past the end; the assertion only demands that the two
				// dates end up equal.
				startPicker.Value = endPicker.Value.Date.AddDays(10);
				Assert.Equal(startPicker.Value.Date, endPicker.Value.Date);
				endPicker.Value = startPicker.Value.Date.AddDays(-20);
				Assert.Equal(endPicker.Value.Date, startPicker.Value.Date);

				// The request count stays at one, so a negative argument must not query the trail.
				viewer.ReloadData(-5);
				Assert.Single(trail.Requests);

				// Without a trail, a reload must leave the grid with no records.
				viewer.AuditTrail = null;
				viewer.ReloadData(0);
				Assert.Equal(0, viewer.Grid.Table.Records.Count);
			}
		}
	}
}
