using System;

namespace Mivotor.Common.Controls.AuditTrailViewer
{
    /// <summary>
    /// Describes one column of an audit trail: the field it shows, its header, width and value
    /// type, and whether its cells may show an image.
    /// </summary>
    public class AuditTrailColumnInfo
    {
        private readonly string m_Name;
        private readonly string m_DisplayName;
        private readonly int m_PreferredWidth;
        private readonly Type m_ValueType;
        private readonly bool m_MayHaveImages;

        /// <summary>
        /// Creates the description of a column.
        /// </summary>
        /// <param name="name">The field id the rows are asked for (IAuditTrailDataRow.GetValue).</param>
        /// <param name="displayName">The header text.</param>
        /// <param name="preferredWidth">The column width in pixels.</param>
        /// <param name="valueType">The type of the field's values.</param>
        /// <param name="mayHaveImages">Whether the rows are asked for an image of this field.</param>
        public AuditTrailColumnInfo(string name, string displayName, int preferredWidth, Type valueType, bool mayHaveImages)
        {
            m_Name = name;
            m_DisplayName = displayName;
            m_PreferredWidth = preferredWidth;
            m_ValueType = valueType;
            m_MayHaveImages = mayHaveImages;
        }

        /// <summary>Gets the field id of the column.</summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>Gets the header text.</summary>
        public string DisplayName
        {
            get { return m_DisplayName; }
        }

        /// <summary>Gets the column width in pixels.</summary>
        public int PreferredWidth
        {
            get { return m_PreferredWidth; }
        }

        /// <summary>Gets the type of the field's values.</summary>
        public Type ValueType
        {
            get { return m_ValueType; }
        }

        /// <summary>Gets whether the cells of this column may show an image.</summary>
        public bool MayHaveImages
        {
            get { return m_MayHaveImages; }
        }
    }
}
