using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Mivotor.Common.Serialization;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Keeps one GroupingGridColumnsManagementInfo per id; serialisation covers only the id that
    /// was attached most recently.
    /// </summary>
    public class ColumnsManager<TId> : ICmSerializable
    {
        #region member varibles
        /// <summary>
        /// holds section names as key and column visibilty state as value
        /// </summary>
        private Dictionary<TId, GroupingGridColumnsManagementInfo> m_ColumnManagerState = new Dictionary<TId, GroupingGridColumnsManagementInfo>();

        // String constants:
        private static readonly string m_VisibilityParamsObjectName = "visibilityparams";

        // key for the current region of columns/grid
        private TId m_CurrentKey;
        #endregion

        #region delegates

        /// <summary>
        /// Delegate assigned by the caller for custome execution
        /// </summary>
        private Action m_InvokeCustom;
        #endregion

        #region public properties

        /// <summary>
        /// xml node to be associated with this object
        /// </summary>
        public static string VisibilityParamsObjectName
        {
            get { return ColumnsManager<TId>.m_VisibilityParamsObjectName; }
        }
        #endregion

        #region public methods
        
        /// <summary>
        /// The delegate is handed only to state created after this call, so it must be assigned
        /// before Attach.
        /// </summary>
        public void AssignCustomDelegate(Action invokeCustom)
        {
            m_InvokeCustom = invokeCustom;
        }
        /// <summary>
        /// constructor
        /// </summary>
        public ColumnsManager()
        {
        }

        /// <summary>
        /// attaches hiding/showing of column to the groiupingGridControl
        /// </summary>
        /// <param name="id">key based on which the specific region of columns/grid</param>
        /// <param name="gridGroupingControl">grouping grid to get attached to </param>
        public void Attach(TId id, GridGroupingControl gridGroupingControl)
        {
            Attach(id, gridGroupingControl, null, null, null);
        }

        public void Apply(TId id, GridGroupingControl gridGroupingControl)
        {
            if (gridGroupingControl == null)
            {
                throw new System.ArgumentNullException("GridGroupingControl");
            }
            if (!m_ColumnManagerState.ContainsKey(id))
            {
                throw new ArgumentException("key not found");
            }
            m_ColumnManagerState[id].Apply(gridGroupingControl);
        }


        /// <summary>
        /// attaches hiding/showing of column to the groiupingGridControl
        /// </summary>
        /// <param name="id">key based on which the specific region of columns/grid</param>
        /// <param name="gridGroupingControl">grouping grid to attach to</param>
        /// <param name="getProperty">method definition to get the list of column and its visibility status</param>
        /// <param name="setProperty">method definition to set the list of columns and their visibility status</param>
        public void Attach(TId id, GridGroupingControl gridGroupingControl, Func<string, object> getProperty, Action<IEnumerable<IColumnVisibilityManagement>> setProperty, Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
        {
            // Reattaching an id that already exists keeps its state and applies it to the grid,
            // while a new id creates fresh state; the get, set and custom-invoke arguments are
            // used only in the new-id case.
            if (m_ColumnManagerState.ContainsKey(id))
            {
                m_ColumnManagerState[id].Attach(gridGroupingControl, addOrRemoveCustomColumn);
                m_ColumnManagerState[id].Apply();
            }
            else
            {
                m_ColumnManagerState.Add(id, new GroupingGridColumnsManagementInfo(gridGroupingControl, getProperty, setProperty, addOrRemoveCustomColumn, m_InvokeCustom));
            }
            // Sets the current key even for an id that already exists; ReadFrom and WriteTo work
            // on this key.
            m_CurrentKey = id;
        }

        public void Detach(TId id, GridGroupingControl gridGroupingControl, Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
        {
            if (m_ColumnManagerState.ContainsKey(id))
            {
                m_ColumnManagerState[id].Detach(gridGroupingControl, addOrRemoveCustomColumn);
            }
        }

        public void Remove(TId id, GridGroupingControl gridGroupingControl)
        {
            if (m_ColumnManagerState.ContainsKey(id))
            {
                // Settings are saved before the entry is removed, so the grid's last state is
                // captured.
                SaveSettings(id, gridGroupingControl);
                m_ColumnManagerState.Remove(id);
            }
        }

        public void SaveSettings(TId id, GridGroupingControl gridGroupingControl)
        {
            if (m_ColumnManagerState.ContainsKey(id))
            {
                m_ColumnManagerState[id].Save(gridGroupingControl);
            }
        }

        /// <summary>
        /// retrives the saved state for the specific grid grouping control and shows the columns with the state
        /// </summary>
        /// <param name="id">key based on which the specific region of columns/grid</param>
        /// <param name="gridGroupingControl">grouping grid whose column states need to be shown</param>
        /// <returns>true, if inherited class want to close the columnmanagermaster.</returns>
        public bool Show(TId id, GridGroupingControl gridGroupingControl)
        {
            // Throws KeyNotFoundException if the id was never attached.
            m_ColumnManagerState[id].Save(gridGroupingControl);
            return m_ColumnManagerState[id].Show();
        }

        #endregion

        #region protected methods

        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            // Throws if no Attach has run yet, or if the current key was removed, because the key
            // is then missing from the dictionary.
            source.ReadObject(ColumnsManager<TId>.m_VisibilityParamsObjectName, m_ColumnManagerState[m_CurrentKey], false);
        }

        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteObject(ColumnsManager<TId>.m_VisibilityParamsObjectName, m_ColumnManagerState[m_CurrentKey]);
        }
        #endregion
        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException("source", Properties.Resources.ColumnsManagementNullReference);
            }
            ReadFrom(source);
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException("target", Properties.Resources.ColumnsManagementNullReference);
            }
            WriteTo(target);
        }

    }
}
