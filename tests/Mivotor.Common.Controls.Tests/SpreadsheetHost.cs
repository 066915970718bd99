using System;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// A spreadsheet control shown on a form, as a program hosts it; disposing closes the form.
	/// </summary>
	internal sealed class SpreadsheetHost : IDisposable
	{
		/// <summary>
		/// Creates the control inside the activation context scope, shows it and starts a new workbook.
		/// </summary>
		public SpreadsheetHost()
		{
			using (new FormulaOneSideBySideActivationContextScope())
			{
				Spreadsheet = new FormulaOneSpreadsheet();
			}
			Spreadsheet.Dock = DockStyle.Fill;
			Form = new Form { Width = 600, Height = 400 };
			Form.Controls.Add(Spreadsheet);
			Form.Show();
			Application.DoEvents();
			Workbook.CreateNew();
		}

		/// <summary>The hosting form.</summary>
		public Form Form { get; }

		/// <summary>The spreadsheet control.</summary>
		public FormulaOneSpreadsheet Spreadsheet { get; }

		/// <summary>The control's workbook.</summary>
		public IWorkbook Workbook
		{
			get { return Spreadsheet.Workbook; }
		}

		/// <summary>The current sheet.</summary>
		public ISheet Sheet
		{
			get { return Workbook.CurrentSheet; }
		}

		/// <summary>The current sheet's cell renderer.</summary>
		public ICellRenderer Cells
		{
			get { return Workbook.CurrentSheet.CellRenderer; }
		}

		/// <summary>The stand-in control inside the spreadsheet, to act as the user would.</summary>
		public AxCM7RE.AxF1Book Book
		{
			get { return (AxCM7RE.AxF1Book)Spreadsheet.Controls[0]; }
		}

		/// <summary>Draws the stand-in control as it shows on screen.</summary>
		public Bitmap Snap()
		{
			Bitmap bitmap = new Bitmap(Book.Width, Book.Height);
			Book.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}

		/// <summary>Runs posted work (the workbook handles some control events through BeginInvoke).</summary>
		public static void Pump()
		{
			Application.DoEvents();
		}

		/// <summary>Closes the form and disposes the control.</summary>
		public void Dispose()
		{
			Form.Close();
			Form.Dispose();
		}
	}
}
