// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// Cell contents, selection, rows and columns, range operations and the clipboard.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CM7RE;

namespace AxCM7RE
{
	public partial class AxF1Book
	{
		#region View

		/// <summary>Show row headings (current sheet).</summary>
		public bool ShowRowHeading { get { return Cur.ShowRowHeading; } set { Cur.ShowRowHeading = value; Invalidate(); } }
		/// <summary>Show column headings (current sheet).</summary>
		public bool ShowColHeading { get { return Cur.ShowColHeading; } set { Cur.ShowColHeading = value; Invalidate(); } }
		/// <summary>Show formulas instead of values (current sheet).</summary>
		public bool ShowFormulas { get { return Cur.ShowFormulas; } set { Cur.ShowFormulas = value; Invalidate(); } }
		/// <summary>Show grid lines (current sheet).</summary>
		public bool ShowGridLines { get { return Cur.ShowGridLines; } set { Cur.ShowGridLines = value; Invalidate(); } }
		/// <summary>Frozen rows.</summary>
		public int FixedRows { get { return Cur.FixedRows; } set { Cur.FixedRows = value; Invalidate(); } }
		/// <summary>Frozen columns.</summary>
		public int FixedCols { get { return Cur.FixedCols; } set { Cur.FixedCols = value; Invalidate(); } }
		/// <summary>Zoom in percent.</summary>
		public int ViewScale { get { return Cur.ViewScale; } set { Cur.ViewScale = value; Invalidate(); } }
		/// <summary>First visible row.</summary>
		public int TopRow { get { return Cur.TopRow; } set { Cur.TopRow = Clamp(value, 1, RowCount); Invalidate(); } }
		/// <summary>First visible column.</summary>
		public int LeftCol { get { return Cur.LeftCol; } set { Cur.LeftCol = Clamp(value, 1, ColCount); Invalidate(); } }
		/// <summary>Page break layout view.</summary>
		public bool ShowPageBreakLayout { get { return Cur.ShowPageBreakLayout; } set { Cur.ShowPageBreakLayout = value; Invalidate(); } }

		/// <summary>Scrolls the active cell into view.</summary>
		public void ShowActiveCell()
		{
			SheetData s = Cur;
			if (s.ActiveRow < s.TopRow || s.ActiveRow >= s.TopRow + VisibleRows()) s.TopRow = s.ActiveRow;
			if (s.ActiveCol < s.LeftCol || s.ActiveCol >= s.LeftCol + VisibleCols()) s.LeftCol = s.ActiveCol;
			Invalidate();
		}

		private static int Clamp(int v, int min, int max)
		{
			return Math.Max(min, Math.Min(max, v));
		}

		#endregion

		#region Extent

		/// <summary>Last used row (0 when the sheet is empty).</summary>
		public int LastRow { get { return Cur.Cells.Count == 0 ? 0 : Cur.Cells.Keys.Max(k => SheetData.RowOf(k)); } }
		/// <summary>Last used column (0 when the sheet is empty).</summary>
		public int LastCol { get { return Cur.Cells.Count == 0 ? 0 : Cur.Cells.Keys.Max(k => SheetData.ColOf(k)); } }
		/// <summary>Number of rows.</summary>
		public int MaxRow { get { return RowCount; } }
		/// <summary>Number of columns.</summary>
		public int MaxCol { get { return ColCount; } }

		/// <summary>Last used column of a row (0 when none).</summary>
		public int get_LastColForRow(int row)
		{
			int last = 0;
			foreach (int k in Cur.Cells.Keys) if (SheetData.RowOf(k) == row) last = Math.Max(last, SheetData.ColOf(k));
			return last;
		}

		#endregion

		#region Cell contents

		private static short TypeOf(Cell c)
		{
			if (c == null) return 0;
			if (c.Formula != null) return (short)-(c.Kind == 0 ? 1 : c.Kind);
			return (short)c.Kind;
		}

		private static string TextOf(Cell c)
		{
			if (c == null) return "";
			switch (c.Kind)
			{
				case 1: return c.Number.ToString(CultureInfo.CurrentCulture);
				case 3: return c.Logical ? "TRUE" : "FALSE";
				default: return c.Text ?? "";
			}
		}

		private static string EntryOf(Cell c)
		{
			if (c == null) return "";
			return c.Formula != null ? "=" + c.Formula : TextOf(c);
		}

		/// <summary>Sets the value part of a cell, keeping its format.</summary>
		private void SetValue(SheetData s, int row, int col, int kind, double number, string text, bool logical, string formula)
		{
			Cell c = s.GetOrAdd(row, col);
			c.Kind = kind;
			c.Number = number;
			c.Text = text;
			c.Logical = logical;
			c.Formula = formula;
			if (kind == 0 && formula == null && c.Fmt == null) s.Cells.Remove(SheetData.Key(row, col));
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Computes every formula of the book, as after any change of cells.</summary>
		private void Calculate()
		{
			FormulaEvaluator.Calculate(m_Book.Sheets);
		}

		private static void CheckText(string text)
		{
			if (text != null && text.Length > 255) throw new ArgumentException("Text longer than 255 characters.");
		}

		/// <summary>Parses typed input: "=..." a formula, a number, TRUE/FALSE, else text; "" clears.</summary>
		private void SetEntry(SheetData s, int row, int col, string entry)
		{
			double d;
			if (string.IsNullOrEmpty(entry))
			{
				SetValue(s, row, col, 0, 0, null, false, null);
			}
			else if (entry.StartsWith("=", StringComparison.Ordinal) && entry.Length > 1)
			{
				SetFormula(s, row, col, entry);
			}
			else if (double.TryParse(entry, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
			{
				SetValue(s, row, col, 1, d, null, false, null);
			}
			else if (string.Equals(entry, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(entry, "FALSE", StringComparison.OrdinalIgnoreCase))
			{
				SetValue(s, row, col, 3, 0, null, string.Equals(entry, "TRUE", StringComparison.OrdinalIgnoreCase), null);
			}
			else
			{
				CheckText(entry);
				SetValue(s, row, col, 2, 0, entry, false, null);
			}
		}

		/// <summary>Keeps the formula text; its value is computed with the book's other formulas.</summary>
		private void SetFormula(SheetData s, int row, int col, string formula)
		{
			SetValue(s, row, col, 1, 0, null, false, formula.StartsWith("=", StringComparison.Ordinal) ? formula.Substring(1) : formula);
		}

		/// <summary>Type code of a cell: 0 empty, 1 number, 2 text, 3 logical, 4 error; negative for formulas.</summary>
		public short get_TypeRC(int row, int col) { return TypeOf(Cur.Get(row, col)); }
		/// <summary>Type code of a cell of a sheet.</summary>
		public short get_TypeSRC(int sheet, int row, int col) { return TypeOf(Sh(sheet).Get(row, col)); }
		/// <summary>Text of a cell.</summary>
		public string get_TextRC(int row, int col) { return TextOf(Cur.Get(row, col)); }
		/// <summary>Makes a cell a text cell.</summary>
		public void set_TextRC(int row, int col, string text) { set_TextSRC(m_Book.Current, row, col, text); }
		/// <summary>Text of a cell of a sheet.</summary>
		public string get_TextSRC(int sheet, int row, int col) { return TextOf(Sh(sheet).Get(row, col)); }

		/// <summary>Makes a cell of a sheet a text cell.</summary>
		public void set_TextSRC(int sheet, int row, int col, string text)
		{
			CheckText(text);
			if (string.IsNullOrEmpty(text)) SetValue(Sh(sheet), row, col, 0, 0, null, false, null);
			else SetValue(Sh(sheet), row, col, 2, 0, text, false, null);
		}

		/// <summary>Number of a cell.</summary>
		public double get_NumberRC(int row, int col) { return get_NumberSRC(m_Book.Current, row, col); }
		/// <summary>Makes a cell a number cell.</summary>
		public void set_NumberRC(int row, int col, double value) { set_NumberSRC(m_Book.Current, row, col, value); }

		/// <summary>Number of a cell of a sheet (0 for non-number cells).</summary>
		public double get_NumberSRC(int sheet, int row, int col)
		{
			Cell c = Sh(sheet).Get(row, col);
			return c != null && c.Kind == 1 ? c.Number : 0;
		}

		/// <summary>Makes a cell of a sheet a number cell.</summary>
		public void set_NumberSRC(int sheet, int row, int col, double value) { SetValue(Sh(sheet), row, col, 1, value, null, false, null); }

		/// <summary>Logical value of a cell.</summary>
		public bool get_LogicalRC(int row, int col)
		{
			Cell c = Cur.Get(row, col);
			return c != null && (c.Kind == 3 ? c.Logical : c.Kind == 1 && c.Number != 0);
		}

		/// <summary>Makes a cell a logical cell.</summary>
		public void set_LogicalRC(int row, int col, bool value) { SetValue(Cur, row, col, 3, 0, null, value, null); }
		/// <summary>Edit text of a cell ("=formula" for formulas).</summary>
		public string get_EntryRC(int row, int col) { return EntryOf(Cur.Get(row, col)); }
		/// <summary>Sets a cell as typed input.</summary>
		public void set_EntryRC(int row, int col, string entry) { SetEntry(Cur, row, col, entry); }
		/// <summary>Edit text of a cell of a sheet.</summary>
		public string get_EntrySRC(int sheet, int row, int col) { return EntryOf(Sh(sheet).Get(row, col)); }

		/// <summary>Display text of a cell of a sheet, after its number format.</summary>
		public string get_FormattedTextSRC(int sheet, int row, int col)
		{
			SheetData s = Sh(sheet);
			return FormatCell(s.Get(row, col), s.FmtOf(row, col));
		}

		/// <summary>Formula text of a cell ("" when none).</summary>
		public string get_FormulaRC(int row, int col) { return get_FormulaSRC(m_Book.Current, row, col); }

		/// <summary>Formula text of a cell of a sheet ("" when none).</summary>
		public string get_FormulaSRC(int sheet, int row, int col)
		{
			Cell c = Sh(sheet).Get(row, col);
			return c != null && c.Formula != null ? c.Formula : "";
		}

		/// <summary>Makes a cell of a sheet a formula cell and computes it.</summary>
		public void set_FormulaSRC(int sheet, int row, int col, string formula)
		{
			if (string.IsNullOrEmpty(formula)) SetValue(Sh(sheet), row, col, 0, 0, null, false, null);
			else SetFormula(Sh(sheet), row, col, formula);
		}

		/// <summary>Formula text in the local form (the stand-in keeps one form).</summary>
		public string get_FormulaLocalSRC(int sheet, int row, int col) { return get_FormulaSRC(sheet, row, col); }

		/// <summary>Edit text of the active cell; setting writes the active cell as typed input.</summary>
		public string Entry
		{
			get { return get_EntryRC(Cur.ActiveRow, Cur.ActiveCol); }
			set { SetEntry(Cur, Cur.ActiveRow, Cur.ActiveCol, value); }
		}

		/// <summary>Display text of the active cell.</summary>
		public string FormattedText
		{
			get { return get_FormattedTextSRC(m_Book.Current, Cur.ActiveRow, Cur.ActiveCol); }
		}

		/// <summary>Whether text is acceptable input (formula text is not checked).</summary>
		public bool IsValidEntry(string entry)
		{
			return entry == null || entry.Length <= 255;
		}

		#endregion

		#region Selection

		/// <summary>Number of selected blocks.</summary>
		public short SelectionCount { get { return (short)Cur.Selection.Count; } }

		/// <summary>Gets selection block i (0-based) as top, left, bottom, right.</summary>
		public void GetSelection(short index, ref int top, ref int left, ref int bottom, ref int right)
		{
			int[] b = Cur.Selection[index];
			top = b[0];
			left = b[1];
			bottom = b[2];
			right = b[3];
		}

		private static int[] Block(int top, int left, int bottom, int right)
		{
			return new[] { Clamp(Math.Min(top, bottom), 1, RowCount), Clamp(Math.Min(left, right), 1, ColCount), Clamp(Math.Max(top, bottom), 1, RowCount), Clamp(Math.Max(left, right), 1, ColCount) };
		}

		/// <summary>Selects one block; the active cell becomes its top-left cell and objects are deselected.</summary>
		public void SetSelection(int top, int left, int bottom, int right)
		{
			SheetData s = Cur;
			s.Selection.Clear();
			AddSelection(top, left, bottom, right);
		}

		/// <summary>Adds a block to the selection and makes its top-left cell active.</summary>
		public void AddSelection(int top, int left, int bottom, int right)
		{
			SheetData s = Cur;
			int[] b = Block(top, left, bottom, right);
			s.Selection.Add(b);
			s.ActiveRow = b[0];
			s.ActiveCol = b[1];
			s.ObjSelection.Clear();
			Invalidate();
		}

		/// <summary>Gets the active cell.</summary>
		public void GetActiveCell(out int row, out int col)
		{
			row = Cur.ActiveRow;
			col = Cur.ActiveCol;
		}

		/// <summary>Makes a cell active and the only selected cell.</summary>
		public void SetActiveCell(int row, int col)
		{
			SetSelection(row, col, row, col);
		}

		/// <summary>Keys of existing cells inside a block.</summary>
		private static List<int> KeysIn(SheetData s, int top, int left, int bottom, int right)
		{
			return s.Cells.Keys.Where(k => SheetData.RowOf(k) >= top && SheetData.RowOf(k) <= bottom && SheetData.ColOf(k) >= left && SheetData.ColOf(k) <= right).ToList();
		}

		#endregion

		#region Rows and columns

		/// <summary>Sets the height of rows in twips.</summary>
		public void SetRowHeight(int row1, int row2, short twips, bool defaultHeight)
		{
			for (int r = row1; r <= row2; r++) Cur.RowHeights[r] = twips;
			Invalidate();
		}

		/// <summary>Height of a row in twips.</summary>
		public short get_RowHeight(int row) { return Cur.RowHeight(row); }

		/// <summary>Fits row heights to their largest font.</summary>
		public void SetRowHeightAuto(int row1, int col1, int row2, int col2, bool setDefault)
		{
			SheetData s = Cur;
			for (int r = row1; r <= row2; r++)
			{
				int size = s.FmtOf(r, 0).FontSize;
				foreach (int k in s.Cells.Keys) if (SheetData.RowOf(k) == r) size = Math.Max(size, s.Cells[k].Fmt != null ? s.Cells[k].Fmt.FontSize : size);
				s.RowHeights[r] = (short)(size * 13 / 10 + 15);
			}
			Invalidate();
		}

		/// <summary>Sets the width of columns in twips, optionally as the default width.</summary>
		public void SetColWidthTwips(int col1, int col2, short twips, bool setAsDefault)
		{
			SheetData s = Cur;
			if (setAsDefault) s.DefaultColWidth = twips;
			for (int c = col1; c <= col2; c++)
			{
				if (setAsDefault) s.ColWidths.Remove(c);
				else s.ColWidths[c] = twips;
			}
			Invalidate();
		}

		/// <summary>Width of a column in twips.</summary>
		public short get_ColWidthTwips(int col) { return Cur.ColWidth(col); }

		/// <summary>Fits column widths to the texts of rows row1..row2.</summary>
		public void SetColWidthAuto(int row1, int col1, int row2, int col2, bool setDefault)
		{
			SheetData s = Cur;
			for (int c = col1; c <= col2; c++)
			{
				int px = 0;
				foreach (int k in KeysIn(s, row1, c, row2, c))
				{
					int r = SheetData.RowOf(k);
					px = Math.Max(px, TextRenderer.MeasureText(FormatCell(s.Cells[k], s.FmtOf(r, c)), FontOf(s.FmtOf(r, c), 1f)).Width);
				}
				if (px > 0) s.ColWidths[c] = (short)Math.Min(short.MaxValue, (px + 6) * 15);
			}
			Invalidate();
		}

		/// <summary>Whether a row is hidden.</summary>
		public bool get_RowHidden(int row) { return Cur.HiddenRows.Contains(row); }
		/// <summary>Hides or shows a row.</summary>
		public void set_RowHidden(int row, bool hidden) { SetRowHidden(row, row, hidden); }
		/// <summary>Whether a column is hidden.</summary>
		public bool get_ColHidden(int col) { return Cur.HiddenCols.Contains(col); }
		/// <summary>Hides or shows a column.</summary>
		public void set_ColHidden(int col, bool hidden) { SetColHidden(col, col, hidden); }

		/// <summary>Hides or shows rows.</summary>
		public void SetRowHidden(int row1, int row2, bool hidden)
		{
			for (int r = row1; r <= row2; r++) if (hidden) Cur.HiddenRows.Add(r); else Cur.HiddenRows.Remove(r);
			Invalidate();
		}

		/// <summary>Hides or shows columns.</summary>
		public void SetColHidden(int col1, int col2, bool hidden)
		{
			for (int c = col1; c <= col2; c++) if (hidden) Cur.HiddenCols.Add(c); else Cur.HiddenCols.Remove(c);
			Invalidate();
		}

		#endregion

		#region Range operations

		/// <summary>Moves cells (and row/column attributes for entire rows/columns) that match a filter by an offset; data pushed off the grid is lost.</summary>
		private static void Shift(SheetData s, Func<int, int, bool> match, int dr, int dc)
		{
			Dictionary<int, Cell> moved = new Dictionary<int, Cell>();
			foreach (KeyValuePair<int, Cell> kv in s.Cells.ToList())
			{
				int r = SheetData.RowOf(kv.Key), c = SheetData.ColOf(kv.Key);
				if (!match(r, c)) continue;
				s.Cells.Remove(kv.Key);
				if (r + dr >= 1 && r + dr <= RowCount && c + dc >= 1 && c + dc <= ColCount) moved[SheetData.Key(r + dr, c + dc)] = kv.Value;
			}
			foreach (KeyValuePair<int, Cell> kv in moved) s.Cells[kv.Key] = kv.Value;
		}

		private static void ShiftIndex<T>(Dictionary<int, T> map, int from, int by, int max)
		{
			foreach (KeyValuePair<int, T> kv in map.Where(kv => kv.Key >= from).OrderBy(kv => by > 0 ? -kv.Key : kv.Key).ToList())
			{
				map.Remove(kv.Key);
				if (kv.Key + by >= from && kv.Key + by <= max) map[kv.Key + by] = kv.Value;
			}
		}

		private static void ShiftSet(HashSet<int> set, int from, int by, int max)
		{
			List<int> items = set.Where(i => i >= from).ToList();
			set.ExceptWith(items);
			foreach (int i in items) if (i + by >= from && i + by <= max) set.Add(i + by);
		}

		private static void ShiftRows(SheetData s, int from, int by)
		{
			ShiftIndex(s.RowHeights, from, by, RowCount);
			ShiftIndex(s.RowFmt, from, by, RowCount);
			ShiftSet(s.HiddenRows, from, by, RowCount);
		}

		private static void ShiftCols(SheetData s, int from, int by)
		{
			ShiftIndex(s.ColWidths, from, by, ColCount);
			ShiftIndex(s.ColFmt, from, by, ColCount);
			ShiftSet(s.HiddenCols, from, by, ColCount);
		}

		/// <summary>Inserts cells and shifts the others; manual page breaks stay where they are.</summary>
		public void InsertRange(int top, int left, int bottom, int right, F1ShiftTypeConstants shift)
		{
			SheetData s = Cur;
			int h = bottom - top + 1, w = right - left + 1;
			switch ((F1ShiftTypeConstants)((int)shift & 0xFF))
			{
				case F1ShiftTypeConstants.F1ShiftRight: Shift(s, (r, c) => r >= top && r <= bottom && c >= left, 0, w); break;
				case F1ShiftTypeConstants.F1ShiftDown: Shift(s, (r, c) => c >= left && c <= right && r >= top, h, 0); break;
				case F1ShiftTypeConstants.F1ShiftEntireRow: Shift(s, (r, c) => r >= top, h, 0); ShiftRows(s, top, h); break;
				case F1ShiftTypeConstants.F1ShiftEntireColumn: Shift(s, (r, c) => c >= left, 0, w); ShiftCols(s, left, w); break;
				default: throw new ArgumentException("Unknown shift kind.", "shift");
			}
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Deletes cells and shifts the others back; manual page breaks stay where they are.</summary>
		public void DeleteRange(int top, int left, int bottom, int right, F1ShiftTypeConstants shift)
		{
			SheetData s = Cur;
			int h = bottom - top + 1, w = right - left + 1;
			switch ((F1ShiftTypeConstants)((int)shift & 0xFF))
			{
				case F1ShiftTypeConstants.F1ShiftLeft:
					foreach (int k in KeysIn(s, top, left, bottom, right)) s.Cells.Remove(k);
					Shift(s, (r, c) => r >= top && r <= bottom && c > right, 0, -w);
					break;
				case F1ShiftTypeConstants.F1ShiftUp:
					foreach (int k in KeysIn(s, top, left, bottom, right)) s.Cells.Remove(k);
					Shift(s, (r, c) => c >= left && c <= right && r > bottom, -h, 0);
					break;
				case F1ShiftTypeConstants.F1ShiftEntireRow:
					foreach (int k in KeysIn(s, top, 1, bottom, ColCount)) s.Cells.Remove(k);
					for (int r = top; r <= bottom; r++) { s.RowHeights.Remove(r); s.RowFmt.Remove(r); s.HiddenRows.Remove(r); }
					Shift(s, (r, c) => r > bottom, -h, 0);
					ShiftRows(s, bottom + 1, -h);
					break;
				case F1ShiftTypeConstants.F1ShiftEntireColumn:
					foreach (int k in KeysIn(s, 1, left, RowCount, right)) s.Cells.Remove(k);
					for (int c = left; c <= right; c++) { s.ColWidths.Remove(c); s.ColFmt.Remove(c); s.HiddenCols.Remove(c); }
					Shift(s, (r, c) => c > right, 0, -w);
					ShiftCols(s, right + 1, -w);
					break;
				default: throw new ArgumentException("Unknown shift kind.", "shift");
			}
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Copies cells (values, formulas, formats) from the current sheet of a book (its SS id) into the destination, tiling the source.</summary>
		public void CopyRange(int dstTop, int dstLeft, int dstBottom, int dstRight, int sourceBook, int srcTop, int srcLeft, int srcBottom, int srcRight)
		{
			AxF1Book src;
			lock (s_Books)
			{
				if (!s_Books.TryGetValue(sourceBook, out src)) throw new ArgumentException("Unknown book.", "sourceBook");
			}
			SheetData from = src.Cur, to = Cur;
			int h = srcBottom - srcTop + 1, w = srcRight - srcLeft + 1;
			Dictionary<int, Cell> snapshot = KeysIn(from, srcTop, srcLeft, srcBottom, srcRight).ToDictionary(k => k, k => from.Cells[k].Clone());
			for (int r = dstTop; r <= dstBottom; r++)
			{
				for (int c = dstLeft; c <= dstRight; c++)
				{
					Cell cell;
					if (snapshot.TryGetValue(SheetData.Key(srcTop + (r - dstTop) % h, srcLeft + (c - dstLeft) % w), out cell)) to.Cells[SheetData.Key(r, c)] = cell.Clone();
					else to.Cells.Remove(SheetData.Key(r, c));
				}
			}
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Moves a block by an offset; the source is emptied.</summary>
		public void MoveRange(int top, int left, int bottom, int right, int rowOffset, int colOffset)
		{
			SheetData s = Cur;
			Dictionary<int, Cell> block = KeysIn(s, top, left, bottom, right).ToDictionary(k => k, k => s.Cells[k]);
			foreach (int k in block.Keys) s.Cells.Remove(k);
			foreach (int k in KeysIn(s, top + rowOffset, left + colOffset, bottom + rowOffset, right + colOffset)) s.Cells.Remove(k);
			foreach (KeyValuePair<int, Cell> kv in block)
			{
				int r = SheetData.RowOf(kv.Key) + rowOffset, c = SheetData.ColOf(kv.Key) + colOffset;
				if (r >= 1 && r <= RowCount && c >= 1 && c <= ColCount) s.Cells[SheetData.Key(r, c)] = kv.Value;
			}
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Sorts the rows of a block; each key is a 1-based column of the block, its sign the direction (0 = unused).</summary>
		public void Sort3(int top, int left, int bottom, int right, bool sortByRows, int key1, int key2, int key3)
		{
			SheetData s = Cur;
			int[] keys = new[] { key1, key2, key3 }.Where(k => k != 0).ToArray();
			List<Dictionary<int, Cell>> rows = new List<Dictionary<int, Cell>>();
			for (int r = top; r <= bottom; r++)
			{
				Dictionary<int, Cell> row = new Dictionary<int, Cell>();
				for (int c = left; c <= right; c++)
				{
					Cell cell = s.Get(r, c);
					if (cell != null) row[c] = cell;
					s.Cells.Remove(SheetData.Key(r, c));
				}
				rows.Add(row);
			}
			Comparison<Dictionary<int, Cell>> compare = (a, b) =>
			{
				foreach (int k in keys)
				{
					int col = left + Math.Abs(k) - 1;
					Cell x, y;
					a.TryGetValue(col, out x);
					b.TryGetValue(col, out y);
					int result = CompareCells(x, y);
					if (result != 0) return k < 0 && x != null && y != null && x.Kind != 0 && y.Kind != 0 ? -result : result;
				}
				return 0;
			};
			List<Tuple<Dictionary<int, Cell>, int>> order = rows.Select((row, i) => Tuple.Create(row, i)).ToList();
			order.Sort((a, b) => { int c = compare(a.Item1, b.Item1); return c != 0 ? c : a.Item2.CompareTo(b.Item2); });
			rows = order.Select(x => x.Item1).ToList();
			for (int i = 0; i < rows.Count; i++) foreach (KeyValuePair<int, Cell> kv in rows[i]) s.Cells[SheetData.Key(top + i, kv.Key)] = kv.Value;
			Modified = true;
			Calculate();
			Invalidate();
		}

		/// <summary>Numbers before texts before logicals; empty cells last.</summary>
		private static int CompareCells(Cell x, Cell y)
		{
			int kx = x == null || x.Kind == 0 ? 9 : x.Kind, ky = y == null || y.Kind == 0 ? 9 : y.Kind;
			if (kx != ky) return kx.CompareTo(ky);
			if (kx == 1) return x.Number.CompareTo(y.Number);
			if (kx == 3) return x.Logical.CompareTo(y.Logical);
			if (kx == 9) return 0;
			return string.Compare(TextOf(x), TextOf(y), StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>Clears values, formats, both, or the selected objects; cells stay while protection covers a locked one.</summary>
		public void EditClear(F1ClearTypeConstants what)
		{
			SheetData s = Cur;
			if (what == F1ClearTypeConstants.F1ClearObjects)
			{
				s.Objects.RemoveAll(o => s.ObjSelection.Contains(o.Id));
				s.ObjSelection.Clear();
			}
			else
			{
				if (s.Selection.Exists(b => IsProtected(b[0], b[1], b[2], b[3]))) return;
				foreach (int[] b in s.Selection)
				{
					foreach (int k in KeysIn(s, b[0], b[1], b[2], b[3]))
					{
						Cell c = s.Cells[k];
						if (what != F1ClearTypeConstants.F1ClearFormats) { c.Kind = 0; c.Formula = null; c.Text = null; }
						if (what != F1ClearTypeConstants.F1ClearValues) c.Fmt = null;
						if (c.Kind == 0 && c.Formula == null && c.Fmt == null) s.Cells.Remove(k);
					}
					if (what != F1ClearTypeConstants.F1ClearValues)
					{
						if (b[1] == 1 && b[3] == ColCount) for (int r = b[0]; r <= b[2]; r++) s.RowFmt.Remove(r);
						if (b[0] == 1 && b[2] == RowCount) for (int c = b[1]; c <= b[3]; c++) s.ColFmt.Remove(c);
					}
				}
			}
			Modified = true;
			Calculate();
			Invalidate();
		}

		#endregion

		#region Clipboard

		private class Clip
		{
			public int Rows, Cols;
			public Dictionary<int, Cell> Cells = new Dictionary<int, Cell>();
			public List<GraphicObject> Objects = new List<GraphicObject>();
		}

		private static Clip s_Clip;

		/// <summary>Copies the selected objects, or else the first selected block.</summary>
		public void EditCopy()
		{
			SheetData s = Cur;
			Clip clip = new Clip();
			if (s.ObjSelection.Count > 0)
			{
				clip.Objects = s.Objects.Where(o => s.ObjSelection.Contains(o.Id)).Select(o => o.Clone()).ToList();
			}
			else
			{
				int[] b = s.Selection[0];
				clip.Rows = b[2] - b[0] + 1;
				clip.Cols = b[3] - b[1] + 1;
				foreach (int k in KeysIn(s, b[0], b[1], b[2], b[3])) clip.Cells[SheetData.Key(SheetData.RowOf(k) - b[0], SheetData.ColOf(k) - b[1])] = s.Cells[k].Clone();
			}
			s_Clip = clip;
		}

		/// <summary>Copies, then clears what was copied.</summary>
		public void EditCut()
		{
			EditCopy();
			if (Cur.ObjSelection.Count > 0) EditClear(F1ClearTypeConstants.F1ClearObjects);
			else EditClear(F1ClearTypeConstants.F1ClearAll);
		}

		/// <summary>Whether there is something to paste.</summary>
		public bool CanEditPaste { get { return s_Clip != null; } }
		/// <summary>Whether there are cells to paste specially.</summary>
		public bool CanEditPasteSpecial { get { return s_Clip != null && s_Clip.Rows > 0; } }

		/// <summary>Pastes everything at the selection's top-left cell (objects at the end of the object list).</summary>
		public void EditPaste() { Paste(true, true, false); }

		/// <summary>Pastes only formats or only formulas.</summary>
		public void EditPasteSpecial(F1PasteWhatConstants what, F1PasteOpConstants operation)
		{
			Paste(what != F1PasteWhatConstants.F1PasteOnlyFormat, what != F1PasteWhatConstants.F1PasteOnlyFormulas, false);
		}

		/// <summary>Pastes values only (formulas become their values).</summary>
		public void EditPasteValues() { Paste(true, false, true); }

		private void Paste(bool contents, bool formats, bool valuesOnly)
		{
			if (s_Clip == null) throw new InvalidOperationException("Nothing to paste.");
			SheetData s = Cur;
			foreach (GraphicObject o in s_Clip.Objects)
			{
				GraphicObject n = o.Clone();
				n.Id = m_Book.NextObjectId++;
				s.Objects.Add(n);
				m_ZOrder.Add(n.Id);
			}
			if (s_Clip.Rows == 0) { Invalidate(); return; }
			int top = s.Selection[0][0], left = s.Selection[0][1];
			if (IsProtected(top, left, Math.Min(RowCount, top + s_Clip.Rows - 1), Math.Min(ColCount, left + s_Clip.Cols - 1))) return;
			for (int r = 0; r < s_Clip.Rows && top + r <= RowCount; r++)
			{
				for (int c = 0; c < s_Clip.Cols && left + c <= ColCount; c++)
				{
					Cell from;
					s_Clip.Cells.TryGetValue(SheetData.Key(r, c), out from);
					Cell to = s.GetOrAdd(top + r, left + c);
					if (contents)
					{
						to.Kind = from != null ? from.Kind : 0;
						to.Number = from != null ? from.Number : 0;
						to.Text = from != null ? from.Text : null;
						to.Logical = from != null && from.Logical;
						to.Formula = from != null && !valuesOnly ? from.Formula : null;
					}
					if (formats) to.Fmt = from != null && from.Fmt != null ? from.Fmt.Clone() : null;
					if (to.Kind == 0 && to.Formula == null && to.Fmt == null) s.Cells.Remove(SheetData.Key(top + r, left + c));
				}
			}
			s.Selection.Clear();
			s.Selection.Add(Block(top, left, top + s_Clip.Rows - 1, left + s_Clip.Cols - 1));
			Modified = true;
			Calculate();
			Invalidate();
		}

		#endregion
	}
}
