// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System;
using System.Drawing;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>
	/// The grid model of a grouping grid: row r is <c>Table.DisplayElements[r]</c>, column c (from
	/// 1) is the (c-1)th visible column, column 0 the row header. A record cell's style is the
	/// column's appearance with the record's field as CellValue; saving the value writes the field.
	/// </summary>
	public class GridTableModel : GridModel
	{
		readonly GridGroupingControl m_Owner;

		internal GridTableModel(GridGroupingControl owner)
		{
			m_Owner = owner;
		}

		/// <summary>The current record changes.</summary>
		public event EventHandler<CurrentRecordContextChangeEventArgs> CurrentRecordContextChange;

		internal void RaiseCurrentRecordContextChange(CurrentRecordAction action, Record record)
		{
			CurrentRecordContextChange?.Invoke(this, new CurrentRecordContextChangeEventArgs(action, record));
		}

		/// <summary>Index of the last row.</summary>
		public override int RowCount => m_Owner.Table.DisplayElements.Count - 1;

		internal override int ColCount => m_Owner.TableDescriptor.VisibleColumns.Count;

		internal override int DefaultRowHeight(int rowIndex)
		{
			bool header = rowIndex >= 0 && rowIndex <= RowCount && m_Owner.Table.DisplayElements[rowIndex].GetRecord() == null;
			return header ? m_Owner.TableOptions.ColumnHeaderRowHeight : m_Owner.TableOptions.RecordRowHeight;
		}

		internal override int GetColWidth(int colIndex)
		{
			if (colIndex == 0)
				return m_Owner.TableOptions.ShowRowHeader ? 17 : 0;
			var column = m_Owner.TableDescriptor.GetVisibleColumn(colIndex - 1);
			return column == null ? 0 : Math.Max(0, column.Width);
		}

		internal override void SetColWidth(int colIndex, int width)
		{
			var column = m_Owner.TableDescriptor.GetVisibleColumn(colIndex - 1);
			if (column != null)
				column.Width = width;
		}

		internal override GridStyleInfo QueryCellStyle(int rowIndex, int colIndex)
		{
			if (rowIndex < 0 || rowIndex > RowCount)
				return base.QueryCellStyle(rowIndex, colIndex);
			var element = m_Owner.Table.DisplayElements[rowIndex];
			var record = element.GetRecord();
			var column = colIndex > 0 ? m_Owner.TableDescriptor.GetVisibleColumn(colIndex - 1) : null;
			var style = new GridTableCellStyleInfo
			{
				CellIdentity = new GridStyleInfoIdentity(rowIndex, colIndex),
				TableCellIdentity = new GridTableCellIdentity(column, element),
			};
			if (column == null || record == null)
			{
				style.CellType = "Header";
				style.BackColor = SystemColors.Control;
				style.ReadOnly = true;
				if (column != null)
					style.CellValue = column.HeaderText;
			}
			else
			{
				style.MergeFrom(column.Appearance.AnyCell);
				style.MergeFrom(column.Appearance.AnyRecordFieldCell);
				if (column.ReadOnly)
					style.ReadOnly = true;
				var mappingName = column.MappingName;
				var property = m_Owner.Table.GetProperty(mappingName);
				style.CellValueType = property?.PropertyType;
				style.CellValue = record.GetValue(mappingName);
				style.ValueSink = value => record.SetValue(mappingName, value);
			}
			m_Owner.RaiseQueryCellStyleInfo(new GridTableCellStyleInfoEventArgs(style));
			return style;
		}
	}
}
