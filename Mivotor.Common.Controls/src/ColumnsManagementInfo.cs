using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Common.Serialization;
using System.Collections.ObjectModel;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Holds the saved grid layout, meaning the frozen column count, the header and table row
    /// heights, and per-column visibility, and serialises it through ICmSerializable.
    /// </summary>
    public class ColumnsManagementInfo : IColumnsManagementInfo, ICmSerializable
    {
        //string constants
        private static readonly string m_ColumnNamePrefix = "y";
        /// <summary>
        /// These names are the stored value keys, so renaming one makes previously saved settings
        /// unreadable.
        /// </summary>
        private static readonly string m_FrozenColumnsValueName = "frozencolumns";
        private static readonly string m_HeaderRowHeightValueName = "headerrowheight";
        private static readonly string m_TableRowHeightValueName = "tablerowheight";
        private static readonly string m_VisibilitySubNode = "visibility";

        private int m_FrozenColumns;
        private int m_HeaderRowHeight;
        private int m_TableRowHeight;

        #region Constructor 

        /// <summary>
        /// Default constructor of class ColumnsManagementInfo
        /// </summary>
        public ColumnsManagementInfo()
        {

        }

        /// <summary>
        /// Default constructor of class ColumnsManagementInfo
        /// </summary>
        /// <param name="frozenColumns">number of frozencolumns</param>
        public ColumnsManagementInfo(int frozenColumns)
        {
            m_FrozenColumns = frozenColumns;
        }
        #endregion Constructor ends here.


        #region Public Property  

        /// <summary>
        /// gets /sets the No of Frozen columns
        /// </summary>
        public int FrozenColumns
        {
            get
            {
                return m_FrozenColumns;
            }
            set
            {
                m_FrozenColumns = value;
            }
        }

        /// <summary>
        /// gets /sets old and new height of columns header row
        /// </summary>
        public int HeaderRowHeight
        {
            get
            {
                return m_HeaderRowHeight;
            }
            set
            {
                m_HeaderRowHeight = value;
            }
        }

        /// <summary>
        /// gets /sets height of column tables row
        /// </summary>
        public int TableRowHeight
        {
            get
            {
                return m_TableRowHeight;
            }
            set
            {
                m_TableRowHeight = value;
            }
        }
        #endregion Public Property ends here.

        #region Public Methods

        /// <summary>
        /// method chosen to handle Column manager controls
        /// </summary>
        /// <returns></returns>
        public virtual bool Show()
        {
            throw new NotImplementedException("Show");
        }

        #endregion Public Methods ends here.

        #region Public Collection

        /// <summary>
        /// To list of all columns
        /// </summary>
        public Collection<IColumnVisibilityManagement> ColumnVisibilityManagement
        {
            get
            {
                return m_ColumnVisibilityManagementCollection;
            }
        }

        /// <summary>
        /// Sub node for visibility
        /// </summary>
        public static string VisibilitySubNode
        {
            get
            {
                return m_VisibilitySubNode;
            }
        }

        /// <summary>
        /// Length of prefix
        /// </summary>
        public static int ColumnNamePrefixLength
        {
            get
            {
                return m_ColumnNamePrefix.Length;
            }
        }

        private Collection<IColumnVisibilityManagement> m_ColumnVisibilityManagementCollection = new Collection<IColumnVisibilityManagement>();
        #endregion Public Collection ends here.

        #region Customized Event Handler

        /// <summary>
        /// eventHandler to be called from columns manager to handle columns change event
        /// </summary>
        /// <param name="sender">object calling the method</param>
        /// <param name="columnsChangeEventArgs">information about column</param>
        protected virtual void OnColumnManagerUpdate(object sender, DataEventArgs<IColumnsManagementInfo> columnsChangeEventArgs)
        {
            throw new NotImplementedException("OnColumnManagerUpdate");
        }
        #endregion Customized Event Handler ends here.

        #region Public Virtual Methods

        /// <summary>
        /// loads the saved settings of sync fusion component
        /// </summary>
        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            int value;
            // When a value is missing, one frozen column is used, and the row heights are -1.
            m_FrozenColumns = source.ReadInteger(m_FrozenColumnsValueName, out value, false) ? value : 1;
            m_HeaderRowHeight = source.ReadInteger(m_HeaderRowHeightValueName, out value, false) ? value : -1;
            m_TableRowHeight = source.ReadInteger(m_TableRowHeightValueName, out value, false) ? value : -1;

            // The visibility subnode is optional; when it is absent, the column states stay as
            // they are.
            ICmSerializationSource columnSource = source.GetSubSource(m_VisibilitySubNode, false);
            if (columnSource != null)
            {
                // Only columns in the NoChange state are read, which is the same filter WriteTo
                // uses when saving.
                IEnumerable<IColumnVisibilityManagement> columnsManagementInfo = from info in ColumnVisibilityManagement
                                                                                 where info.ColumnChangeState == ColumnChangeState.NoChange
                                                                                 select info;
                foreach (var col in columnsManagementInfo)
                {
                    var info = col as IColumnVisibilityManagement;
                    // Each column is stored under the prefix "y" plus its OriginalName;
                    // OriginalName must be unique, or one column's entry overwrites another's.
                    columnSource.ReadObject(m_ColumnNamePrefix + col.OriginalName, info, false);
                }
            }
        }

        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            if (source == null)
            {
                // The explicit interface methods check for null, then hand off to the overridable
                // virtual method.
                throw new ArgumentNullException("source", Properties.Resources.ColumnsManagementNullReference);
            }
            ReadFrom(source);
        }
        /// <summary>
        /// saves the current setting of the sync fusion component
        /// </summary>
        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteInteger(m_FrozenColumnsValueName, FrozenColumns);
            target.WriteInteger(m_HeaderRowHeightValueName, HeaderRowHeight);
            target.WriteInteger(m_TableRowHeightValueName, TableRowHeight);

            ICmSerializationTarget visibilitySubTarget = target.AddSubTarget(m_VisibilitySubNode);
            foreach (var col in ColumnVisibilityManagement)
            {
                // Columns that are being added or removed are not written.
                if (ColumnChangeState.NoChange == col.ColumnChangeState)
                {
                    visibilitySubTarget.WriteObject(m_ColumnNamePrefix + col.OriginalName, col);
                }
            }
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target", Properties.Resources.ColumnsManagementNullReference);
            }
            WriteTo(target);
        }

        #endregion Public Virtual Methods ends here.

        #region Protected Virtual Method.

        /// <summary>
        /// Inherited classes can override this method to initialize object that will be displayed in column manager master.
        /// </summary>
        /// <returns>true, if inheritedclass want to  close the columnmanagermaster</returns>
        protected virtual bool ShowMaster()
        {
            throw new NotImplementedException("ShowMaster");
        }

        #endregion Protected Virtual Method ends here.
    }
}
