// Stand-in for the Formula One spreadsheet ActiveX (CM7RE interop), written from this library's calls.

using AxCM7RE;

namespace CM7RE
{
	/// <summary>
	/// A cell format: a snapshot of a cell's format (GetCellFormat) or a set of changes to apply (CreateNewCellFormat, SetCellFormat).
	/// </summary>
	public interface IF1CellFormat
	{
		/// <summary>Gets the border style of an edge.</summary>
		F1BorderStyleConstants get_BorderStyle(F1BorderConstants border);
		/// <summary>Sets the border style of an edge.</summary>
		void set_BorderStyle(F1BorderConstants border, F1BorderStyleConstants style);
		/// <summary>Gets the border colour (0x00BBGGRR) of an edge.</summary>
		uint get_BorderColor(F1BorderConstants border);
		/// <summary>Sets the border colour (0x00BBGGRR) of an edge.</summary>
		void set_BorderColor(F1BorderConstants border, uint color);
		/// <summary>Horizontal alignment.</summary>
		F1HAlignConstants AlignHorizontal { get; set; }
		/// <summary>Vertical alignment.</summary>
		F1VAlignConstants AlignVertical { get; set; }
		/// <summary>Pattern foreground colour (0x00BBGGRR).</summary>
		uint PatternFG { get; set; }
		/// <summary>Pattern style (F1PatternConstants code).</summary>
		short PatternStyle { get; set; }
		/// <summary>Whether the cell is locked.</summary>
		bool ProtectionLocked { get; set; }
	}

	/// <summary>A cell format created by CreateNewCellFormat.</summary>
	public interface F1CellFormat : IF1CellFormat
	{
	}

	/// <summary>The stand-in's cell format: a format plus the set of members that were set on it.</summary>
	internal class CellFormatObject : F1CellFormat
	{
		internal CellFmt Fmt;
		internal readonly bool[] BorderSet = new bool[6];
		internal bool HAlignSet, VAlignSet, PatternFGSet, PatternStyleSet, LockedSet;

		internal CellFormatObject(CellFmt fmt)
		{
			Fmt = fmt;
		}

		/// <inheritdoc/>
		public F1BorderStyleConstants get_BorderStyle(F1BorderConstants border) { return (F1BorderStyleConstants)Fmt.Border[Edge(border)]; }
		/// <inheritdoc/>
		public void set_BorderStyle(F1BorderConstants border, F1BorderStyleConstants style) { Fmt.Border[Edge(border)] = (short)style; BorderSet[(int)border] = true; }
		/// <inheritdoc/>
		public uint get_BorderColor(F1BorderConstants border) { return (uint)Fmt.BorderColor[Edge(border)]; }
		/// <inheritdoc/>
		public void set_BorderColor(F1BorderConstants border, uint color) { Fmt.BorderColor[Edge(border)] = (int)color; BorderSet[(int)border] = true; }
		/// <inheritdoc/>
		public F1HAlignConstants AlignHorizontal { get { return (F1HAlignConstants)Fmt.HAlign; } set { Fmt.HAlign = (short)value; HAlignSet = true; } }
		/// <inheritdoc/>
		public F1VAlignConstants AlignVertical { get { return (F1VAlignConstants)Fmt.VAlign; } set { Fmt.VAlign = (short)value; VAlignSet = true; } }
		/// <inheritdoc/>
		public uint PatternFG { get { return (uint)Fmt.PatternFG; } set { Fmt.PatternFG = (int)value; PatternFGSet = true; } }
		/// <inheritdoc/>
		public short PatternStyle { get { return Fmt.Pattern; } set { Fmt.Pattern = value; PatternStyleSet = true; } }
		/// <inheritdoc/>
		public bool ProtectionLocked { get { return Fmt.Locked; } set { Fmt.Locked = value; LockedSet = true; } }

		/// <summary>Interior edges of a single cell read as its bottom (horizontal) and right (vertical) edge.</summary>
		private static int Edge(F1BorderConstants border)
		{
			if (border == F1BorderConstants.F1BorderInteriorHorizontal) return (int)F1BorderConstants.F1BorderBottom;
			if (border == F1BorderConstants.F1BorderInteriorVertical) return (int)F1BorderConstants.F1BorderRight;
			return (int)border;
		}
	}
}
