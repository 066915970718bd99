// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// Cell formats of the selection: getters read the active cell, setters write every selected cell.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using CM7RE;

namespace AxCM7RE
{
	public partial class AxF1Book
	{
		#region Format plumbing

		/// <summary>The format of the active cell.</summary>
		private CellFmt ActiveFmt
		{
			get { return Cur.FmtOf(Cur.ActiveRow, Cur.ActiveCol); }
		}

		/// <summary>Applies a change to the format of every selected cell (whole rows/columns/sheet through their shared formats).</summary>
		private void ApplyFmt(Action<CellFmt> change)
		{
			SheetData s = Cur;
			foreach (int[] b in s.Selection)
			{
				bool allCols = b[1] == 1 && b[3] == ColCount, allRows = b[0] == 1 && b[2] == RowCount;
				foreach (int k in KeysIn(s, b[0], b[1], b[2], b[3]))
				{
					Cell c = s.Cells[k];
					if (c.Fmt == null && !allCols && !allRows) continue;
					if (c.Fmt == null) c.Fmt = s.FmtOf(SheetData.RowOf(k), SheetData.ColOf(k)).Clone();
					change(c.Fmt);
				}
				if (allCols && allRows)
				{
					change(s.DefaultFmt);
					foreach (CellFmt f in s.RowFmt.Values.Concat(s.ColFmt.Values)) change(f);
				}
				else if (allCols)
				{
					for (int r = b[0]; r <= b[2]; r++)
					{
						CellFmt f;
						if (!s.RowFmt.TryGetValue(r, out f)) s.RowFmt[r] = f = s.DefaultFmt.Clone();
						change(f);
					}
				}
				else if (allRows)
				{
					for (int c = b[1]; c <= b[3]; c++)
					{
						CellFmt f;
						if (!s.ColFmt.TryGetValue(c, out f)) s.ColFmt[c] = f = s.DefaultFmt.Clone();
						change(f);
					}
					foreach (int r in s.RowFmt.Keys.ToList())
					{
						for (int c = b[1]; c <= b[3]; c++)
						{
							Cell cell = s.GetOrAdd(r, c);
							if (cell.Fmt == null) { cell.Fmt = s.RowFmt[r].Clone(); change(cell.Fmt); }
						}
					}
				}
				else
				{
					for (int r = b[0]; r <= b[2]; r++)
					{
						for (int c = b[1]; c <= b[3]; c++)
						{
							Cell cell = s.GetOrAdd(r, c);
							if (cell.Fmt == null) { cell.Fmt = s.FmtOf(r, c).Clone(); change(cell.Fmt); }
						}
					}
				}
			}
			Modified = true;
			Invalidate();
		}

		#endregion

		#region Number formats

		private static readonly string[] s_Formats = { "General", "0", "0.00", "#,##0", "#,##0.00", "#,##0_);(#,##0)", "#,##0.00_);(#,##0.00)", "0%", "0.00%", "0.00E+00", "# ?/?", "# ??/??", "m/d/yy", "d-mmm-yy", "h:mm", "m/d/yy h:mm", "@" };
		private static readonly F1FormatTypeConstants[] s_FormatTypes =
		{
			F1FormatTypeConstants.F1FormatGeneral, F1FormatTypeConstants.F1FormatNumber, F1FormatTypeConstants.F1FormatNumber, F1FormatTypeConstants.F1FormatNumber, F1FormatTypeConstants.F1FormatNumber,
			F1FormatTypeConstants.F1FormatCurrency, F1FormatTypeConstants.F1FormatCurrency, F1FormatTypeConstants.F1FormatPercent, F1FormatTypeConstants.F1FormatPercent, F1FormatTypeConstants.F1FormatScientific,
			F1FormatTypeConstants.F1FormatFraction, F1FormatTypeConstants.F1FormatFraction, F1FormatTypeConstants.F1FormatDate, F1FormatTypeConstants.F1FormatDate, F1FormatTypeConstants.F1FormatDateTime,
			F1FormatTypeConstants.F1FormatDateTime, F1FormatTypeConstants.F1FormatText
		};

		/// <summary>Number format of the active cell; setting formats the selection.</summary>
		public string NumberFormat
		{
			get { return ActiveFmt.NumberFormat; }
			set { string v = string.IsNullOrEmpty(value) ? "General" : value; ApplyFmt(f => f.NumberFormat = v); }
		}

		/// <summary>Currency format without decimals.</summary>
		public void FormatCurrency0() { NumberFormat = "#,##0_);(#,##0)"; }
		/// <summary>Date format.</summary>
		public void FormatMdyy() { NumberFormat = "m/d/yy"; }
		/// <summary>Fraction format.</summary>
		public void FormatFraction() { NumberFormat = "# ?/?"; }
		/// <summary>General format.</summary>
		public void FormatGeneral() { NumberFormat = "General"; }
		/// <summary>Fixed format with two decimals.</summary>
		public void FormatFixed() { NumberFormat = "0.00"; }
		/// <summary>Percent format.</summary>
		public void FormatPercent() { NumberFormat = "0.00%"; }
		/// <summary>Scientific format.</summary>
		public void FormatScientific() { NumberFormat = "0.00E+00"; }

		/// <summary>First entry of the built-in format list.</summary>
		public F1NumberFormat GetFirstNumberFormat()
		{
			return new F1NumberFormat(0, s_Formats[0], s_FormatTypes[0]);
		}

		/// <summary>Advances an entry to the next built-in format; throws after the last one.</summary>
		public void GetNextNumberFormat(F1NumberFormat format)
		{
			int i = format.Index + 1;
			if (i >= s_Formats.Length) throw new ArgumentException("No more number formats.");
			format.Index = i;
			format.NumberFormat = s_Formats[i];
			format.Type = s_FormatTypes[i];
		}

		/// <summary>Display text of a cell after its number format.</summary>
		internal static string FormatCell(Cell c, CellFmt f)
		{
			if (c == null || c.Kind != 1) return TextOf(c);
			string nf = f.NumberFormat ?? "General";
			if (nf.Equals("General", StringComparison.OrdinalIgnoreCase) || nf == "@" || nf.Contains("?")) return c.Number.ToString(CultureInfo.CurrentCulture);
			string section = nf.Split(';')[0];
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < section.Length; i++)
			{
				if (section[i] == '_' && i + 1 < section.Length) { sb.Append(' '); i++; }
				else sb.Append(section[i]);
			}
			section = sb.ToString();
			try
			{
				if (section.IndexOfAny(new[] { 'y', 'd', 'h' }) >= 0)
				{
					StringBuilder d = new StringBuilder();
					for (int i = 0; i < section.Length; i++)
					{
						bool minutes = section[i] == 'm' && i > 0 && (section[i - 1] == ':' || section[i - 1] == 'h');
						d.Append(section[i] == 'm' && !minutes ? 'M' : section[i]);
					}
					return DateTime.FromOADate(c.Number).ToString(d.ToString(), CultureInfo.CurrentCulture);
				}
				return c.Number.ToString(section, CultureInfo.CurrentCulture);
			}
			catch (ArgumentException)
			{
				return c.Number.ToString(CultureInfo.CurrentCulture);
			}
			catch (FormatException)
			{
				return c.Number.ToString(CultureInfo.CurrentCulture);
			}
		}

		#endregion

		#region Alignment, pattern, border

		/// <summary>Gets the alignment of the active cell.</summary>
		public void GetAlignment(out short horizontal, out bool wordWrap, out short vertical, out short orientation)
		{
			CellFmt f = ActiveFmt;
			horizontal = f.HAlign;
			wordWrap = f.Wrap;
			vertical = f.VAlign;
			orientation = f.Orientation;
		}

		/// <summary>Sets the alignment of the selection.</summary>
		public void SetAlignment(short horizontal, bool wordWrap, short vertical, short orientation)
		{
			ApplyFmt(f => { f.HAlign = horizontal; f.Wrap = wordWrap; f.VAlign = vertical; f.Orientation = orientation; });
		}

		/// <summary>Word wrap of the active cell; setting writes the selection.</summary>
		public bool WordWrap
		{
			get { return ActiveFmt.Wrap; }
			set { ApplyFmt(f => f.Wrap = value); }
		}

		/// <summary>Gets the fill of the active cell, or of the selected object.</summary>
		public void GetPattern(out short pattern, out int foreground, out int background)
		{
			GraphicObject o = SelectedObjects().FirstOrDefault();
			if (o != null)
			{
				pattern = o.PatternStyle;
				foreground = o.PatternFG;
				background = o.PatternBG;
				return;
			}
			CellFmt f = ActiveFmt;
			pattern = f.Pattern;
			foreground = f.PatternFG;
			background = f.PatternBG;
		}

		/// <summary>Sets the fill of the selection, or of the selected objects.</summary>
		public void SetPattern(short pattern, uint foreground, uint background)
		{
			List<GraphicObject> objects = SelectedObjects();
			if (objects.Count > 0)
			{
				foreach (GraphicObject o in objects) { o.PatternStyle = pattern; o.PatternFG = (int)(foreground & 0xFFFFFF); o.PatternBG = (int)(background & 0xFFFFFF); }
				Invalidate();
				return;
			}
			ApplyFmt(f => { f.Pattern = pattern; f.PatternFG = (int)(foreground & 0xFFFFFF); f.PatternBG = (int)(background & 0xFFFFFF); });
		}

		/// <summary>Gets the borders of the active cell.</summary>
		public void GetBorder(ref short left, ref short right, ref short top, ref short bottom, ref short shade, ref int leftColor, ref int rightColor, ref int topColor, ref int bottomColor)
		{
			CellFmt f = ActiveFmt;
			left = f.Border[0];
			right = f.Border[1];
			top = f.Border[2];
			bottom = f.Border[3];
			shade = f.Shade;
			leftColor = f.BorderColor[0];
			rightColor = f.BorderColor[1];
			topColor = f.BorderColor[2];
			bottomColor = f.BorderColor[3];
		}

		/// <summary>Sets the borders of the selection: per-cell edges, and the outline around each block; -1 leaves a value alone.</summary>
		public void SetBorder(short outline, short left, short right, short top, short bottom, short shade, uint outlineColor, uint leftColor, uint rightColor, uint topColor, uint bottomColor)
		{
			short[] styles = { left, right, top, bottom };
			uint[] colors = { leftColor, rightColor, topColor, bottomColor };
			ApplyFmt(f =>
			{
				for (int i = 0; i < 4; i++) if (styles[i] != -1) { f.Border[i] = styles[i]; f.BorderColor[i] = (int)(colors[i] & 0xFFFFFF); }
				if (shade != -1) f.Shade = shade;
			});
			if (outline == -1) return;
			List<int[]> blocks = Cur.Selection.ToList();
			foreach (int[] b in blocks)
			{
				SetEdge(b[0], b[1], b[2], b[1], 0, outline, outlineColor);
				SetEdge(b[0], b[3], b[2], b[3], 1, outline, outlineColor);
				SetEdge(b[0], b[1], b[0], b[3], 2, outline, outlineColor);
				SetEdge(b[2], b[1], b[2], b[3], 3, outline, outlineColor);
			}
			Cur.Selection.Clear();
			Cur.Selection.AddRange(blocks);
		}

		private void SetEdge(int top, int left, int bottom, int right, int edge, short style, uint color)
		{
			Cur.Selection.Clear();
			Cur.Selection.Add(new[] { top, left, bottom, right });
			ApplyFmt(f => { f.Border[edge] = style; f.BorderColor[edge] = (int)(color & 0xFFFFFF); });
		}

		#endregion

		#region Font

		/// <summary>Gets the font of the active cell (size in twentieths of a point, colour 0x00BBGGRR).</summary>
		public void GetFontEx(ref string name, ref F1CharSetConstants charSet, ref short size, ref bool bold, ref bool italic, ref bool underline, ref bool strikeout, ref int color, ref bool outline, ref bool shadow)
		{
			CellFmt f = ActiveFmt;
			name = f.FontName;
			charSet = (F1CharSetConstants)f.CharSet;
			size = f.FontSize;
			bold = f.Bold;
			italic = f.Italic;
			underline = f.Underline;
			strikeout = f.Strikeout;
			color = f.FontColor;
			outline = f.Outline;
			shadow = f.Shadow;
		}

		/// <summary>Font name.</summary>
		public string FontName { get { return ActiveFmt.FontName; } set { ApplyFmt(f => f.FontName = value); } }
		/// <summary>Font size: set in points, read in twentieths of a point.</summary>
		public short FontSize { get { return ActiveFmt.FontSize; } set { ApplyFmt(f => f.FontSize = (short)(value * 20)); } }
		/// <summary>Font character set.</summary>
		public F1CharSetConstants FontCharSet { get { return (F1CharSetConstants)ActiveFmt.CharSet; } set { ApplyFmt(f => f.CharSet = (byte)value); } }
		/// <summary>Bold.</summary>
		public bool FontBold { get { return ActiveFmt.Bold; } set { ApplyFmt(f => f.Bold = value); } }
		/// <summary>Italic.</summary>
		public bool FontItalic { get { return ActiveFmt.Italic; } set { ApplyFmt(f => f.Italic = value); } }
		/// <summary>Underline.</summary>
		public bool FontUnderline { get { return ActiveFmt.Underline; } set { ApplyFmt(f => f.Underline = value); } }
		/// <summary>Strikeout.</summary>
		public bool FontStrikeout { get { return ActiveFmt.Strikeout; } set { ApplyFmt(f => f.Strikeout = value); } }
		/// <summary>Font colour.</summary>
		public Color FontColor { get { return FromBgr(ActiveFmt.FontColor); } set { int c = ToBgr(value); ApplyFmt(f => f.FontColor = c); } }

		internal static Font FontOf(CellFmt f, float scale)
		{
			FontStyle style = (f.Bold ? FontStyle.Bold : 0) | (f.Italic ? FontStyle.Italic : 0) | (f.Underline ? FontStyle.Underline : 0) | (f.Strikeout ? FontStyle.Strikeout : 0);
			return new Font(f.FontName, Math.Max(1f, f.FontSize / 20f * scale), style, GraphicsUnit.Point, f.CharSet);
		}

		#endregion

		#region Cell format objects and protection

		/// <summary>A snapshot of the active cell's format.</summary>
		public IF1CellFormat GetCellFormat()
		{
			return new CellFormatObject(ActiveFmt.Clone());
		}

		/// <summary>An empty format: SetCellFormat applies only what is set on it.</summary>
		public F1CellFormat CreateNewCellFormat()
		{
			return new CellFormatObject(new CellFmt());
		}

		/// <summary>Applies the members set on a format to the selection: the outline edges on each block's outline, the interior edges between its cells.</summary>
		public void SetCellFormat(IF1CellFormat format)
		{
			CellFormatObject o = (CellFormatObject)format;
			CellFmt n = o.Fmt;
			ApplyFmt(f =>
			{
				if (o.HAlignSet) f.HAlign = n.HAlign;
				if (o.VAlignSet) f.VAlign = n.VAlign;
				if (o.PatternFGSet) f.PatternFG = n.PatternFG;
				if (o.PatternStyleSet) f.Pattern = n.Pattern;
				if (o.LockedSet) f.Locked = n.Locked;
			});
			List<int[]> blocks = Cur.Selection.ToList();
			foreach (int[] b in blocks)
			{
				// Per edge (left, right, top, bottom): the cells it goes on as the block's outline, and as an interior edge
				// (the format keeps the vertical interior edge in the right edge's slot, the horizontal one in the bottom's).
				// Blocks of whole rows or columns take their interior edges on all their rows or columns, through the shared formats.
				bool allRows = b[0] == 1 && b[2] == RowCount, allCols = b[1] == 1 && b[3] == ColCount;
				int[][] outline = { new[] { b[0], b[1], b[2], b[1] }, new[] { b[0], b[3], b[2], b[3] }, new[] { b[0], b[1], b[0], b[3] }, new[] { b[2], b[1], b[2], b[3] } };
				int[][] inside =
				{
					new[] { b[0], allCols ? 1 : b[1] + 1, b[2], b[3] }, new[] { b[0], b[1], b[2], allCols ? ColCount : b[3] - 1 },
					new[] { allRows ? 1 : b[0] + 1, b[1], b[2], b[3] }, new[] { b[0], b[1], allRows ? RowCount : b[2] - 1, b[3] }
				};
				for (int i = 0; i < 4; i++)
				{
					int[] c = outline[i], d = inside[i];
					int slot = i < 2 ? 1 : 3;
					if (o.BorderSet[i]) SetEdge(c[0], c[1], c[2], c[3], i, n.Border[i], (uint)n.BorderColor[i]);
					if (o.BorderSet[i < 2 ? 5 : 4] && d[0] <= d[2] && d[1] <= d[3]) SetEdge(d[0], d[1], d[2], d[3], i, n.Border[slot], (uint)n.BorderColor[slot]);
				}
			}
			Cur.Selection.Clear();
			Cur.Selection.AddRange(blocks);
		}

		/// <summary>Gets the protection of the active cell.</summary>
		public void GetProtection(out bool locked, out bool hidden)
		{
			locked = ActiveFmt.Locked;
			hidden = ActiveFmt.Hidden;
		}

		/// <summary>Sets the protection of the selection.</summary>
		public void SetProtection(bool locked, bool hidden)
		{
			ApplyFmt(f => { f.Locked = locked; f.Hidden = hidden; });
		}

		/// <summary>Whether protection refuses the user's edit of a block: protection is on and a cell of the block is locked.</summary>
		private bool IsProtected(int top, int left, int bottom, int right)
		{
			for (int r = top; EnableProtection && r <= bottom; r++)
			{
				for (int c = left; c <= right; c++) if (Cur.FmtOf(r, c).Locked) return true;
			}
			return false;
		}

		#endregion

		#region Markers and geometry

		/// <summary>Marks a cell (display only).</summary>
		public void AddCellMarker(int row, int col, int type, uint color) { Cur.Markers["C" + row + "," + col] = (int)color; Invalidate(); }
		/// <summary>Removes a cell marker.</summary>
		public void RemoveCellMarker(int row, int col) { Cur.Markers.Remove("C" + row + "," + col); Invalidate(); }
		/// <summary>Marks a range (display only).</summary>
		public void AddRangeMarker(int top, int left, int bottom, int right, int type, uint color) { Cur.Markers["R" + top + "," + left + "," + bottom + "," + right] = (int)color; Invalidate(); }
		/// <summary>Removes a range marker.</summary>
		public void RemoveRangeMarker(int top, int left, int bottom, int right) { Cur.Markers.Remove("R" + top + "," + left + "," + bottom + "," + right); Invalidate(); }
		/// <summary>Marks an object (display only).</summary>
		public void AddObjMarker(string name, int type, uint color) { Cur.Markers["O" + name] = (int)color; Invalidate(); }
		/// <summary>Removes an object marker.</summary>
		public void RemoveObjMarker(string name) { Cur.Markers.Remove("O" + name); Invalidate(); }

		/// <summary>Twips from the sheet's top-left corner to the top of a row.</summary>
		internal int RowTwips(int row)
		{
			int t = 0;
			for (int r = 1; r < row; r++) if (!Cur.HiddenRows.Contains(r)) t += Cur.RowHeight(r);
			return t;
		}

		/// <summary>Twips from the sheet's left edge to the left of a column.</summary>
		internal int ColTwips(int col)
		{
			int t = 0;
			for (int c = 1; c < col; c++) if (!Cur.HiddenCols.Contains(c)) t += Cur.ColWidth(c);
			return t;
		}

		/// <summary>The twips rectangle of a range.</summary>
		public F1Rect RangeToTwipsEx(int top, int left, int bottom, int right)
		{
			int x = ColTwips(left), y = RowTwips(top);
			return new F1Rect(x, y, ColTwips(right + 1) - x, RowTwips(bottom + 1) - y);
		}

		#endregion
	}
}
