// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE interop), written from this library's calls.
// The in-memory book: sheets, cells, formats, rows and columns, objects, page setup.

using System;
using System.Collections.Generic;

namespace AxCM7RE
{
	/// <summary>The format of a cell (font size in twentieths of a point, colours 0x00BBGGRR).</summary>
	[Serializable]
	internal class CellFmt
	{
		public string NumberFormat = "General";
		public short HAlign, VAlign = 3, Orientation, Pattern, Shade;
		public bool Wrap, Locked = true, Hidden;
		public int PatternFG = 0xFFFFFF, PatternBG;
		public short[] Border = new short[4];
		public int[] BorderColor = new int[4];
		public string FontName = "Arial";
		public short FontSize = 200;
		public byte CharSet;
		public bool Bold, Italic, Underline, Strikeout, Outline, Shadow;
		public int FontColor;

		public CellFmt Clone()
		{
			CellFmt f = (CellFmt)MemberwiseClone();
			f.Border = (short[])Border.Clone();
			f.BorderColor = (int[])BorderColor.Clone();
			return f;
		}
	}

	/// <summary>A cell: kind 0 empty, 1 number, 2 text, 3 logical, 4 error; a formula keeps its text beside its computed value.</summary>
	[Serializable]
	internal class Cell
	{
		public int Kind;
		public double Number;
		public string Text;
		public bool Logical;
		public string Formula;
		public CellFmt Fmt;

		public Cell Clone()
		{
			Cell c = (Cell)MemberwiseClone();
			if (Fmt != null) c.Fmt = Fmt.Clone();
			return c;
		}
	}

	/// <summary>A graphic object; positions are zero-based fractional column (x) and row (y) edges.</summary>
	[Serializable]
	internal class GraphicObject
	{
		public int Id, Type, Picture, PictureWidth, PictureHeight;
		public string Name;
		public float X1, Y1, X2, Y2;
		public short PictureType, LineStyle, LineWeight = 1, PatternStyle = 1;
		public int LineColor, PatternFG = 0xFFFFFF, PatternBG;

		public GraphicObject Clone()
		{
			return (GraphicObject)MemberwiseClone();
		}
	}

	/// <summary>A sheet of the book.</summary>
	[Serializable]
	internal class SheetData
	{
		public string Name;
		public bool Selected;
		public Dictionary<int, Cell> Cells = new Dictionary<int, Cell>();
		public Dictionary<int, CellFmt> RowFmt = new Dictionary<int, CellFmt>(), ColFmt = new Dictionary<int, CellFmt>();
		public CellFmt DefaultFmt = new CellFmt();
		public Dictionary<int, short> RowHeights = new Dictionary<int, short>(), ColWidths = new Dictionary<int, short>();
		public short DefaultRowHeight = 255, DefaultColWidth = 1280;
		public HashSet<int> HiddenRows = new HashSet<int>(), HiddenCols = new HashSet<int>();
		public List<int[]> Selection = new List<int[]> { new[] { 1, 1, 1, 1 } };
		public int ActiveRow = 1, ActiveCol = 1;
		public List<GraphicObject> Objects = new List<GraphicObject>();
		public List<int> ObjSelection = new List<int>();
		public int TopRow = 1, LeftCol = 1, FixedRows, FixedCols, ViewScale = 100;
		public bool ShowRowHeading = true, ShowColHeading = true, ShowGridLines = true, ShowFormulas, ShowPageBreakLayout;
		public double TopMargin = 1, BottomMargin = 1, LeftMargin = 0.75, RightMargin = 0.75, HeaderMargin = 0.5, FooterMargin = 0.5;
		public bool HCenter, VCenter, PrintGridLines, PrintRowHeading, PrintColHeading, LeftToRight, NoColor, Landscape, FitToPage;
		public int FitVPages = 1, FitHPages = 1, PrintScale = 100, DevMode;
		public string Header = "", Footer = "", PrintArea = "", PrintTitles = "", PrinterName;
		public SortedSet<int> RowBreaks = new SortedSet<int>(), ColBreaks = new SortedSet<int>();
		public List<string> DefinedNames = new List<string>();
		public Dictionary<string, int> Markers = new Dictionary<string, int>();

		public static int Key(int row, int col)
		{
			return (row << 9) | col;
		}

		public static int RowOf(int key)
		{
			return key >> 9;
		}

		public static int ColOf(int key)
		{
			return key & 511;
		}

		public Cell Get(int row, int col)
		{
			Cell c;
			Cells.TryGetValue(Key(row, col), out c);
			return c;
		}

		public Cell GetOrAdd(int row, int col)
		{
			Cell c = Get(row, col);
			if (c == null)
			{
				c = new Cell();
				Cells[Key(row, col)] = c;
			}
			return c;
		}

		/// <summary>The format that applies to a cell: its own, else its row's, else its column's, else the sheet's.</summary>
		public CellFmt FmtOf(int row, int col)
		{
			Cell c = Get(row, col);
			if (c != null && c.Fmt != null) return c.Fmt;
			CellFmt f;
			if (RowFmt.TryGetValue(row, out f)) return f;
			if (ColFmt.TryGetValue(col, out f)) return f;
			return DefaultFmt;
		}

		public short RowHeight(int row)
		{
			short h;
			return RowHeights.TryGetValue(row, out h) ? h : DefaultRowHeight;
		}

		public short ColWidth(int col)
		{
			short w;
			return ColWidths.TryGetValue(col, out w) ? w : DefaultColWidth;
		}

		public SheetData Clone()
		{
			return (SheetData)AxF1Book.Deserialize(AxF1Book.Serialize(this));
		}
	}

	/// <summary>The whole book as written to a blob.</summary>
	[Serializable]
	internal class BookData
	{
		public List<SheetData> Sheets = new List<SheetData>();
		public int Current = 1, NextObjectId = 1;
		public int[] Palette = new int[56];
		public string Title = "";
	}
}
