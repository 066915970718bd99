/*
 * Tests TabControlWithPageManagement inside a shown form, so handles and layout exist before each
 * check. A placeholder page carrying NoItemsDefinedText stands alone while there are no data
 * pages, hides once one is added and returns when they are cleared. New pages come only from
 * NewTabRequested handlers, which run when the strip's single tab primitive is clicked. Read-only
 * mode disables page content and blocks that button.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Tabbed view with an add-tab button and closable pages.
	/// </summary>
	public class TabControlWithPageManagementTests
	{
		private class Tabs : TabControlWithPageManagement
		{
			public void ClickNewTabButton()
			{
				// Single throws unless the host holds exactly one primitive, the new-tab button.
				Rectangle bounds = TabPrimitivesHost.TabPrimitives.Single().Bounds;
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}

			/// <summary>
			/// Looks along the tab strip for the first data tab.
			/// </summary>
			public TabPageAdv FirstDataTabOnStrip()
			{
				TabPageAdv page = null;
				// Scans the row at y = 6 from left to right and stops at the first point
				// TryGetDataTab resolves; null means no data tab sits on that row.
				for (int x = 0; x < Width && page == null; x++)
				{
					TryGetDataTab(new Point(x, 6), out page);
				}
				return page;
			}
		}

		private static void WithTabs(Action<Tabs> test)
		{
			using (Form form = new Form { Size = new Size(400, 300) })
			{
				Tabs tabs = new Tabs { Dock = DockStyle.Fill, NewTabToolTip = "New", ShouldShowTabCloseButton = true, NoItemsDefinedText = "No methods" };
				form.Controls.Add(tabs);
				form.Show();
				// DoEvents lets the shown form process its pending messages before the test runs.
				Application.DoEvents();
				test(tabs);
			}
		}

		[Fact]
		public void NewTabButtonRequestsPagesAndReadOnlyStateDisablesThem()
		{
			WithTabs(tabs =>
			{
				TabPageAdv placeholder = tabs.Pages.Single();
				Assert.Empty(tabs.DataPages);
				Assert.Equal("No methods", placeholder.Controls.Cast<Control>().Single().Text);
				Assert.Null(tabs.FirstDataTabOnStrip());

				tabs.NewTabRequested += (sender, e) =>
				{
					// Pages are named from the current count, so the first request gives P0 and
					// the next gives P1.
					TabPageAdv page = new TabPageAdv { Text = "P" + tabs.DataPages.Count() };
					page.Controls.Add(new TextBox());
					tabs.AddPage(page);
				};
				tabs.ClickNewTabButton();
				TabPageAdv first = tabs.DataPages.Single();
				Assert.Equal("P0", first.Text);
				Assert.False(placeholder.TabVisible);
				Assert.Same(first, tabs.FirstDataTabOnStrip());
				// The paint comes before the ShowTabCloseButton check, as in the other test, where
				// the same property reads false once only the placeholder is left.
				using (Bitmap bitmap = new Bitmap(tabs.Width, tabs.Height))
				{
					tabs.DrawToBitmap(bitmap, new Rectangle(Point.Empty, tabs.Size));
				}
				Assert.True(tabs.ShowTabCloseButton);

				tabs.SetReadOnlyState(true, TabControlWithPageManagement.s_DefaultControlAction);
				Assert.False(first.Controls[0].Enabled);
				Assert.False(tabs.ShouldShowTabCloseButton);
				tabs.ClickNewTabButton();
				Assert.Single(tabs.DataPages);

				tabs.SetReadOnlyState(false, TabControlWithPageManagement.s_DefaultControlAction);
				Assert.True(first.Controls[0].Enabled);
				tabs.ClickNewTabButton();
				Assert.Equal(new[] { "P0", "P1" }, tabs.DataPages.Select(page => page.Text));
			});
		}

		[Fact]
		public void PlaceholderCannotBeClosedAndReturnsWhenDataPagesGo()
		{
			WithTabs(tabs =>
			{
				TabPageAdv placeholder = tabs.Pages.Single();
				placeholder.Close();
				Assert.Same(placeholder, tabs.Pages.Single());

				tabs.AddPage(new TabPageAdv { Text = "A" });
				// Index 0 counts among data pages only: B goes before A, yet after the
				// placeholder, which stays first.
				tabs.InsertDataPage(new TabPageAdv { Text = "B" }, 0);
				Assert.Equal(new[] { "B", "A" }, tabs.DataPages.Select(page => page.Text));
				Assert.Same(placeholder, tabs.Pages.First());
				Assert.False(placeholder.TabVisible);

				tabs.ClearDataPages();
				Assert.Same(placeholder, tabs.Pages.Single());
				Assert.True(placeholder.TabVisible);
				Assert.True(placeholder.Controls[0].Visible);
				Assert.Null(tabs.FirstDataTabOnStrip());
				using (Bitmap bitmap = new Bitmap(tabs.Width, tabs.Height))
				{
					tabs.DrawToBitmap(bitmap, new Rectangle(Point.Empty, tabs.Size));
				}
				Assert.False(tabs.ShowTabCloseButton);

				tabs.ClearPages();
				Assert.Same(placeholder, tabs.Pages.Single());
				Assert.False(placeholder.IsDisposed);
			});
		}
	}
}
