/*
 * Holds a grid's header row height, data row height and per-column widths. Save captures them from
 * a GridGroupingControl, Apply pushes them back through
 * GroupingGridColumnsManagementInfo.AssignSizes, and ReadFrom and WriteTo move them to and from a
 * serialization store. The column list used for reading and writing is the one Save last built, so
 * Save must run before ReadFrom for any widths to be restored.
 */
using System.Collections.Generic;
using Mivotor.Common.Serialization;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Mivotor.Common.Controls
{
    internal class GridParameters : ICmSerializable
    {
        /// <summary>
        /// Put in front of each column's OriginalName to form its value name under the widths node.
        /// </summary>
        private static readonly string m_ColumnNamePrefix = "y";

        private static readonly string m_HeaderRowHeightValueName = "headerrowheight";
        private static readonly string m_TableRowHeightValueName = "tablerowheight";
        private static readonly string m_WidthsSubNode = "widths";

        private int m_HeaderRowHeight;
        private int m_TableRowHeight;
        /// <summary>
        /// Filled only by Save; ReadFrom updates entries already here and never adds any.
        /// </summary>
        private IList<IColumnVisibilityManagement> m_ColumnVisibilitiesManagement = new List<IColumnVisibilityManagement>();

        public GridParameters()
        { }

        public void Apply(GridGroupingControl gridGroupingControl)
        {
            if (gridGroupingControl == null)
                throw new System.ArgumentNullException("gridGroupingControl");

            GroupingGridColumnsManagementInfo.AssignSizes(gridGroupingControl, m_HeaderRowHeight,
                                                          m_TableRowHeight,
                                                          m_ColumnVisibilitiesManagement);
        }

        public void Save(GridGroupingControl gridGroupingControl)
        {
            if (gridGroupingControl == null)
                throw new System.ArgumentNullException("gridGroupingControl");

            // Cleared first so each Save holds exactly one entry per current grid column.
            m_ColumnVisibilitiesManagement.Clear();

            ColumnVisibilityManagement temp;

            foreach (GridColumnDescriptor columnDescriptor in gridGroupingControl.TableDescriptor.Columns)
            {
                temp = new ColumnVisibilityManagement(string.Empty, columnDescriptor.Name, false);
                temp.Width = columnDescriptor.Width;
                m_ColumnVisibilitiesManagement.Add(temp);
            }

            // The bottom row of the grid cell range supplies the data row height and the top row
            // the header height.
            m_TableRowHeight = gridGroupingControl.TableModel.RowHeights[gridGroupingControl.TableControl.GridCellsRange.Bottom];
            m_HeaderRowHeight = gridGroupingControl.TableModel.RowHeights[gridGroupingControl.TableControl.GridCellsRange.Top];
        }

        // Serializing
        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            int intValue;

            // Each assignment depends on the read result, so a missing value keeps the current
            // height.
            if (source.ReadInteger(m_HeaderRowHeightValueName, out intValue, true))
            {
                m_HeaderRowHeight = intValue;
            }

            if (source.ReadInteger(m_TableRowHeightValueName, out intValue, true))
            {
                m_TableRowHeight = intValue;
            }

            var columnWidthSource = source.GetSubSource(m_WidthsSubNode, true);

            // Widths are read only for columns already in the list; with no earlier Save nothing
            // is read.
            foreach (var colVisiblitiy in m_ColumnVisibilitiesManagement)
            {
                columnWidthSource.ReadObject(m_ColumnNamePrefix + colVisiblitiy.OriginalName, colVisiblitiy, false);
            }
        }

        /// <summary>
        /// Explicit interface members forward to the protected virtual ones so subclasses can
        /// override them.
        /// </summary>
        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            this.ReadFrom(source);
        }

        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteInteger(m_HeaderRowHeightValueName, this.m_HeaderRowHeight);

            target.WriteInteger(m_TableRowHeightValueName, this.m_TableRowHeight);

            var target2 = target.AddSubTarget(m_WidthsSubNode);

            // The cast holds because Save adds only ColumnVisibilityManagement instances.
            foreach (ColumnVisibilityManagement item in m_ColumnVisibilitiesManagement)
            {
                target2.WriteObject(m_ColumnNamePrefix + item.OriginalName, item);
            }
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            this.WriteTo(target);
        }
    }
}
