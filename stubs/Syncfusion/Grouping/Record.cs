// Stand-in for the Syncfusion grouping engine, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Globalization;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Syncfusion.Grouping
{
	/// <summary>A row of the table: one item of the grid's data source.</summary>
	public class Record
	{
		readonly GridTable m_Table;

		internal Record(GridTable table, object item)
		{
			m_Table = table;
			Item = item;
		}

		internal object Item { get; }

		/// <summary>The data source item of the record.</summary>
		public object GetData()
		{
			return Item;
		}

		/// <summary>The value of a field (property or column) of the item.</summary>
		public object GetValue(string name)
		{
			var property = m_Table.GetProperty(name);
			return property?.GetValue(Item);
		}

		/// <summary>Sets a field of the item, converting the value to the field's type.</summary>
		public bool SetValue(string name, object value)
		{
			var property = m_Table.GetProperty(name);
			if (property == null || property.IsReadOnly)
				return false;
			property.SetValue(Item, ConvertTo(value, property.PropertyType));
			m_Table.OnRecordChanged();
			return true;
		}

		/// <summary>Selects or unselects the record.</summary>
		public void SetSelected(bool selected)
		{
			m_Table.SetSelected(this, selected);
		}

		static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			var underlying = Nullable.GetUnderlyingType(type) ?? type;
			var text = value as string;
			if (text != null)
				return TypeDescriptor.GetConverter(underlying).ConvertFromString(null, CultureInfo.CurrentCulture, text);
			if (underlying.IsEnum)
				return Enum.ToObject(underlying, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
				return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
			return value;
		}
	}

	/// <summary>A selected record.</summary>
	public class SelectedRecord
	{
		internal SelectedRecord(Record record)
		{
			Record = record;
		}

		/// <summary>The record.</summary>
		public Record Record { get; }
	}

	/// <summary>A displayed row of the table: the column header row or a record's row.</summary>
	public class Element
	{
		readonly Record m_Record;

		internal Element(Record record)
		{
			m_Record = record;
		}

		/// <summary>The record shown in the row, or null.</summary>
		public Record GetRecord()
		{
			return m_Record;
		}

		/// <summary>The record the row belongs to, or null.</summary>
		public Record ParentRecord => m_Record;
	}

	/// <summary>How the current record changes.</summary>
	public enum CurrentRecordAction
	{
		LeaveRecord,
		MovedToRecord,
	}

	/// <summary>The current record changes.</summary>
	public class CurrentRecordContextChangeEventArgs : EventArgs
	{
		internal CurrentRecordContextChangeEventArgs(CurrentRecordAction action, object record)
		{
			Action = action;
			Record = record;
		}

		/// <summary>What happens.</summary>
		public CurrentRecordAction Action { get; }
		/// <summary>The record left or moved to.</summary>
		public object Record { get; }
	}

	/// <summary>The data source list changed.</summary>
	public class TableListChangedEventArgs : EventArgs
	{
		internal TableListChangedEventArgs(ListChangedEventArgs inner)
		{
			Inner = inner;
		}

		internal ListChangedEventArgs Inner { get; }
	}

	/// <summary>Handles a change of the data source list.</summary>
	public delegate void TableListChangedEventHandler(object sender, TableListChangedEventArgs e);
}
