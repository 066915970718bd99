// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>A column of a grouping grid: the field it shows, its title, width and cell styles.</summary>
	public class GridColumnDescriptor
	{
		string m_MappingName;
		string m_HeaderText;
		int m_Width = 100;

		internal GridTableDescriptor Owner { get; set; }

		/// <summary>Name of the column.</summary>
		public string Name { get; set; }

		/// <summary>The field shown; the name if not set.</summary>
		public string MappingName
		{
			get { return m_MappingName ?? Name; }
			set { m_MappingName = value; }
		}

		/// <summary>Title; the name if not set.</summary>
		public string HeaderText
		{
			get { return m_HeaderText ?? Name; }
			set
			{
				m_HeaderText = value;
				Owner?.OnChanged();
			}
		}

		/// <summary>Width in pixels.</summary>
		public int Width
		{
			get { return m_Width; }
			set
			{
				m_Width = value;
				Owner?.OnChanged();
			}
		}

		/// <summary>Whether the column's cells are read-only.</summary>
		public bool ReadOnly { get; set; }
		/// <summary>Whether the column can be sorted (kept as a flag).</summary>
		public bool AllowSort { get; set; } = true;
		/// <summary>Whether the column can be filtered (kept as a flag).</summary>
		public bool AllowFilter { get; set; }
		/// <summary>Whether changed cells blink (kept as a flag).</summary>
		public bool AllowBlink { get; set; } = true;
		/// <summary>Styles of the column's cells.</summary>
		public GridColumnDescriptorAppearance Appearance { get; } = new GridColumnDescriptorAppearance();
	}

	/// <summary>Styles of a column's cells.</summary>
	public class GridColumnDescriptorAppearance
	{
		/// <summary>Style of every cell of the column.</summary>
		public GridTableCellStyleInfo AnyCell { get; } = new GridTableCellStyleInfo();
		/// <summary>Style of the column's record cells.</summary>
		public GridTableCellStyleInfo AnyRecordFieldCell { get; } = new GridTableCellStyleInfo();
	}
}
