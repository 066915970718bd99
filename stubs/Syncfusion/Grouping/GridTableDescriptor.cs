// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>
	/// The columns of a grouping grid: all column descriptors, and the names of the visible ones
	/// in display order (grid column 1 is the first visible column).
	/// </summary>
	public class GridTableDescriptor
	{
		/// <summary>Creates an empty descriptor.</summary>
		public GridTableDescriptor()
		{
			Columns = new GridColumnDescriptorCollection(this);
			VisibleColumns = new GridVisibleColumnDescriptorCollection(this);
		}

		internal GridGroupingControl Owner { get; set; }

		/// <summary>Whether new records may be added (kept as a flag).</summary>
		public bool AllowNew { get; set; } = true;
		/// <summary>Whether records may be removed (kept as a flag).</summary>
		public bool AllowRemove { get; set; } = true;
		/// <summary>Styles of the table's cells.</summary>
		public GridTableDescriptorAppearance Appearance { get; } = new GridTableDescriptorAppearance();
		/// <summary>All column descriptors.</summary>
		public GridColumnDescriptorCollection Columns { get; }
		/// <summary>The visible columns in display order.</summary>
		public GridVisibleColumnDescriptorCollection VisibleColumns { get; }
		/// <summary>The columns the records are grouped by (none).</summary>
		public GridGroupedColumnsCollection GroupedColumns { get; } = new GridGroupedColumnsCollection();

		/// <summary>Index in <see cref="Columns"/> of the column shown at a grid column index, or -1.</summary>
		public int ColIndexToField(int colIndex)
		{
			int visible = colIndex - 1;
			if (visible < 0 || visible >= VisibleColumns.Count)
				return -1;
			return Columns.IndexOf(VisibleColumns[visible].Name);
		}

		/// <summary>The column descriptor of a name, or null.</summary>
		public GridColumnDescriptor GetColumnDescriptor(string name)
		{
			return Columns.Contains(name) ? Columns[name] : null;
		}

		internal GridColumnDescriptor GetVisibleColumn(int visibleIndex)
		{
			if (visibleIndex < 0 || visibleIndex >= VisibleColumns.Count)
				return null;
			return GetColumnDescriptor(VisibleColumns[visibleIndex].Name);
		}

		internal void OnColumnsChanged()
		{
			VisibleColumns.Reset(Columns.Select(c => c.Name));
		}

		internal void OnChanged()
		{
			Owner?.OnTableDescriptorChanged();
		}
	}

	/// <summary>Styles of a table's cells.</summary>
	public class GridTableDescriptorAppearance
	{
		/// <summary>Style of the cells of the add-new row (kept; the row is not shown).</summary>
		public GridTableCellStyleInfo AddNewRecordFieldCell { get; } = new GridTableCellStyleInfo();
	}

	/// <summary>The columns records are grouped by.</summary>
	public class GridGroupedColumnsCollection
	{
		/// <summary>Number of grouped columns.</summary>
		public int Count => 0;
	}

	/// <summary>The column descriptors of a table.</summary>
	public class GridColumnDescriptorCollection : IEnumerable<GridColumnDescriptor>
	{
		readonly GridTableDescriptor m_Owner;
		readonly List<GridColumnDescriptor> m_Columns = new List<GridColumnDescriptor>();

		internal GridColumnDescriptorCollection(GridTableDescriptor owner)
		{
			m_Owner = owner;
		}

		/// <summary>Number of columns.</summary>
		public int Count => m_Columns.Count;
		/// <summary>The column at an index.</summary>
		public GridColumnDescriptor this[int index] => m_Columns[index];
		/// <summary>The column of a name.</summary>
		public GridColumnDescriptor this[string name] => m_Columns[IndexOf(name)];

		/// <summary>Adds a column for a field; returns its index.</summary>
		public int Add(string name)
		{
			Insert(new GridColumnDescriptor { Name = name, MappingName = name });
			m_Owner.OnColumnsChanged();
			m_Owner.OnChanged();
			return m_Columns.Count - 1;
		}

		/// <summary>Adds columns.</summary>
		public void AddRange(GridColumnDescriptor[] columns)
		{
			foreach (var column in columns)
				Insert(column);
			m_Owner.OnColumnsChanged();
			m_Owner.OnChanged();
		}

		/// <summary>Removes all columns.</summary>
		public void Clear()
		{
			m_Columns.Clear();
			m_Owner.OnColumnsChanged();
			m_Owner.OnChanged();
		}

		/// <summary>Whether a column of that name exists.</summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		internal int IndexOf(string name)
		{
			return m_Columns.FindIndex(c => c.Name == name);
		}

		void Insert(GridColumnDescriptor column)
		{
			column.Owner = m_Owner;
			m_Columns.Add(column);
		}

		/// <summary>Enumerates the columns.</summary>
		public IEnumerator<GridColumnDescriptor> GetEnumerator() { return m_Columns.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A visible column, by name.</summary>
	public class GridVisibleColumnDescriptor
	{
		internal GridVisibleColumnDescriptor(string name)
		{
			Name = name;
		}

		/// <summary>Name of the column.</summary>
		public string Name { get; }
	}

	/// <summary>The visible columns of a table in display order.</summary>
	public class GridVisibleColumnDescriptorCollection : IEnumerable<GridVisibleColumnDescriptor>
	{
		readonly GridTableDescriptor m_Owner;
		readonly List<GridVisibleColumnDescriptor> m_Columns = new List<GridVisibleColumnDescriptor>();

		internal GridVisibleColumnDescriptorCollection(GridTableDescriptor owner)
		{
			m_Owner = owner;
		}

		/// <summary>Number of visible columns.</summary>
		public int Count => m_Columns.Count;
		/// <summary>The visible column at a display position.</summary>
		public GridVisibleColumnDescriptor this[int index] => m_Columns[index];

		/// <summary>Shows a column at the end; returns its position.</summary>
		public int Add(string name)
		{
			m_Columns.Add(new GridVisibleColumnDescriptor(name));
			m_Owner.OnChanged();
			return m_Columns.Count - 1;
		}

		/// <summary>Whether a column is shown.</summary>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>Display position of a visible column.</summary>
		public int IndexOf(GridVisibleColumnDescriptor column)
		{
			return m_Columns.IndexOf(column);
		}

		/// <summary>Display position of a column by name, -1 if hidden.</summary>
		public int IndexOf(string name)
		{
			return m_Columns.FindIndex(c => c.Name == name);
		}

		/// <summary>Moves a column to another display position.</summary>
		public void Move(int from, int to)
		{
			var column = m_Columns[from];
			m_Columns.RemoveAt(from);
			m_Columns.Insert(System.Math.Max(0, System.Math.Min(to, m_Columns.Count)), column);
			m_Owner.OnChanged();
		}

		/// <summary>Hides a column.</summary>
		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index >= 0)
			{
				m_Columns.RemoveAt(index);
				m_Owner.OnChanged();
			}
		}

		internal void Reset(IEnumerable<string> names)
		{
			m_Columns.Clear();
			m_Columns.AddRange(names.Select(n => new GridVisibleColumnDescriptor(n)));
		}

		/// <summary>Enumerates the visible columns.</summary>
		public IEnumerator<GridVisibleColumnDescriptor> GetEnumerator() { return m_Columns.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
