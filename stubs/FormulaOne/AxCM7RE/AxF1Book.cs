// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// A plain in-memory spreadsheet control: 1-based sheets, rows and columns; formulas are computed (FormulaEvaluator.cs).

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using CM7RE;

namespace AxCM7RE
{
	/// <summary>
	/// The spreadsheet control: a book of sheets kept in memory, drawn as a plain grid.
	/// </summary>
	public partial class AxF1Book : Control, ISupportInitialize
	{
		#region Fields

		internal const int RowCount = 16384;
		internal const int ColCount = 256;
		private const int BlobMagic = 0x42533146;

		private static readonly Dictionary<int, AxF1Book> s_Books = new Dictionary<int, AxF1Book>();
		private static int s_NextBookId = 1;

		/// <summary>The workbook format's standard default palette of 56 colours, as 0xRRGGBB.</summary>
		private static readonly int[] s_DefaultPalette =
		{
			0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF, 0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080,
			0xC0C0C0, 0x808080, 0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF, 0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF,
			0x800080, 0x800000, 0x008080, 0x0000FF, 0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99, 0x3366FF, 0x33CCCC,
			0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696, 0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
		};

		private BookData m_Book;
		private readonly int m_BookId;
		private bool m_DrawWatermark;
		private string m_WatermarkText;
		private int m_WatermarkOrientation;

		#endregion

		#region Construction

		/// <summary>
		/// Creates a book with one empty sheet.
		/// </summary>
		public AxF1Book()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			m_Book = new BookData();
			m_Book.Sheets.Add(NewSheet("Sheet1"));
			m_Book.Sheets[0].Selected = true;
			for (int i = 0; i < 56; i++)
			{
				m_Book.Palette[i] = ToBgr(Color.FromArgb(s_DefaultPalette[i]));
			}
			ShowTabs = F1ShowTabsConstants.F1ShowTabsOn;
			lock (s_Books)
			{
				m_BookId = s_NextBookId++;
				s_Books[m_BookId] = this;
			}
		}

		/// <summary>The persisted state of the hosted control; the stand-in keeps it only.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxHost.State OcxState { get; set; }

		/// <summary>Begins initialization.</summary>
		public void BeginInit()
		{
		}

		/// <summary>Ends initialization.</summary>
		public void EndInit()
		{
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			lock (s_Books)
			{
				s_Books.Remove(m_BookId);
			}
			base.Dispose(disposing);
		}

		private static SheetData NewSheet(string name)
		{
			return new SheetData { Name = name };
		}

		#endregion

		#region Events

		/// <summary>Raised when the user changes the selection or the current sheet.</summary>
		public event EventHandler SelChange;
		/// <summary>Raised when a range move starts.</summary>
		public event EventHandler StartRangeMove;
		/// <summary>Raised when a fill starts.</summary>
		public event EventHandler StartFillRange;
		/// <summary>Raised when a sheet tab is double-clicked.</summary>
		public event EventHandler SheetTabDblClick;
		/// <summary>Raised after Recalc.</summary>
		public event EventHandler EndRecalc;
		/// <summary>Raised when an object is clicked.</summary>
		public event DF1Events_ObjClickEventHandler ObjClick;
		/// <summary>Raised when an object is double-clicked.</summary>
		public event DF1Events_ObjDblClickEventHandler ObjDblClick;
		/// <summary>Raised when a cell is clicked.</summary>
		public event DF1Events_ClickEventHandler ClickEvent;
		/// <summary>Raised when a cell is double-clicked.</summary>
		public event DF1Events_DblClickEventHandler DblClick;
		/// <summary>Raised when a cell is right-clicked.</summary>
		public event DF1Events_RClickEventHandler RClick;
		/// <summary>Raised when a cell is right-double-clicked.</summary>
		public event DF1Events_RDblClickEventHandler RDblClick;
		/// <summary>Raised when a key is pressed.</summary>
		public event DF1Events_KeyDownEventHandler KeyDownEvent;
		/// <summary>Raised when a mouse button is pressed.</summary>
		public event DF1Events_MouseDownEventHandler MouseDownEvent;
		/// <summary>Raised when a mouse button is released.</summary>
		public event DF1Events_MouseUpEventHandler MouseUpEvent;
		/// <summary>Raised when a range move ends; a non-zero cancel undoes it.</summary>
		public event DF1Events_EndRangeMoveEventHandler EndRangeMove;
		/// <summary>Raised when a fill ends; a non-zero cancel undoes it.</summary>
		public event DF1Events_EndFillRangeEventHandler EndFillRange;
		/// <summary>Raised when an in-cell edit starts; a non-zero cancel prevents it.</summary>
		public event DF1Events_StartEditEventHandler StartEditEvent;
		/// <summary>Raised when an in-cell edit ends; the text is committed only if cancel stays 0.</summary>
		public event DF1Events_EndEditEventHandler EndEditEvent;

		#endregion

		#region Book and sheets

		internal SheetData Cur
		{
			get { return m_Book.Sheets[m_Book.Current - 1]; }
		}

		internal SheetData Sh(int sheet)
		{
			return m_Book.Sheets[sheet - 1];
		}

		/// <summary>Number of sheets.</summary>
		public int NumSheets
		{
			get { return m_Book.Sheets.Count; }
		}

		/// <summary>Current sheet, 1-based.</summary>
		public int Sheet
		{
			get { return m_Book.Current; }
			set
			{
				bool changed = value != m_Book.Current;
				m_Book.Current = value;
				CommitOrCloseEditor(false);
				Invalidate();
				if (changed) RaiseSelChange();
			}
		}

		/// <summary>Gets a sheet's name.</summary>
		public string get_SheetName(int sheet)
		{
			return Sh(sheet).Name;
		}

		/// <summary>Sets a sheet's name.</summary>
		public void set_SheetName(int sheet, string name)
		{
			Sh(sheet).Name = name;
			Invalidate();
		}

		/// <summary>Gets whether a sheet is group-selected.</summary>
		public bool get_SheetSelected(int sheet)
		{
			return Sh(sheet).Selected;
		}

		/// <summary>Sets whether a sheet is group-selected.</summary>
		public void set_SheetSelected(int sheet, bool selected)
		{
			Sh(sheet).Selected = selected;
		}

		/// <summary>Inserts blank sheets at a 1-based position.</summary>
		public void InsertSheets(int position, int count)
		{
			for (int i = 0; i < count; i++)
			{
				int n = m_Book.Sheets.Count + 1;
				while (m_Book.Sheets.Exists(s => string.Equals(s.Name, "Sheet" + n, StringComparison.OrdinalIgnoreCase))) n++;
				m_Book.Sheets.Insert(position - 1 + i, NewSheet("Sheet" + n));
			}
			if (m_Book.Current >= position) m_Book.Current += count;
			Invalidate();
		}

		/// <summary>Deletes sheets starting at a 1-based position.</summary>
		public void DeleteSheets(int position, int count)
		{
			if (count <= 0) return;
			m_Book.Sheets.RemoveRange(position - 1, count);
			if (m_Book.Current >= position + count) m_Book.Current -= count;
			else if (m_Book.Current >= position) m_Book.Current = Math.Min(position, m_Book.Sheets.Count);
			if (!m_Book.Sheets.Exists(s => s.Selected)) Cur.Selected = true;
			Invalidate();
		}

		/// <summary>Book title.</summary>
		public string Title
		{
			get { return m_Book.Title; }
			set { m_Book.Title = value ?? ""; }
		}

		/// <summary>Whether the book was modified.</summary>
		public bool Modified { get; set; }

		/// <summary>Whether the watermark is drawn.</summary>
		public bool DrawWatermark
		{
			get { return m_DrawWatermark; }
			set { m_DrawWatermark = value; Invalidate(); }
		}

		/// <summary>Takes the watermark picture (an enhanced metafile handle); the stand-in draws no picture watermark.</summary>
		public void SetWatermarkPicture(int hEnhMetafile, int scalePercent, int width, int height)
		{
		}

		/// <summary>Sets the watermark text (orientation 0 horizontal, 1 diagonal), drawn faintly across the sheet while DrawWatermark is on.</summary>
		public void SetWatermarkText(string text, int orientation)
		{
			m_WatermarkText = text;
			m_WatermarkOrientation = orientation;
			Invalidate();
		}

		/// <summary>Asks for the selection to be drawn as if the control had the focus; the stand-in always draws it so.</summary>
		public void SetLookLikeHasFocus(bool value)
		{
		}

		/// <summary>Gets a palette entry (1..56).</summary>
		public Color get_PaletteEntry(int index)
		{
			return FromBgr(m_Book.Palette[index - 1]);
		}

		/// <summary>Sets a palette entry (1..56) from 0x00BBGGRR.</summary>
		public void set_PaletteEntry(int index, uint color)
		{
			m_Book.Palette[index - 1] = (int)(color & 0xFFFFFF);
		}

		internal static Color FromBgr(int bgr)
		{
			return Color.FromArgb(bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
		}

		internal static int ToBgr(Color c)
		{
			return c.R | (c.G << 8) | (c.B << 16);
		}

		/// <summary>Computes every formula of the book; raises EndRecalc.</summary>
		public void Recalc()
		{
			Calculate();
			if (EndRecalc != null) EndRecalc(this, EventArgs.Empty);
		}

		/// <summary>Turns every formula cell of a sheet into its value.</summary>
		public void ReplaceAllFormulas(int sheet)
		{
			foreach (Cell c in Sh(sheet).Cells.Values) c.Formula = null;
			Invalidate();
		}

		/// <summary>Ends an in-cell edit without committing it.</summary>
		public void CancelEdit()
		{
			CommitOrCloseEditor(false);
		}

		/// <summary>Compacts memory (nothing to do).</summary>
		public void HeapMin()
		{
		}

		/// <summary>Identifier of this book, for CopyRange.</summary>
		public int SS()
		{
			return m_BookId;
		}

		#endregion

		#region Blob and files

		internal static byte[] Serialize(object o)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, o);
				return ms.ToArray();
			}
		}

		internal static object Deserialize(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream(data))
			{
				return new BinaryFormatter().Deserialize(ms);
			}
		}

		/// <summary>The blob: magic, payload length, payload.</summary>
		private byte[] BlobBytes()
		{
			byte[] payload = Serialize(m_Book);
			byte[] blob = new byte[payload.Length + 8];
			BitConverter.GetBytes(BlobMagic).CopyTo(blob, 0);
			BitConverter.GetBytes(payload.Length).CopyTo(blob, 4);
			payload.CopyTo(blob, 8);
			return blob;
		}

		/// <summary>Writes the whole book into new global memory and returns its handle (one trailing zero byte).</summary>
		public int WriteToBlobEx(int reserved)
		{
			byte[] blob = BlobBytes();
			IntPtr handle = NativeMethods.GlobalAlloc(NativeMethods.GHND, new UIntPtr((uint)blob.Length + 1));
			if (handle == IntPtr.Zero) throw new OutOfMemoryException();
			IntPtr p = NativeMethods.GlobalLock(handle);
			Marshal.Copy(blob, 0, p, blob.Length);
			Marshal.WriteByte(p, blob.Length, 0);
			NativeMethods.GlobalUnlock(handle);
			return handle.ToInt32();
		}

		/// <summary>Replaces the whole book by the blob at the given memory address.</summary>
		public void ReadFromBlob(int pointer, int reserved)
		{
			IntPtr p = new IntPtr(pointer);
			if (Marshal.ReadInt32(p) != BlobMagic) throw new InvalidDataException("Not a book blob.");
			byte[] payload = new byte[Marshal.ReadInt32(p, 4)];
			Marshal.Copy(p + 8, payload, 0, payload.Length);
			CommitOrCloseEditor(false);
			m_Book = (BookData)Deserialize(payload);
			Invalidate();
		}

		/// <summary>Writes the book (the stand-in's blob format) to a file.</summary>
		public void WriteEx(string path, F1FileTypeConstants fileType)
		{
			File.WriteAllBytes(path, BlobBytes());
		}

		private static class NativeMethods
		{
			public const uint GHND = 0x0042;

			[DllImport("kernel32.dll")]
			public static extern IntPtr GlobalAlloc(uint flags, UIntPtr bytes);

			[DllImport("kernel32.dll")]
			public static extern IntPtr GlobalLock(IntPtr handle);

			[DllImport("kernel32.dll")]
			[return: MarshalAs(UnmanagedType.Bool)]
			public static extern bool GlobalUnlock(IntPtr handle);
		}

		#endregion

		#region Switches

		/// <summary>Allow arrow keys.</summary>
		public bool AllowArrows { get; set; } = true;
		/// <summary>Allow auto fill.</summary>
		public bool AllowAutoFill { get; set; } = true;
		/// <summary>Allow deleting.</summary>
		public bool AllowDelete { get; set; } = true;
		/// <summary>Allow the designer.</summary>
		public bool AllowDesigner { get; set; }
		/// <summary>Allow editing headers.</summary>
		public bool AllowEditHeaders { get; set; }
		/// <summary>Allow fill by dragging.</summary>
		public bool AllowFillRange { get; set; } = true;
		/// <summary>Allow formulas.</summary>
		public bool AllowFormulas { get; set; } = true;
		/// <summary>Allow in-cell editing.</summary>
		public bool AllowInCellEditing { get; set; } = true;
		/// <summary>Allow moving ranges by dragging.</summary>
		public bool AllowMoveRange { get; set; } = true;
		/// <summary>Allow selecting objects.</summary>
		public bool AllowObjSelections { get; set; } = true;
		/// <summary>Allow resizing rows and columns.</summary>
		public bool AllowResize { get; set; } = true;
		/// <summary>Allow selecting cells.</summary>
		public bool AllowSelections { get; set; } = true;
		/// <summary>Allow switching sheet tabs.</summary>
		public bool AllowTabs { get; set; } = true;
		/// <summary>Enter moves the active cell down.</summary>
		public bool EnterMovesDown { get; set; } = true;
		/// <summary>Show the edit bar.</summary>
		public bool ShowEditBar { get; set; }
		/// <summary>Show the cell reference in the edit bar.</summary>
		public bool ShowEditBarCellRef { get; set; }
		/// <summary>Selection display.</summary>
		public F1ShowOffOnAutoConstants ShowSelections { get; set; } = F1ShowOffOnAutoConstants.F1ShowAuto;
		/// <summary>Horizontal scroll bar display.</summary>
		public F1ShowOffOnAutoConstants ShowHScrollBar { get; set; }
		/// <summary>Vertical scroll bar display.</summary>
		public F1ShowOffOnAutoConstants ShowVScrollBar { get; set; }

		private F1ShowTabsConstants m_ShowTabs;

		/// <summary>Sheet tab display.</summary>
		public F1ShowTabsConstants ShowTabs
		{
			get { return m_ShowTabs; }
			set { m_ShowTabs = value; Invalidate(); }
		}

		/// <summary>Mouse pointer kind.</summary>
		public F1MousePointerConstants MousePointer { get; set; }
		/// <summary>Protection switch: while on, the user's edits of locked cells (typing, paste, clear) are refused; cell writes through the API are not.</summary>
		public bool EnableProtection { get; set; }

		#endregion
	}
}
