/*
 * Keeps grid layout per key of type T. GridParametersManager<T> combines a ColumnsManager<T>,
 * shared by every manager of the same T, with its own GridParametersInfo<T>, which keeps one
 * GridParameters of row heights and column widths per key. Attach goes to both, re-applying stored
 * sizes when the key was seen before and reporting that through ReturnVisit; SaveSettings captures
 * the current state into both. GridParametersToXml writes the columns manager as XML, and the
 * static GetGridParametersFromXml reads the column visibility settings back from such XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;

using Mivotor.Common.Serialization;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
    public class GridParametersInfo<T> : ICmSerializable
    {
        /// <summary>
        /// True when the latest Attach found stored parameters for its key and applied them.
        /// </summary>
        public bool ReturnVisit
        {
            get { return this.m_ReturnVisit; }
        }

        private bool m_ReturnVisit;

        /// <summary>
        /// Key of the latest Attach; ReadFrom and WriteTo handle only that key's entry.
        /// </summary>
        private T m_CurrentKey;

        private Dictionary<T, GridParameters> m_GridParameters = new Dictionary<T, GridParameters>();

        public GridParametersInfo()
        { }

        public void Attach(T id, GridGroupingControl gridGroupingControl)
        {
            // A known key has its saved sizes applied; a new key gets an empty entry that a later
            // Save fills.
            if (m_GridParameters.ContainsKey(id))
            {
                m_ReturnVisit = true;
                m_GridParameters[id].Apply(gridGroupingControl);
            }
            else
            {
                m_ReturnVisit = false;

                m_GridParameters.Add(id, new GridParameters());
            }

            m_CurrentKey = id;
        }

        /// <summary>
        /// Ignores keys never attached, since only an existing entry can capture sizes.
        /// </summary>
        public void Save(T id, GridGroupingControl gridGroupingControl)
        {
            if (m_GridParameters.ContainsKey(id))
            {
                m_GridParameters[id].Save(gridGroupingControl);
            }
        }

        /// <summary>
        /// Needs an earlier Attach: without one the current key has no entry and the dictionary
        /// lookup throws.
        /// </summary>
        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            source.ReadObject(GridParametersManager<T>.RootType, m_GridParameters[m_CurrentKey], true);
        }

        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteObject(GridParametersManager<T>.RootType, m_GridParameters[m_CurrentKey]);
        }

        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            ReadFrom(source);
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            WriteTo(target);
        }
    }

    public class GridParametersManager<T> : ICmSerializable
    {
        public static string RootType
        {
            get { return m_RootType; }
        }

        private static readonly string m_ColumnsManagerObjectName = "columnsmanager";

        private static readonly string m_RootType = "gridparams";

        private static readonly int m_DefaultColumnWidth = 100;

        /// <summary>
        /// Static, so every GridParametersManager with the same T shares one columns manager, along
        /// with any delegate a constructor gives it through invokeCustom.
        /// </summary>
        private static ColumnsManager<T> m_ColumnsManager = new ColumnsManager<T>();

        private GridParametersInfo<T> m_GridParametersInfo = new GridParametersInfo<T>();

        public GridParametersManager(System.Action invokeCustom)
        {
            m_ColumnsManager.AssignCustomDelegate(invokeCustom);
        }

        public GridParametersManager()
        { }

        public void Apply(T id, GridGroupingControl gridGroupingControl)
        {
            if (gridGroupingControl == null)
                throw new System.ArgumentNullException("gridGroupingControl");

            m_ColumnsManager.Apply(id, gridGroupingControl);
        }

        public void Attach(T id, GridGroupingControl gridGroupingControl)
        {
            if (gridGroupingControl == null)
                throw new System.ArgumentNullException("gridGroupingControl");

            // Passes null for the property and custom-column callbacks.
            this.Attach(id, gridGroupingControl, null, null, null);
        }

        public void Attach(T id, GridGroupingControl gridGroupingControl, System.Func<string, Object> getProperty, System.Action<IEnumerable<IColumnVisibilityManagement>> setProperty, System.Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
        {
            // The columns manager is attached first, then GridParametersInfo, which applies stored
            // sizes for a returning key.
            m_ColumnsManager.Attach(id, gridGroupingControl, getProperty, setProperty, addOrRemoveCustomColumn);
            
            m_GridParametersInfo.Attach(id, gridGroupingControl);
        }

        public void Detach(T id, GridGroupingControl gridGroupingControl, System.Action<ReadOnlyCollection<CustomColumnProxy>> addOrRemoveCustomColumn)
        {
            m_ColumnsManager.Detach(id, gridGroupingControl, addOrRemoveCustomColumn);
        }

        public void Detach(T id, GridGroupingControl gridGroupingControl)
        {
            this.Detach(id, gridGroupingControl, null);
        }

        public void Remove(T id, GridGroupingControl gridGroupingControl)
        {
            m_ColumnsManager.Remove(id, gridGroupingControl);
        }

        public void SaveSettings(T id, GridGroupingControl gridGroupingControl)
        {
            // Saves column settings, then sizes; sizes are saved only for keys passed to Attach
            // before.
            m_ColumnsManager.SaveSettings(id, gridGroupingControl);

            m_GridParametersInfo.Save(id, gridGroupingControl);
        }

        public bool Show(T id, GridGroupingControl gridGroupingControl)
        {
            return m_ColumnsManager.Show(id, gridGroupingControl);
        }

        /// <summary>
        /// Reflects only the most recent Attach on this instance.
        /// </summary>
        public bool ReturnVisit
        {
            get { return m_GridParametersInfo.ReturnVisit; }
        }

        /// <summary>
        /// Builds a ColumnsManagementInfo from XML text, or returns null when a required serialized
        /// value is missing. Null text throws ArgumentNullException, and malformed XML throws
        /// ArgumentException wrapping the XmlException.
        /// </summary>
        public static IColumnsManagementInfo GetGridParametersFromXml(string text)
        {
            if (text == null)
            {
                throw new System.ArgumentNullException("text", "GetGridParametersFromXml");
            }

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.InnerXml = text;
            }
            catch (System.Xml.XmlException ex)
            {
                throw new System.ArgumentException("GetGridParametersFromXml", ex);
            }

            // The reader is set up with GridParametersManager<Guid>, whatever T is.
            var reader = new CmDataReader(xmlDocument, new Type[] { typeof(GridParametersManager<System.Guid>) });
            var source = reader.Source;

            ColumnsManagementInfo managementInfo = new ColumnsManagementInfo();

            try
            {
                // The gridparams and columnsmanager levels are each entered only if present, so
                // text rooted at either level, or below them, is accepted; these are the names
                // GridParametersToXml and WriteTo use.
                var tempSource = source.GetSubSource(GridParametersManager<T>.m_RootType, false);
                if (tempSource != null)
                    source = tempSource;

                tempSource = source.GetSubSource(m_ColumnsManagerObjectName, false);
                if (tempSource != null)
                    source = tempSource;

                // Reads the visibility settings into managementInfo, then moves source down to the
                // per-column node that the loop below walks.
                source.ReadObject(ColumnsManager<System.Guid>.VisibilityParamsObjectName, managementInfo, true);
                source = source.GetSubSource(ColumnsManager<System.Guid>.VisibilityParamsObjectName, true).GetSubSource(ColumnsManagementInfo.VisibilitySubNode, true);
            }
            catch (MissingSerializationValueException)
            {
                return null;
            }

            string originalColumnName;
            ColumnVisibilityManagement colManagement;
            foreach (var childSource in source.SubSources)
            {
                // Child names begin with a prefix of ColumnNamePrefixLength characters; removing
                // them leaves the original column name.
                originalColumnName = childSource.Name.Remove(0, ColumnsManagementInfo.ColumnNamePrefixLength);

                // Each column starts at width 100, and any stored values then overwrite it.
                colManagement = new ColumnVisibilityManagement(originalColumnName, m_DefaultColumnWidth, true);
                source.ReadObject(childSource.Name, colManagement, false);

                managementInfo.ColumnVisibilityManagement.Add(colManagement);
            }

            return managementInfo;
        }

        public string GridParametersToXml()
        {
            CmDataWriter writer = new CmDataWriter();
            ICmSerializationTarget target = writer.Target;

            // Written under gridparams, the name GetGridParametersFromXml looks for.
            target.WriteObject(m_RootType, this);

            return writer.XmlDocument.InnerXml;
        }

        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            // Reads into the static columns manager, so the result affects every manager of this
            // T.
            source.ReadObject(GridParametersManager<T>.m_ColumnsManagerObjectName, m_ColumnsManager, false);
        }

        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteObject(GridParametersManager<T>.m_ColumnsManagerObjectName, m_ColumnsManager);
        }

        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            // Null sources and targets are rejected with a resource message before any reading or
            // writing.
            if (source == null)
                throw new System.ArgumentNullException("source", Resources.ColumnsManagementNullReference);

            this.ReadFrom(source);
        }

        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target", Resources.ColumnsManagementNullReference);

            this.WriteTo(target);
        }
    }
}
