// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>
	/// The records of a grouping grid's data source and the rows shown for them (the column
	/// header row, when shown, then one row per record).
	/// </summary>
	public class GridTable
	{
		readonly GridGroupingControl m_Owner;
		readonly List<Record> m_Records = new List<Record>();
		readonly List<Element> m_Elements = new List<Element>();
		readonly List<Record> m_Selected = new List<Record>();
		IList m_List;
		IBindingList m_BindingList;
		PropertyDescriptorCollection m_Properties = new PropertyDescriptorCollection(null);

		internal GridTable(GridGroupingControl owner)
		{
			m_Owner = owner;
			Records = new GridTableRecords(m_Records);
			DisplayElements = new GridTableDisplayElements(m_Elements);
		}

		#region Public members
		/// <summary>The records, in data source order.</summary>
		public GridTableRecords Records { get; }

		/// <summary>The rows shown; a row index of the table control indexes this list.</summary>
		public GridTableDisplayElements DisplayElements { get; }

		/// <summary>The records that pass the filter (all of them).</summary>
		public IEnumerable<Record> FilteredRecords => m_Records;

		/// <summary>The selected records, in the order they were selected.</summary>
		public IEnumerable<SelectedRecord> SelectedRecords => m_Selected.Select(r => new SelectedRecord(r)).ToList();

		/// <summary>Removes a record's item from the data source.</summary>
		public void DeleteRecord(Record record)
		{
			if (m_List != null && record != null && !m_List.IsReadOnly && !m_List.IsFixedSize)
				m_List.Remove(record.GetData());
		}

		/// <summary>Saves the current cell's edits.</summary>
		public bool EndEdit()
		{
			return m_Owner.TableControl.CurrentCell.ConfirmChanges(false);
		}

		/// <summary>Moves the current cell up by records.</summary>
		public void NavigateCurrentRecordUp(int count)
		{
			Navigate(-count);
		}

		/// <summary>Moves the current cell down by records.</summary>
		public void NavigateCurrentRecordDown(int count)
		{
			Navigate(count);
		}

		/// <summary>Setting it rebuilds the rows from the data source.</summary>
		public bool TableDirty
		{
			set
			{
				if (value)
					Refresh();
			}
		}
		#endregion

		#region Internal
		internal void Bind(object dataSource)
		{
			if (m_BindingList != null)
				m_BindingList.ListChanged -= OnListChanged;
			m_List = dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;
			m_BindingList = m_List as IBindingList;
			if (m_BindingList != null)
				m_BindingList.ListChanged += OnListChanged;
			m_Selected.Clear();
			m_Owner.TableControl.CurrentCell.Deactivate(false);
			ReadProperties();
			Refresh();
		}

		void ReadProperties()
		{
			m_Properties = m_List == null ? new PropertyDescriptorCollection(null) : ListBindingHelper.GetListItemProperties(m_List);
			var columns = m_Owner.TableDescriptor.Columns;
			if (columns.Count == 0)
			{
				foreach (PropertyDescriptor property in m_Properties)
				{
					if (property.IsBrowsable)
						columns.Add(property.Name);
				}
			}
		}

		internal PropertyDescriptor GetProperty(string name)
		{
			return name == null ? null : m_Properties.Find(name, true);
		}

		/// <summary>Rebuilds the records and rows, keeping the records of items still there.</summary>
		internal void Refresh()
		{
			var old = new Dictionary<object, Record>(new ReferenceComparer());
			foreach (var record in m_Records)
				old[record.Item] = record;
			m_Records.Clear();
			if (m_List != null)
			{
				foreach (var item in m_List)
				{
					Record record;
					if (item == null || !old.TryGetValue(item, out record))
						record = new Record(this, item);
					m_Records.Add(record);
				}
			}
			m_Selected.RemoveAll(r => !m_Records.Contains(r));
			m_Elements.Clear();
			if (m_Owner.TopLevelGroupOptions.ShowColumnHeaders)
				m_Elements.Add(new Element(null));
			foreach (var record in m_Records)
				m_Elements.Add(new Element(record));
			var control = m_Owner.TableControl;
			if (control.CurrentCell.RowIndex > control.Model.RowCount)
				control.CurrentCell.Deactivate(false);
			control.RefreshLayout();
		}

		internal void OnRecordChanged()
		{
			m_Owner.TableControl.Invalidate();
		}

		internal void SetSelected(Record record, bool selected)
		{
			m_Selected.Remove(record);
			if (selected)
				m_Selected.Add(record);
			m_Owner.TableControl.Invalidate();
		}

		internal void ClearSelectedRecords()
		{
			m_Selected.Clear();
		}

		internal bool IsSelected(Record record)
		{
			return m_Selected.Contains(record);
		}

		void Navigate(int count)
		{
			var cell = m_Owner.TableControl.CurrentCell;
			int first = m_Owner.TableControl.GetMinimumTopRowIndex();
			int row = cell.RowIndex < 0 ? first : cell.RowIndex + count;
			row = System.Math.Max(first, System.Math.Min(m_Owner.TableControl.Model.RowCount, row));
			cell.MoveTo(row, cell.ColIndex < 0 ? 1 : cell.ColIndex);
		}

		void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged)
				m_Owner.TableControl.Invalidate();
			else
			{
				if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded
				 || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
				 || e.ListChangedType == ListChangedType.PropertyDescriptorChanged
				 || e.ListChangedType == ListChangedType.Reset)
					ReadProperties();
				Refresh();
			}
			m_Owner.RaiseSourceListListChanged(new TableListChangedEventArgs(e));
		}

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
		}
		#endregion
	}

	/// <summary>The records of a table.</summary>
	public class GridTableRecords
	{
		readonly List<Record> m_Records;

		internal GridTableRecords(List<Record> records)
		{
			m_Records = records;
		}

		/// <summary>Number of records.</summary>
		public int Count => m_Records.Count;

		/// <summary>Position of a record, -1 if absent.</summary>
		public int IndexOf(Record record)
		{
			return m_Records.IndexOf(record);
		}
	}

	/// <summary>The rows shown by a table.</summary>
	public class GridTableDisplayElements
	{
		readonly List<Element> m_Elements;

		internal GridTableDisplayElements(List<Element> elements)
		{
			m_Elements = elements;
		}

		/// <summary>Number of rows.</summary>
		public int Count => m_Elements.Count;

		/// <summary>The row at a row index.</summary>
		public Element this[int index] => m_Elements[index];
	}
}
