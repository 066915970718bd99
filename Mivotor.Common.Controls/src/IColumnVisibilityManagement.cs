/*
 * Describes table columns for a column-management view. Each IColumnVisibilityManagement carries
 * visibility, width, change state and display texts. IColumnsManagementInfo collects them together
 * with frozen-column and row-height settings and a Show method that returns a bool.
 */
using Mivotor.Common.Utilities;
using System.Collections.ObjectModel;

namespace Mivotor.Common.Controls
{
	public interface IColumnVisibilityManagement
	{
		ColumnChangeState ColumnChangeState { get; set; }
		bool Visible { get; set; }
		object Properties { get; }

		string HeaderText { get; }
		string OriginalName { get; }
		string Description { get; }
		bool IsCustom { get; }

		int Width { get; set; }
	}

	public interface IColumnsManagementInfo
	{
		int FrozenColumns { get; set; }
		int HeaderRowHeight { get; set; }
		int TableRowHeight { get; set; }

		bool Show();
		Collection<IColumnVisibilityManagement> ColumnVisibilityManagement { get; }
	}
}
