// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>Style of a cell of a grouping grid's table.</summary>
	public class GridTableCellStyleInfo : GridStyleInfo
	{
		/// <summary>Column and row of the cell.</summary>
		public GridTableCellIdentity TableCellIdentity { get; internal set; }
	}

	/// <summary>Style of a cell as shown by the table control.</summary>
	public class GridTableViewStyleInfo : GridStyleInfo
	{
	}

	/// <summary>Where a table cell is: its column descriptor and its row.</summary>
	public class GridTableCellIdentity
	{
		internal GridTableCellIdentity(GridColumnDescriptor column, Element displayElement)
		{
			Column = column;
			DisplayElement = displayElement;
		}

		/// <summary>The column, or null for the row header.</summary>
		public GridColumnDescriptor Column { get; }
		/// <summary>The row.</summary>
		public Element DisplayElement { get; }
	}
}
