// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// The look and the value of a cell. Only the values that were set are held, so a style can
	/// be laid over another (column appearance over the table defaults).
	/// </summary>
	public class GridStyleInfo
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		T Get<T>(string name, T fallback)
		{
			object value;
			return m_Values.TryGetValue(name, out value) ? (T)value : fallback;
		}

		void Set(string name, object value)
		{
			m_Values[name] = value;
		}

		/// <summary>Copies the values set in <paramref name="other"/> over this style's.</summary>
		internal void MergeFrom(GridStyleInfo other)
		{
			if (other == null)
				return;
			foreach (var pair in other.m_Values)
				m_Values[pair.Key] = pair.Value;
		}

		/// <summary>Writes a saved cell value back to where it came from (the record).</summary>
		internal Action<object> ValueSink { get; set; }

		/// <summary>The type of the value the cell holds (the bound property's type).</summary>
		internal Type CellValueType { get; set; }

		/// <summary>Whether the cell can become current.</summary>
		public bool AllowEnter { get { return Get("AllowEnter", true); } set { Set("AllowEnter", value); } }

		/// <summary>Background colour.</summary>
		public Color BackColor { get { return Get("BackColor", SystemColors.Window); } set { Set("BackColor", value); } }

		/// <summary>The borders of the cell.</summary>
		public GridBordersInfo Borders
		{
			get
			{
				var borders = Get<GridBordersInfo>("Borders", null);
				if (borders == null)
					Set("Borders", borders = new GridBordersInfo());
				return borders;
			}
		}

		/// <summary>Whether values are cached (kept as a flag).</summary>
		public bool CacheValues { get { return Get("CacheValues", true); } set { Set("CacheValues", value); } }

		/// <summary>Where the cell is, or null for a style that belongs to no cell.</summary>
		public GridStyleInfoIdentity CellIdentity { get; internal set; }

		/// <summary>Name of the cell model that draws and edits the cell.</summary>
		public string CellType { get { return Get("CellType", "TextBox"); } set { Set("CellType", value); } }

		/// <summary>The value of the cell; setting it writes it back to the bound record.</summary>
		public object CellValue
		{
			get { return Get<object>("CellValue", null); }
			set
			{
				Set("CellValue", value);
				ValueSink?.Invoke(value);
			}
		}

		/// <summary>Whether a drop-down cell takes typed text.</summary>
		public GridDropDownStyle DropDownStyle { get { return Get("DropDownStyle", GridDropDownStyle.Editable); } set { Set("DropDownStyle", value); } }

		/// <summary>Whether the cell is enabled.</summary>
		public bool Enabled { get { return Get("Enabled", true); } set { Set("Enabled", value); } }

		/// <summary>The font of the cell.</summary>
		public Font GdipFont { get { return Get("GdipFont", Control.DefaultFont); } internal set { Set("GdipFont", value); } }

		/// <summary>Horizontal text alignment.</summary>
		public GridHorizontalAlignment HorizontalAlignment { get { return Get("HorizontalAlignment", GridHorizontalAlignment.Left); } internal set { Set("HorizontalAlignment", value); } }

		/// <summary>How '&amp;' is shown.</summary>
		public HotkeyPrefix HotkeyPrefix { get { return Get("HotkeyPrefix", HotkeyPrefix.None); } internal set { Set("HotkeyPrefix", value); } }

		/// <summary>Index of the image drawn in the cell, -1 for none.</summary>
		public int ImageIndex { get { return Get("ImageIndex", -1); } set { Set("ImageIndex", value); } }

		/// <summary>The images the cell's ImageIndex refers to.</summary>
		public ImageList ImageList { get { return Get<ImageList>("ImageList", null); } set { Set("ImageList", value); } }

		/// <summary>Whether the cell's value cannot be changed.</summary>
		public bool ReadOnly { get { return Get("ReadOnly", false); } set { Set("ReadOnly", value); } }

		/// <summary>Text direction.</summary>
		public RightToLeft RightToLeft { get { return Get("RightToLeft", RightToLeft.No); } internal set { Set("RightToLeft", value); } }

		/// <summary>Text colour.</summary>
		public Color TextColor { get { return Get("TextColor", SystemColors.WindowText); } internal set { Set("TextColor", value); } }

		/// <summary>How text too long for the cell is cut.</summary>
		public StringTrimming Trimming { get { return Get("Trimming", StringTrimming.EllipsisCharacter); } internal set { Set("Trimming", value); } }

		/// <summary>Vertical text alignment.</summary>
		public GridVerticalAlignment VerticalAlignment { get { return Get("VerticalAlignment", GridVerticalAlignment.Middle); } internal set { Set("VerticalAlignment", value); } }

		/// <summary>Whether text wraps onto several lines.</summary>
		public bool WrapText { get { return Get("WrapText", false); } internal set { Set("WrapText", value); } }
	}

	/// <summary>Where a style's cell is.</summary>
	public class GridStyleInfoIdentity
	{
		internal GridStyleInfoIdentity(int rowIndex, int colIndex)
		{
			RowIndex = rowIndex;
			ColIndex = colIndex;
		}

		internal int RowIndex { get; }

		/// <summary>The column of the cell.</summary>
		public int ColIndex { get; }
	}
}
