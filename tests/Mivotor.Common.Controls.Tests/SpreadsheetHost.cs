using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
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

		/// <summary>
		/// Hands the user's input to a control's own protected handler (OnMouseDown, OnMouseMove, OnMouseUp, OnKeyPress,
		/// OnKeyDown), as Windows does, then runs posted work. The control is the stand-in unless given.
		/// </summary>
		public void Input(string handler, EventArgs e, Control control = null)
		{
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control ?? Book, new object[] { e });
			Pump();
		}

		/// <summary>
		/// A left-button mouse event at a point of the 0-based cell (row, col), fx and fy of its width and height from its
		/// top-left corner. The stand-in draws the cells after a 40-pixel row heading and a 20-pixel column heading.
		/// </summary>
		public MouseEventArgs Mouse(int row, int col, double fx = 0.5, double fy = 0.5)
		{
			double x = 40 + fx * Sheet.GetColumnWidth(col), y = 20 + fy * Sheet.GetRowHeight(row);
			for (int c = 0; c < col; c++) x += Sheet.GetColumnWidth(c);
			for (int r = 0; r < row; r++) y += Sheet.GetRowHeight(r);
			return new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0);
		}

		/// <summary>The user presses the left button at one point, drags to another and releases it there.</summary>
		public void Drag(MouseEventArgs from, MouseEventArgs to)
		{
			Input("OnMouseDown", from);
			Input("OnMouseMove", to);
			Input("OnMouseUp", to);
		}

		/// <summary>The user clicks a cell and types text into it, ending with Enter; false when no in-cell editor opened.</summary>
		public bool TypeIn(int row, int col, string text)
		{
			Drag(Mouse(row, col), Mouse(row, col));
			Input("OnKeyPress", new KeyPressEventArgs(text[0]));
			TextBox editor = Book.Controls.OfType<TextBox>().SingleOrDefault();
			if (editor == null) return false;
			editor.AppendText(text.Substring(1));
			Input("OnKeyDown", new KeyEventArgs(Keys.Enter), editor);
			return true;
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
