/*
 * Keeps an editable snapshot of the columns of a Syncfusion GridGroupingControl (their order,
 * visibility, widths, row heights, frozen count and custom-column state) and writes that snapshot
 * back to the grid. InitializeFromGrid fills the inherited ColumnVisibilityManagement list from
 * the current grid, and Apply pushes the list back into it. Show opens a DisplayColumnsDialog over
 * this object, and the dialog's ColumnsUpdate event calls back into OnColumnManagerUpdate, which
 * then calls Apply. Custom columns come from a ReadOnlyCollection<CustomColumnProxy> kept in the
 * grid's Tag. Their change states are copied into those proxies before the registered callbacks
 * run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Mivotor.Common.Utilities;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Mivotor.Common.Controls
{
	public class GroupingGridColumnsManagementInfo : ColumnsManagementInfo
	{
		public GroupingGridColumnsManagementInfo()
		{
		}

		/// <summary>
		/// Chains to the full constructor with null callbacks, so m_NoCustomColumnAssignment
		/// becomes true and Show never offers the master list. It then snapshots the grid at once,
		/// which also makes it the current grid.
		/// </summary>
		public GroupingGridColumnsManagementInfo(GridGroupingControl gridGroupingControl) : this(gridGroupingControl, null, null, null, null)
		{
			Save(gridGroupingControl);
		}

		/// <summary>
		/// Registers the grid but does not make it current, so Show returns false and Apply() does
		/// nothing until Save, Attach or Apply(grid) runs. A null addOrRemoveCustomColumn turns off
		/// the master custom-column dialog for this instance.
		/// </summary>
		public GroupingGridColumnsManagementInfo(GridGroupingControl gridGroupingControl, Func<string, object> getProperty, Action<IEnumerable<IColumnVisibilityManagement>> setProperty, Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn, Action invokeCustom)
		{
			m_InvokeCustom = invokeCustom;
			if (gridGroupingControl == null)
			{
				throw new ArgumentNullException("gridGroupingControl", Properties.Resources.ColumnsManagementNullReference);
			}

			m_GetProperty = getProperty;
			m_SetProperty = setProperty;
			if (addOrRemoveCustomColumn != null)
			{
				m_AddOrRemoveCustomColumns += addOrRemoveCustomColumn;
			}
			else
			{
				m_NoCustomColumnAssignment = true;
			}

			m_GroupingGrids.Add(gridGroupingControl);
		}

		public void Save(GridGroupingControl gridGroupingControl)
		{
			if (gridGroupingControl == null)
			{
				throw new ArgumentNullException("gridGroupingControl", Properties.Resources.ColumnsManagementNullReference);
			}

			InitializeFromGrid(gridGroupingControl);
		}

		/// <summary>
		/// Adds another grid that Apply(grid) will accept and makes it current, without re-reading
		/// its columns. A null callback sets m_NoCustomColumnAssignment, and no shown code clears
		/// that flag again.
		/// </summary>
		public void Attach(GridGroupingControl gridGroupingControl, Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
		{
			if (gridGroupingControl == null)
			{
				throw new ArgumentNullException("gridGroupingControl", Properties.Resources.ColumnsManagementNullReference);
			}

			m_GroupingGrids.Add(gridGroupingControl);
			if (addOrRemoveCustomColumn != null)
			{
				m_AddOrRemoveCustomColumns += addOrRemoveCustomColumn;
			}
			else
			{
				m_NoCustomColumnAssignment = true;
			}

			m_GridGroupingControlCurrent = gridGroupingControl;
		}

		/// <summary>
		/// Removing a delegate that was never added, or null, leaves the multicast delegate
		/// unchanged.
		/// </summary>
		public void Detach(GridGroupingControl gridGroupingControl, Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
		{
			if (gridGroupingControl == null)
			{
				throw new ArgumentNullException("gridGroupingControl", Properties.Resources.ColumnsManagementNullReference);
			}

			m_GroupingGrids.Remove(gridGroupingControl);
			m_AddOrRemoveCustomColumns -= addOrRemoveCustomColumn;
		}

		public override bool Show()
		{
			if (m_GridGroupingControlCurrent == null)
			{
				return false;
			}

			// A bool false in the table control's Tag marks a simple display. A null Tag, or a
			// true one, keeps the master-list button available; any other non-null Tag type makes
			// the cast throw.
			bool isSimpleDisplay = m_GridGroupingControlCurrent.TableControl.Tag != null && !(bool) m_GridGroupingControlCurrent.TableControl.Tag;
			Func<bool> showMasterDelegate = null;
			if (!m_NoCustomColumnAssignment && !isSimpleDisplay && m_InvokeCustom != null)
			{
				showMasterDelegate = ShowMaster;
			}

			// Without column dragging the OK/Cancel buttons are hidden, and each change then
			// arrives only through the ColumnsUpdate event.
			bool hideOkCancel = !m_GridGroupingControlCurrent.TableOptions.AllowDragColumns;

			using (var displayColumnsDialog = new DisplayColumnsDialog(this, FrozenColumns, showMasterDelegate, hideOkCancel, hideOkCancel, m_GridGroupingControlCurrent as IChromeleonHelpProvider))
			{
				displayColumnsDialog.ColumnsUpdate += OnColumnManagerUpdate;
				return displayColumnsDialog.ShowDialog(m_GridGroupingControlCurrent.FindForm()) == System.Windows.Forms.DialogResult.OK;
			}
		}

		public void Apply(GridGroupingControl gridGroupingControl)
		{
			if (gridGroupingControl == null)
			{
				throw new ArgumentNullException("gridGroupingControl", Properties.Resources.ColumnsManagementNullReference);
			}

			// Only grids registered by a constructor or Attach, and not later detached, may become
			// current here.
			if (!m_GroupingGrids.Contains(gridGroupingControl))
			{
				throw new ArgumentException("grid grouping control not in list");
			}

			m_GridGroupingControlCurrent = gridGroupingControl;
			Apply();
		}

		/// <summary>
		/// The list order is taken as the wanted display order. For example, with entries [A, B]
		/// both visible and VisibleColumns [B, A], A is moved to index 0, giving [A, B].
		/// </summary>
		public void Apply()
		{
			if (m_GridGroupingControlCurrent != null)
			{
				var columns = m_GridGroupingControlCurrent.TableDescriptor.VisibleColumns;
				var proxies = GetCustomColumnProxies();

				foreach (var cc in ColumnVisibilityManagement)
				{
					var name = cc.OriginalName;
					if (m_GridGroupingControlCurrent.TableDescriptor.Columns.Contains(name))
					{
						if (cc.ColumnChangeState == ColumnChangeState.Removed)
						{
							// First throws if no proxy in the grid's Tag has this mapping name, so
							// every entry marked Removed or Added must have a matching proxy.
							var updated = proxies.First(ccp => ccp.MappingName == name);
							updated.ColumnChangeState = ColumnChangeState.Removed;
						}
						if (!cc.Visible)
						{
							if (columns.Contains(name))
							{
								columns.Remove(name);
							}
						}
						else
						{
							if (!columns.Contains(name))
							{
								columns.Add(name);
							}
							// move column it is not at right position.
							var colIndex = columns.IndexOf(name);
							// The target index is the entry's position in the whole list, hidden
							// entries included. InitializeFromGrid puts visible columns first so
							// that these positions line up.
							columns.Move(colIndex, ColumnVisibilityManagement.IndexOf(cc));
						}
					}
					else
					{
						if (cc.ColumnChangeState == ColumnChangeState.Added)
						{
							var updated = proxies.First(ccp => ccp.MappingName == name);
							updated.ColumnChangeState = ColumnChangeState.Added;
						}
						if (cc.ColumnChangeState == ColumnChangeState.Removed)
						{
							var updated = proxies.First(ccp => ccp.MappingName == name);
							updated.ColumnChangeState = ColumnChangeState.Removed;
						}
					}
				}

				// freeze first some columns
				m_GridGroupingControlCurrent.TableControl.Model.Cols.FreezeRange(1, FrozenColumns +
					m_GridGroupingControlCurrent.TableDescriptor.GroupedColumns.Count);

				// ensure that also modified or even new columns are added
				foreach (var cc in m_GridGroupingControlCurrent.TableDescriptor.Columns)
				{
					var name = cc.Name;
					if (ColumnVisibilityManagement.Any(x => x.OriginalName == name))
					{
						// handled above
						continue;
					}
					// new column version
					columns.Add(name);
				}

				// Only entries that still have a descriptor are sized. MinimumColumnWidth is used
				// here, whereas the four-argument overload uses the fixed minimum of 10.
				AssignSizes(m_GridGroupingControlCurrent, HeaderRowHeight, TableRowHeight, ColumnVisibilityManagement.Where(
							cm => m_GridGroupingControlCurrent.TableDescriptor.Columns.Contains(cm.OriginalName)), MinimumColumnWidth);
			}
		}

		/// <summary>
		/// Uses the fixed minimum of 10 as the column-width threshold.
		/// </summary>
		internal static void AssignSizes(GridGroupingControl gridGroupingControl, int headerRowHeight, int tableRowHeight, IEnumerable<IColumnVisibilityManagement> columnVisibilityManagement)
		{
			AssignSizes(gridGroupingControl, headerRowHeight, tableRowHeight, columnVisibilityManagement, m_MinimumSize);
		}

		internal static void AssignSizes(GridGroupingControl gridGroupingControl, int headerRowHeight, int tableRowHeight, IEnumerable<IColumnVisibilityManagement> columnVisibilityManagement, int minimumColumnWidth)
		{
			var gridTableModel = gridGroupingControl.TableModel;

			// The last row, at index RowCount, gets the table row height. A value below 10 falls
			// back to the grid option used here.
			gridTableModel.RowHeights[gridTableModel.RowCount] = tableRowHeight < m_MinimumSize ? gridGroupingControl.TableOptions.ColumnHeaderRowHeight : tableRowHeight; // actually pretty weird but sometimes 0
			// The first row of the cells range gets the header height, with the same below-10
			// fallback.
			gridTableModel.RowHeights[gridGroupingControl.TableControl.GridCellsRange.Top] = headerRowHeight < m_MinimumSize ? gridGroupingControl.TableOptions.RecordRowHeight : headerRowHeight;

			foreach (ColumnVisibilityManagement cc in columnVisibilityManagement)
			{
				if (gridGroupingControl.TableDescriptor.Columns.Contains(cc.OriginalName))
				{
					// A width under the minimum falls back to the default width. For example, with
					// a minimum of 10, a width of 0 or -1 becomes TableOptions.DefaultColumnWidth,
					// and 120 stays 120.
					gridGroupingControl.TableDescriptor.Columns[cc.OriginalName].Width = cc.Width < minimumColumnWidth ? gridGroupingControl.TableOptions.DefaultColumnWidth : cc.Width;
				}
			}
		}

		/// <summary>
		/// Runs when the display dialog reports a change. It hands the edited entries to the
		/// optional setter, takes the frozen count from the event data and applies everything to
		/// the current grid.
		/// </summary>
		protected override void OnColumnManagerUpdate(object sender, DataEventArgs<IColumnsManagementInfo> columnsChangeEventArgs)
		{
			if (columnsChangeEventArgs != null)
			{
				var columnsManagementInfo = columnsChangeEventArgs.Data;
				if (m_SetProperty != null)
				{
					// ToArray hands the setter a copy, so later edits to the list are not seen
					// through that argument.
					m_SetProperty(columnsManagementInfo.ColumnVisibilityManagement.ToArray());
				}

				FrozenColumns = columnsChangeEventArgs.Data.FrozenColumns;

				Apply();
			}
		}

		/// <summary>
		/// Passed to MasterColumnsListDialog as its refresh callback. It rebuilds the whole list
		/// from the current grid, which drops any unapplied edits.
		/// </summary>
		protected void UpdateColumns()
		{
			ColumnVisibilityManagement.Clear();
			InitializeFromGrid(m_GridGroupingControlCurrent);
		}

		/// <summary>
		/// Lists only custom entries. On OK, and only when a callback exists, the entries' change
		/// states are first copied into the proxies, then every registered callback receives the
		/// grid's proxy collection. The cast gives null if the Tag holds something else.
		/// </summary>
		protected override bool ShowMaster()
		{
			bool ret = false;
			var customs = ColumnVisibilityManagement.Where(x => x.IsCustom);
			using (var masterColumnsListDialog = new MasterColumnsListDialog(customs, m_InvokeCustom, UpdateColumns, m_GridGroupingControlCurrent as IChromeleonHelpProvider))
			{
				var result = masterColumnsListDialog.ShowDialog(m_GridGroupingControlCurrent.FindForm());
				ret = result == System.Windows.Forms.DialogResult.OK;
				if (ret && m_AddOrRemoveCustomColumns != null)
				{
					// update 
					UpdateCustomVariableProxies();
					m_AddOrRemoveCustomColumns(m_GridGroupingControlCurrent.Tag as ReadOnlyCollection<CustomColumnProxy>);
				}
			}
			return ret;
		}

		/// <summary>
		/// Only proxies marked Removed or Unknown become entries here; Added proxies without a grid
		/// column are skipped. No descriptor exists to take a width from, so Width is set to -1.
		/// </summary>
		private void AddColumnVisibilityManagement(CustomColumnProxy customColumnProxy)
		{
			if (customColumnProxy.ColumnChangeState == ColumnChangeState.Removed ||
				customColumnProxy.ColumnChangeState == ColumnChangeState.Unknown) // fall back
			{
				object value = null;
				if (m_GetProperty != null)
				{
					value = m_GetProperty(customColumnProxy.MappingName);
				}
				var cc = new ColumnVisibilityManagement(customColumnProxy.ShortName, customColumnProxy.MappingName, customColumnProxy.Description, true, value, true);
				cc.ColumnChangeState = customColumnProxy.ColumnChangeState;
				cc.Width = -1;
				ColumnVisibilityManagement.Add(cc);
			}
		}

		/// <summary>
		/// Returns null when there is no array or no matching proxy, so callers fall back to the
		/// column name as the description.
		/// </summary>
		private static string GetCustomDescription(CustomColumnProxy[] customColumnProxys, string name)
		{
			var proxy = customColumnProxys == null ? null : customColumnProxys.FirstOrDefault(ccp => ccp.MappingName == name);
			return proxy == null ? null : proxy.Description;
		}

		/// <summary>
		/// Takes header text and width from the descriptor. The optional getter adds a per-column
		/// value looked up by column name.
		/// </summary>
		private void AddColumnVisibilityManagement(GridColumnDescriptor gridColumnDescriptor, string description, bool visible, bool custom)
		{
			object value = null;
			if (m_GetProperty != null)
			{
				value = m_GetProperty(gridColumnDescriptor.Name);
			}
			var cc = new ColumnVisibilityManagement(gridColumnDescriptor.HeaderText, gridColumnDescriptor.Name, description, visible, value, custom);
			cc.Width = gridColumnDescriptor.Width;
			ColumnVisibilityManagement.Add(cc);
		}

		private static bool IsCustom(CustomColumnProxy[] customColumnProxies, string name)
		{
			if (customColumnProxies == null)
			{
				return false;
			}

			return customColumnProxies.Any(x => x.MappingName == name);
		}

		/// <summary>
		/// Never returns null. A Tag without a proxy collection gives an empty array, so the later
		/// null check on proxies is never true.
		/// </summary>
		private CustomColumnProxy[] GetCustomColumnProxies()
		{
			var readOnlyCollection = m_GridGroupingControlCurrent.Tag as ReadOnlyCollection<CustomColumnProxy>;
			return readOnlyCollection == null ? new CustomColumnProxy[] { } : readOnlyCollection.ToArray();
		}

		/// <summary>
		/// Also makes this grid current, so later Show and Apply calls use it. The list is rebuilt
		/// in three passes: visible columns in display order, hidden columns, then proxies with no
		/// descriptor.
		/// </summary>
		private void InitializeFromGrid(GridGroupingControl gridGroupingControl)
		{
			m_GridGroupingControlCurrent = gridGroupingControl;
			// Grouped columns take frozen slots at the left, so they are subtracted here and added
			// back in Apply. For example, a FrozenCount of 5 with 2 grouped columns stores 3, and
			// Apply freezes columns 1 through 5 again.
			FrozenColumns = gridGroupingControl.TableControl.Model.Cols.FrozenCount - gridGroupingControl.TableDescriptor.GroupedColumns.Count;
			// Read at the range bottom, while AssignSizes writes the row at RowCount.
			TableRowHeight = gridGroupingControl.TableModel.RowHeights[gridGroupingControl.TableControl.GridCellsRange.Bottom];
			HeaderRowHeight = gridGroupingControl.TableModel.RowHeights[gridGroupingControl.TableControl.GridCellsRange.Top];

			var gridColumnDescriptorCollection = gridGroupingControl.TableDescriptor.Columns;
			var visibleColumns = gridGroupingControl.TableDescriptor.VisibleColumns;
			ColumnVisibilityManagement.Clear();

			var proxies = GetCustomColumnProxies();

			// visible columns first 
			foreach (var gridVisibleColumnDescriptor in visibleColumns)
			{
				var gridColumnDescriptor = gridColumnDescriptorCollection[gridVisibleColumnDescriptor.Name];
				var custom = IsCustom(proxies, gridColumnDescriptor.Name);
				var description = GetCustomDescription(proxies, gridColumnDescriptor.Name) ?? gridColumnDescriptor.Name;
				AddColumnVisibilityManagement(gridColumnDescriptor, description, true, custom);
			}

			// then all the rest	
			foreach (var gridColumnDescriptor in gridColumnDescriptorCollection)
			{
				if (!visibleColumns.Contains(gridColumnDescriptor.Name))
				{
					var custom = IsCustom(proxies, gridColumnDescriptor.Name);
					var description = GetCustomDescription(proxies, gridColumnDescriptor.Name) ?? gridColumnDescriptor.Name;
					AddColumnVisibilityManagement(gridColumnDescriptor, description, false, custom);
				}
			}

			// for custom proxies originally loaded but not the result of grid continue with all the rest that are not part of the grid columns descriptor as not visible
			if (proxies != null)
			{
				var missing = proxies.Where(x => !gridColumnDescriptorCollection.Contains(x.MappingName));
				foreach (var proxy in missing)
				{
					AddColumnVisibilityManagement(proxy);
				}
			}
		}

		/// <summary>
		/// Copies the Added and Removed states from the entries into the matching proxies without
		/// touching grid columns. This is the same state sync Apply does, used before the
		/// custom-column callbacks run.
		/// </summary>
		private void UpdateCustomVariableProxies()
		{
			var proxies = GetCustomColumnProxies();
			foreach (var cc in ColumnVisibilityManagement)
			{
				var name = cc.OriginalName;
				if (m_GridGroupingControlCurrent.TableDescriptor.Columns.Contains(name))
				{
					if (cc.ColumnChangeState == ColumnChangeState.Removed)
					{
						var updated = proxies.First(ccp => ccp.MappingName == name);
						updated.ColumnChangeState = ColumnChangeState.Removed;
					}
				}
				else
				{
					if (cc.ColumnChangeState == ColumnChangeState.Added)
					{
						var updated = proxies.First(ccp => ccp.MappingName == name);
						updated.ColumnChangeState = ColumnChangeState.Added;
					}
					if (cc.ColumnChangeState == ColumnChangeState.Removed)
					{
						var updated = proxies.First(ccp => ccp.MappingName == name);
						updated.ColumnChangeState = ColumnChangeState.Removed;
					}
				}
			}
		}

		private GridGroupingControl m_GridGroupingControlCurrent;
		/// <summary>
		/// Grids that Apply(grid) accepts. Attach adds and Detach removes; nothing here prevents
		/// the same grid from being added twice.
		/// </summary>
		private List<GridGroupingControl> m_GroupingGrids = new List<GridGroupingControl>();
		// min size is 10 because 0 means "default dimensions", also indicates that some default width/height was wrongly assigned or lost in the process.
		private static readonly int m_MinimumSize = 10;
		/// <summary>
		/// Starts at 10 and is used only by Apply.
		/// </summary>
		private int m_MinimumColumnWidth = m_MinimumSize;
		public int MinimumColumnWidth
		{
			get
			{
				return m_MinimumColumnWidth;
			}
			set
			{
				m_MinimumColumnWidth = value;
			}
		}

		/// <summary>
		/// Optional getter that supplies a value for each entry, keyed by column or mapping name.
		/// </summary>
		private Func<string, object> m_GetProperty;
		private Action<IEnumerable<IColumnVisibilityManagement>> m_SetProperty;
		/// <summary>
		/// Multicast delegate made from every non-null callback passed to the constructor or
		/// Attach; Detach removes one.
		/// </summary>
		private Action<ReadOnlyCollection<CustomColumnProxy>> m_AddOrRemoveCustomColumns;
		private Action m_InvokeCustom;
		/// <summary>
		/// Once true, Show stops passing ShowMaster to the display dialog.
		/// </summary>
		private bool m_NoCustomColumnAssignment;
	}
}
