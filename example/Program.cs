/*
 * Builds and runs one window: a strip of workflow states docked along the top and a spreadsheet
 * filling the rest. The spreadsheet gets a small table of peak areas whose last row is a formula.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Brimerel.Chromeleon;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.Controls.WorkflowStateControl;

namespace Mivotor.Common.Controls.Example
{
	/// <summary>
	/// The library's start: a main form built from the library's controls.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(CreateMainForm());
		}

		/// <summary>
		/// Creates the main form, titled with the product's name and version.
		/// </summary>
		internal static Form CreateMainForm()
		{
			Form form = new Form();
			form.Text = ProductInfo.Name + " " + ProductInfo.VersionString;
			form.ClientSize = new Size(640, 480);

			StatesCtrl states = new StatesCtrl();
			states.Dock = DockStyle.Top;
			states.Height = 60;
			states.UseLinkedLabels = true;
			states.Labels.Add("Draft");
			states.Labels.Add("Review");
			states.Labels.Add("Released");
			states.SelectedItem = "Review";
			// Clicking a label selects it, because the clicked index is looked up in the same
			// Labels list.
			states.ItemClicked += (sender, e) => states.SelectedItem = states.Labels[e.ItemIndex];

			FormulaOneSpreadsheet spreadsheet;
			// The spreadsheet control is constructed while this scope is open, and the scope ends
			// before the control is docked or used.
			using (new FormulaOneSideBySideActivationContextScope())
			{
				spreadsheet = new FormulaOneSpreadsheet();
			}
			spreadsheet.Dock = DockStyle.Fill;
			form.Controls.Add(spreadsheet);
			// Added after the fill control, the top strip is docked first, so the spreadsheet
			// fills only the space below it.
			form.Controls.Add(states);

			IWorkbook workbook = spreadsheet.Workbook;
			workbook.CreateNew();
			ICellRenderer cells = workbook.CurrentSheet.CellRenderer;
			cells.SetValue(0, 0, "Peak");
			cells.SetValue(0, 1, "Area");
			cells.SetValue(1, 0, "Caffeine");
			cells.SetValue(1, 1, 12.5);
			cells.SetValue(2, 0, "Theobromine");
			cells.SetValue(2, 1, 4.25);
			cells.SetValue(3, 0, "Total");
			// Reading the header row as index 0, B2:B3 are the two Area cells, so the total is
			// 12.5 + 4.25 = 16.75.
			cells.SetFormula(3, 1, "SUM(B2:B3)");
			return form;
		}
	}
}
