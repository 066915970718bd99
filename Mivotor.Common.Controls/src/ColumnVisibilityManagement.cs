/*
 * Holds one table column's display settings: header text, original name, description, visibility,
 * width, an attached properties object, a custom flag and a change state. Only visibility and
 * width are persisted, under the keys "visible" and "width". The explicit ICmSerializable methods
 * reject null and then pass to protected virtual methods that subclasses can extend. A custom
 * column flagged as added gets the custom prefix on its header text.
 */
using Mivotor.Common.Serialization;
using System;

namespace Mivotor.Common.Controls
{
    public class ColumnVisibilityManagement : IColumnVisibilityManagement, ICmSerializable
    {
        /// <summary>
        /// Marker prepended to a custom column's header text when its change state becomes Added.
        /// </summary>
        public static string CustomColumnPrefix { get { return m_CustomColumnPrefix; } }

        public static string ReportColumnPrefix { get { return m_ReportColumnPrefix; } }

        /// <summary>
        /// Becomes -1 after loading when no stored width is found, and stays 0 when no constructor
        /// or caller sets it.
        /// </summary>
        public int Width { get { return m_Width; } set { m_Width = value; } }

        public bool IsCustom { get { return m_IsCustom; } }

        public string Description { get { return m_Description; } }

        public ColumnChangeState ColumnChangeState
        {
            get { return m_Change; }
            set
            {
                // Setting Added on a custom column prefixes the header only once, because the
                // StartsWith check stops repeated assignments from stacking prefixes: "Area"
                // becomes "*Area" and then stays "*Area".
                m_Change = value;
                if (m_Change == ColumnChangeState.Added && IsCustom &&
                    HeaderText.StartsWith(CustomColumnPrefix, StringComparison.CurrentCulture) == false)
                {
                    HeaderText = CustomColumnPrefix + HeaderText;
                }
            }
        }

        public string HeaderText { get { return m_HeaderText; } private set { m_HeaderText = value; } }

        public string OriginalName { get { return m_OriginalName; } }

        public bool Visible { get { return m_Visible; } set { m_Visible = value; } }

        public object Properties { get { return m_Properties; } }

        #region ICmSerializable Members

        protected virtual void ReadFrom(ICmSerializationSource source)
        {
            // The Read calls report whether a value was found. When none is found, visibility
            // falls back to true and width to -1, so a column missing from the stored settings
            // comes back shown.
            m_Visible = source.ReadBoolean(m_VisibleValueName, out m_Visible, false) ? m_Visible : true;
            m_Width = source.ReadInteger(m_WidthValueName, out m_Width, false) ? m_Width : -1;
        }

        /// <summary>
        /// Guards against a null source before delegating to the overridable reader.
        /// </summary>
        void ICmSerializable.ReadFrom(ICmSerializationSource source)
        {
            if (source == null) throw new ArgumentNullException("source", Mivotor.Common.Controls.Properties.Resources.ColumnsManagementNullReference);
            ReadFrom(source);
        }

        protected virtual void WriteTo(ICmSerializationTarget target)
        {
            target.WriteBoolean(m_VisibleValueName, Visible);
            target.WriteInteger(m_WidthValueName, Width);
        }

        /// <summary>
        /// Guards against a null target before delegating to the overridable writer.
        /// </summary>
        void ICmSerializable.WriteTo(ICmSerializationTarget target)
        {
            if (target == null) throw new ArgumentNullException("target", Mivotor.Common.Controls.Properties.Resources.ColumnsManagementNullReference);
            WriteTo(target);
        }
        #endregion

        /// <summary>
        /// Chains to the three-argument header overload with an empty header, so only the original
        /// name is set; width is assigned afterwards because no other overload accepts it.
        /// </summary>
        public ColumnVisibilityManagement(string name, int width, bool visible)
            : this(string.Empty, name, visible)
        {
            Width = width;
        }

        /// <summary>
        /// Full constructor. The change state keeps its enum default, and the width stays 0 until
        /// assigned.
        /// </summary>
        public ColumnVisibilityManagement(string headerText, string name, string description, bool visible, object properties, bool isCustom)
        {
            m_HeaderText = headerText;
            m_Visible = visible;
            m_Properties = properties;
            m_OriginalName = name;
            m_Description = description;
            m_IsCustom = isCustom;
        }

        /// <summary>
        /// The chained call passes an empty description, but the body reassigns every field, so the
        /// supplied description is what remains. IsCustom is false here.
        /// </summary>
        public ColumnVisibilityManagement(string headerText, string name, string description, bool visible, object properties)
            : this(headerText, name, string.Empty, visible, properties, false)
        {
            m_HeaderText = headerText;
            m_Visible = visible;
            m_Properties = properties;
            m_OriginalName = name;
            m_Description = description;
        }

        public ColumnVisibilityManagement(string headerText, string name, bool visible, object properties)
            : this(headerText, name, string.Empty, visible, properties) { }

        public ColumnVisibilityManagement(string headerText, string name, bool visible)
            : this(headerText, name, visible, null) { }

        /// <summary>
        /// Builds a visible, non-custom column with no original name and no properties. The change
        /// state is written straight to the field, so the setter's prefix rule does not run.
        /// </summary>
        public ColumnVisibilityManagement(string headerText, string description, ColumnChangeState change)
            : this(headerText, string.Empty, description, true, null, false)
        {
            m_Change = change;
        }

        /// <summary>
        /// List controls that call ToString show the header text for this item.
        /// </summary>
        public override string ToString()
        {
            return m_HeaderText;
        }

        private readonly object m_Properties;
        private ColumnChangeState m_Change;
        private string m_HeaderText;
        private readonly string m_OriginalName;
        private readonly string m_Description;
        private bool m_Visible;
        private readonly bool m_IsCustom;
        private int m_Width;
        private static readonly string m_VisibleValueName = "visible";
        private static readonly string m_WidthValueName = "width";
        private static readonly string m_CustomColumnPrefix = "*";
        private static readonly string m_ReportColumnPrefix = "#";
    }
}
