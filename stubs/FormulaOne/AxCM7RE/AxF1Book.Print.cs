// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// Page setup, page breaks, printing and preview (a plain grid of cell texts), dialogs.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AxCM7RE
{
	public partial class AxF1Book
	{
		#region Page setup (current sheet)

		/// <summary>Top margin in inches.</summary>
		public double PrintTopMargin { get { return Cur.TopMargin; } set { Cur.TopMargin = value; } }
		/// <summary>Bottom margin in inches.</summary>
		public double PrintBottomMargin { get { return Cur.BottomMargin; } set { Cur.BottomMargin = value; } }
		/// <summary>Left margin in inches.</summary>
		public double PrintLeftMargin { get { return Cur.LeftMargin; } set { Cur.LeftMargin = value; } }
		/// <summary>Right margin in inches.</summary>
		public double PrintRightMargin { get { return Cur.RightMargin; } set { Cur.RightMargin = value; } }
		/// <summary>Header margin in inches.</summary>
		public double PrintHeaderMargin { get { return Cur.HeaderMargin; } set { Cur.HeaderMargin = value; } }
		/// <summary>Footer margin in inches.</summary>
		public double PrintFooterMargin { get { return Cur.FooterMargin; } set { Cur.FooterMargin = value; } }
		/// <summary>Center horizontally.</summary>
		public bool PrintHCenter { get { return Cur.HCenter; } set { Cur.HCenter = value; } }
		/// <summary>Center vertically.</summary>
		public bool PrintVCenter { get { return Cur.VCenter; } set { Cur.VCenter = value; } }
		/// <summary>Print grid lines.</summary>
		public bool PrintGridLines { get { return Cur.PrintGridLines; } set { Cur.PrintGridLines = value; } }
		/// <summary>Print row headings.</summary>
		public bool PrintRowHeading { get { return Cur.PrintRowHeading; } set { Cur.PrintRowHeading = value; } }
		/// <summary>Print column headings.</summary>
		public bool PrintColHeading { get { return Cur.PrintColHeading; } set { Cur.PrintColHeading = value; } }
		/// <summary>Page order left to right.</summary>
		public bool PrintLeftToRight { get { return Cur.LeftToRight; } set { Cur.LeftToRight = value; } }
		/// <summary>Print without colours.</summary>
		public bool PrintNoColor { get { return Cur.NoColor; } set { Cur.NoColor = value; } }
		/// <summary>Landscape orientation.</summary>
		public bool PrintLandscape { get { return Cur.Landscape; } set { Cur.Landscape = value; } }
		/// <summary>Fit to pages.</summary>
		public bool PrintScaleFitToPage { get { return Cur.FitToPage; } set { Cur.FitToPage = value; } }
		/// <summary>Print scale in percent.</summary>
		public int PrintScale { get { return Cur.PrintScale; } set { Cur.PrintScale = value; } }
		/// <summary>Pages tall when fitting.</summary>
		public int PrintScaleFitVPages { get { return Cur.FitVPages; } set { Cur.FitVPages = value; } }
		/// <summary>Pages wide when fitting.</summary>
		public int PrintScaleFitHPages { get { return Cur.FitHPages; } set { Cur.FitHPages = value; } }
		/// <summary>Header text.</summary>
		public string PrintHeader { get { return Cur.Header; } set { Cur.Header = value ?? ""; } }
		/// <summary>Footer text.</summary>
		public string PrintFooter { get { return Cur.Footer; } set { Cur.Footer = value ?? ""; } }
		/// <summary>Print area ("" or null clears it).</summary>
		public string PrintArea { get { return Cur.PrintArea; } set { Cur.PrintArea = value ?? ""; } }

		/// <summary>Print titles; setting defines the name "Print_Titles".</summary>
		public string PrintTitles
		{
			get { return Cur.PrintTitles; }
			set
			{
				Cur.PrintTitles = value ?? "";
				Cur.DefinedNames.Remove("Print_Titles");
				if (Cur.PrintTitles.Length > 0) Cur.DefinedNames.Add("Print_Titles");
			}
		}

		/// <summary>Number of defined names.</summary>
		public int DefinedNameCount() { return Cur.DefinedNames.Count; }
		/// <summary>Defined name i (1-based).</summary>
		public string get_DefinedNameByIndex(short index) { return Cur.DefinedNames[index - 1]; }

		/// <summary>Deletes a defined name ("Print_Titles" clears the print titles).</summary>
		public void DeleteDefinedName(string name)
		{
			if (!Cur.DefinedNames.Remove(name)) throw new ArgumentException("Unknown name.", "name");
			if (name == "Print_Titles") Cur.PrintTitles = "";
		}

		/// <summary>The loaded DEVMODE handle, 0 when none.</summary>
		public int PrintDevMode { get { return Cur.DevMode; } }

		/// <summary>Keeps a DEVMODE handle and the printer name.</summary>
		public void SetDevModeWEx(int hDevMode, string printerName)
		{
			Cur.DevMode = hDevMode;
			Cur.PrinterName = printerName;
		}

		#endregion

		#region Page breaks

		/// <summary>Smallest manual row break at or after a row, 0 when none.</summary>
		public int NextRowPageBreak(int row) { return Cur.RowBreaks.FirstOrDefault(r => r >= row); }
		/// <summary>Smallest manual column break at or after a column, 0 when none.</summary>
		public int NextColPageBreak(int col) { return Cur.ColBreaks.FirstOrDefault(c => c >= col); }
		/// <summary>Adds a manual break before a row.</summary>
		public void AddRowPageBreak(int row) { Cur.RowBreaks.Add(row); Invalidate(); }
		/// <summary>Removes a manual row break.</summary>
		public void RemoveRowPageBreak(int row) { Cur.RowBreaks.Remove(row); Invalidate(); }
		/// <summary>Adds a manual break before a column.</summary>
		public void AddColPageBreak(int col) { Cur.ColBreaks.Add(col); Invalidate(); }
		/// <summary>Removes a manual column break.</summary>
		public void RemoveColPageBreak(int col) { Cur.ColBreaks.Remove(col); Invalidate(); }

		/// <summary>Adds breaks at the selection: before its top row, and before its left column unless whole rows are selected.</summary>
		public void AddPageBreak()
		{
			int[] b = Cur.Selection[0];
			if (!(b[0] == 1 && b[2] == RowCount)) Cur.RowBreaks.Add(b[0]);
			if (!(b[1] == 1 && b[3] == ColCount)) Cur.ColBreaks.Add(b[1]);
			Invalidate();
		}

		/// <summary>Removes the breaks at the selection's top row and left column.</summary>
		public void RemovePageBreak()
		{
			int[] b = Cur.Selection[0];
			Cur.RowBreaks.Remove(b[0]);
			Cur.ColBreaks.Remove(b[1]);
			Invalidate();
		}

		/// <summary>First rows (or columns) of the pages after the first, for rows (or columns) first..last at a print scale:
		/// manual breaks (not when fitting to pages) plus breaks where the page is full.</summary>
		private List<int> Breaks(bool rows, int first, int last, int scale)
		{
			SheetData s = Cur;
			double inches = rows ? (s.Landscape ? 8.5 : 11) - s.TopMargin - s.BottomMargin : (s.Landscape ? 11 : 8.5) - s.LeftMargin - s.RightMargin;
			int page = (int)(Math.Max(1, inches) * 1440 * 100 / Math.Max(10, scale)), used = 0;
			List<int> result = new List<int>();
			for (int i = first; i <= last; i++)
			{
				int size = rows ? (s.HiddenRows.Contains(i) ? 0 : s.RowHeight(i)) : (s.HiddenCols.Contains(i) ? 0 : s.ColWidth(i));
				if (i > first && ((!s.FitToPage && (rows ? s.RowBreaks : s.ColBreaks).Contains(i)) || used + size > page))
				{
					result.Add(i);
					used = 0;
				}
				used += size;
			}
			return result;
		}

		/// <summary>The page breaks of the current sheet as XML with 1-based comma lists.</summary>
		public string GetPageBreaks(int hdc, bool considerLastRowColumn)
		{
			int lastRow = Math.Max(LastRow, considerLastRowColumn ? 0 : Cur.RowBreaks.DefaultIfEmpty().Max());
			int lastCol = Math.Max(LastCol, considerLastRowColumn ? 0 : Cur.ColBreaks.DefaultIfEmpty().Max());
			int scale = Scale(new[] { 1, 1, lastRow, lastCol });
			return "<PageBreaks><Rows>" + string.Join(",", Breaks(true, 1, lastRow, scale)) + "</Rows><Cols>" + string.Join(",", Breaks(false, 1, lastCol, scale)) + "</Cols></PageBreaks>";
		}

		#endregion

		#region Printing

		/// <summary>Starts a print job (the stand-in has no printer of its own).</summary>
		public void StartPrintJob() { }

		/// <summary>Prints the selected sheets: the stand-in has no printer of its own and prints nothing.</summary>
		public void FilePrint(bool showDialog) { }

		/// <summary>Ends a print job.</summary>
		public void EndPrintJob(bool cancel) { }

		/// <summary>The print scale of a block (top, left, bottom, right): fitting to pages shrinks it until the block fits the pages wide and tall.</summary>
		private int Scale(int[] b)
		{
			if (!Cur.FitToPage) return Cur.PrintScale;
			int scale = 100;
			while (scale > 10 && (Breaks(true, b[0], b[2], scale).Count >= Cur.FitVPages || Breaks(false, b[1], b[3], scale).Count >= Cur.FitHPages)) scale--;
			return scale;
		}

		/// <summary>The pages in print order as (top, left, bottom, right, scale): each block of the print area, else the used range, cut at its breaks; none when the sheet is empty.</summary>
		private List<int[]> Pages()
		{
			List<int[]> pages = new List<int[]>(), blocks = new List<int[]>();
			if (Cur.Cells.Count == 0) return pages;
			foreach (string area in Cur.PrintArea.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] corners = area.Split(':');
				int[] from = CellRef(corners[0]), to = CellRef(corners[corners.Length - 1]);
				blocks.Add(new[] { from[0], from[1], to[0], to[1] });
			}
			if (blocks.Count == 0) blocks.Add(new[] { 1, 1, LastRow, LastCol });
			foreach (int[] b in blocks)
			{
				int scale = Scale(b);
				List<int> rows = Breaks(true, b[0], b[2], scale), cols = Breaks(false, b[1], b[3], scale);
				rows.Insert(0, b[0]);
				rows.Add(b[2] + 1);
				cols.Insert(0, b[1]);
				cols.Add(b[3] + 1);
				int rowPages = rows.Count - 1, colPages = cols.Count - 1;
				for (int i = 0; i < rowPages * colPages; i++)
				{
					int rp = Cur.LeftToRight ? i / colPages : i % rowPages, cp = Cur.LeftToRight ? i % colPages : i / rowPages;
					pages.Add(new[] { rows[rp], cols[cp], rows[rp + 1] - 1, cols[cp + 1] - 1, scale });
				}
			}
			return pages;
		}

		/// <summary>Row and column of a reference such as "$B$3".</summary>
		private static int[] CellRef(string reference)
		{
			string r = reference.Replace("$", "").Trim().ToUpperInvariant();
			int i = 0, col = 0;
			for (; i < r.Length && r[i] >= 'A' && r[i] <= 'Z'; i++) col = col * 26 + r[i] - 'A' + 1;
			return new[] { int.Parse(r.Substring(i), CultureInfo.InvariantCulture), col };
		}

		/// <summary>Pages of the current sheet, 0 when nothing prints.</summary>
		private int PageCount()
		{
			return Pages().Count;
		}

		/// <summary>Counts the pages of the current sheet (0 when empty) for the given device context.</summary>
		/// <remarks>The context arrives as an int; on 64-bit Mono the handle from Graphics.GetHdc does not fit
		/// in one, so nothing is drawn into it (its only caller measures the page count).</remarks>
		public int PrintPreviewDCEx(int hdc, int page)
		{
			return PageCount();
		}

		/// <summary>Draws one page (1-based) of the current sheet into a window and returns the page count.</summary>
		public int PrintPreviewEx(int hwnd, int x, int y, int width, int height, short page)
		{
			int count = PageCount();
			if (count > 0)
			{
				using (Graphics g = Graphics.FromHwnd(new IntPtr(hwnd)))
				{
					g.SetClip(new Rectangle(x, y, width, height));
					g.TranslateTransform(x, y);
					g.Clear(Color.White);
					DrawPage(g, page);
				}
			}
			return count;
		}

		private void DrawPage(Graphics g, int page)
		{
			List<int[]> pages = Pages();
			int index = Math.Max(0, page - 1);
			if (index >= pages.Count) return;
			int[] p = pages[index];
			float dpiX = g.DpiX, dpiY = g.DpiY;
			DrawCells(g, p[0], p[1], p[2], p[3], (float)Cur.LeftMargin * dpiX, (float)Cur.TopMargin * dpiY, dpiX / 1440f * p[4] / 100f, dpiY / 1440f * p[4] / 100f, Cur.PrintGridLines);
		}

		#endregion

		#region Dialogs

		/// <summary>Shows a plain modal form titled <paramref name="title"/> with OK and Cancel; returns how the user closed it.</summary>
		private DialogResult ShowPlainDialog(string title)
		{
			using (Form form = new Form())
			{
				form.Text = title;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;
				form.ClientSize = new Size(250, 40);
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(86, 8) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(167, 8) };
				form.Controls.AddRange(new Control[] { ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				Form owner = FindForm();
				return owner != null ? form.ShowDialog(owner) : form.ShowDialog();
			}
		}

		/// <summary>Paste special dialog: a plain modal form with OK and Cancel (the stand-in pastes nothing).</summary>
		public void PasteSpecialDlg() { ShowPlainDialog("Paste Special"); }
		/// <summary>Find dialog: a plain modal form with OK and Cancel (the stand-in finds nothing).</summary>
		public void FindDlg() { ShowPlainDialog("Find"); }
		/// <summary>Go to dialog: a plain modal form with OK and Cancel (the stand-in goes nowhere).</summary>
		public void GotoDlg() { ShowPlainDialog("Go To"); }
		/// <summary>Replace dialog: a plain modal form with OK and Cancel (the stand-in replaces nothing).</summary>
		public void ReplaceDlg() { ShowPlainDialog("Replace"); }
		/// <summary>Row height dialog: a plain modal form with OK and Cancel (the stand-in changes no height).</summary>
		public void RowHeightDlg() { ShowPlainDialog("Row Height"); }
		/// <summary>Column width dialog: a plain modal form with OK and Cancel (the stand-in changes no width).</summary>
		public void ColWidthDlg() { ShowPlainDialog("Column Width"); }
		/// <summary>Sort dialog: a plain modal form with OK and Cancel (the stand-in sorts nothing).</summary>
		public void SortDlg() { ShowPlainDialog("Sort"); }
		/// <summary>Insert dialog: a plain modal form with OK and Cancel (the stand-in inserts nothing).</summary>
		public void InsertDlg() { ShowPlainDialog("Insert"); }
		/// <summary>Delete dialog: a plain modal form with OK and Cancel (the stand-in deletes nothing).</summary>
		public void DeleteDlg() { ShowPlainDialog("Delete"); }

		/// <summary>Format object dialog: a plain modal form with OK and Cancel; reports OK (1) or Cancel (2).</summary>
		public void FormatObjectDlg(int pages, int selectPage, out int result) { result = ShowPlainDialog("Format Object") == DialogResult.OK ? 1 : 2; }
		/// <summary>Format cells dialog: a plain modal form with OK and Cancel; reports OK (1) or Cancel (2).</summary>
		public void FormatCellsDlg(int pages, int selectPage, out int result) { result = ShowPlainDialog("Format Cells") == DialogResult.OK ? 1 : 2; }

		#endregion
	}
}
