using System;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Each alignment part can be unset. Horizontal and vertical use the Unknown enum member for
    /// this, while word wrap and orientation keep separate flags beside their values.
    /// </summary>
    public class CellAlignment : ICmFormattedSerializable
    {
        #region Members...

        private CellHorizontalAlign m_HorizontalAlign;
        private CellVerticalAlign m_VerticalAlign;
        private bool m_WordWrap;
        /// <summary>
        /// Paired with m_WordWrap. When set, m_WordWrap holds no meaningful value, so check this
        /// flag before reading WordWrap.
        /// </summary>
        private bool m_WordWrapInvalid;
        private Int16 m_Orientation;
        /// <summary>
        /// Paired with m_Orientation. When set, m_Orientation holds no meaningful value, so check
        /// this flag before reading Orientation.
        /// </summary>
        private bool m_OrientationInvalid;

        #endregion

        #region Properties...

        public CellHorizontalAlign HorizontalAlign
        {
            get { return m_HorizontalAlign; }
        }

        public bool HorizontalAlignInvalid
        {
            // There is no separate flag here. Unset is the Unknown member itself, so passing
            // Unknown to any constructor marks horizontal alignment as unset.
            get { return m_HorizontalAlign == CellHorizontalAlign.Unknown; }
        }

        /// <summary>
        /// Gets the vertical alignment (center, top, etc).
        /// </summary>
        /// <value>The cells vertical alignment (center, top, etc).</value>
        public CellVerticalAlign VerticalAlign
        {
            get { return m_VerticalAlign; }
        }

        /// <summary>
        /// Gets a value indicating whether [vertical align invalid].
        /// </summary>
        /// <value><c>true</c> if [vertical align invalid]; otherwise, <c>false</c>.</value>
        public bool VerticalAlignInvalid
        {
            // Like the horizontal case, unset is the Unknown member rather than a separate flag.
            get { return m_VerticalAlign == CellVerticalAlign.Unknown; }
        }

        public bool WordWrap
        {
            get { return m_WordWrap; }
        }

        public bool WordWrapInvalid
        {
            get { return m_WordWrapInvalid; }
        }

        public Int16 Orientation
        {
            get { return m_Orientation; }
        }

        public bool OrientationInvalid
        {
            get { return m_OrientationInvalid; }
        }
        #endregion

        #region Constructors...

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="verticalAlign">Vertical alignment.</param>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the cell text.</param>
        /// <param name="wordWrapValid">if set to <c>true</c> word wrap is valid].</param>
        /// <param name="orientation">The orientation of the text within the cell.</param>
        /// <param name="orientationValid">if set to <c>true</c> [orientation to]</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            CellVerticalAlign verticalAlign,
            bool wordWrap,
            bool wordWrapValid,
            Int16 orientation,
            bool orientationValid)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = verticalAlign;
            m_WordWrap = wordWrap;
            // The invalid flag is the inverse of the wordWrapValid argument.
            m_WordWrapInvalid = !wordWrapValid;
            m_Orientation = orientation;
            // The invalid flag is the inverse of the orientationValid argument.
            m_OrientationInvalid = !orientationValid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="verticalAlign">Vertical alignment.</param>
        /// <param name="wordWrap">if set to <c>true</c> [word wrap].</param>
        /// <param name="orientation">The orientation of the text within the cell.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            CellVerticalAlign verticalAlign,
            bool wordWrap,
            Int16 orientation)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = verticalAlign;
            m_WordWrap = wordWrap;
            // Both flags are cleared, so word wrap and orientation count as set to the values
            // passed.
            m_WordWrapInvalid = false;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="verticalAlign">Vertical alignment.</param>
        /// <param name="orientation">The orientation.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            CellVerticalAlign verticalAlign,
            Int16 orientation)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = verticalAlign;
            // Word wrap is not assigned, so m_WordWrap keeps its default of false; the invalid
            // flag marks that value as unset.
            m_WordWrapInvalid = true;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="verticalAlign">Vertical alignment.</param>
        /// <param name="wordWrap">if set to <c>true</c> [word wrap].</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            CellVerticalAlign verticalAlign,
            bool wordWrap)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = verticalAlign;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            // Orientation is not assigned, so m_Orientation keeps its default of 0; the invalid
            // flag marks it as unset.
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="verticalAlign">Vertical alignment.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            CellVerticalAlign verticalAlign)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = verticalAlign;
            // Neither word wrap nor orientation is given. Both keep their defaults, false and 0,
            // and both are flagged unset.
            m_WordWrapInvalid = true;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="verticalAlign">The vertical align.</param>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the text in the cell.</param>
        /// <param name="orientation">The orientation of the text.</param>
        public CellAlignment(CellVerticalAlign verticalAlign,
            bool wordWrap,
            Int16 orientation)
        {
            // Overloads without a horizontal argument set it to Unknown, which
            // HorizontalAlignInvalid reports as unset.
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = verticalAlign;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="verticalAlign">The vertical align.</param>
        /// <param name="orientation">The orientation.</param>
        public CellAlignment(CellVerticalAlign verticalAlign,
            Int16 orientation)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = verticalAlign;
            m_WordWrapInvalid = true;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="verticalAlign">The vertical align.</param>
        /// <param name="wordWrap">if set to <c>true</c> word word the text inside the cell.</param>
        public CellAlignment(CellVerticalAlign verticalAlign,
            bool wordWrap)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = verticalAlign;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="verticalAlign">The vertical align.</param>
        public CellAlignment(CellVerticalAlign verticalAlign)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = verticalAlign;
            m_WordWrapInvalid = true;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the text inside the cell.</param>
        /// <param name="orientation">The orientation of the text.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            bool wordWrap,
            Int16 orientation)
        {
            m_HorizontalAlign = horizontalAlign;
            // Overloads without a vertical argument set it to Unknown, which VerticalAlignInvalid
            // reports as unset.
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="orientation">The orientation.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            Int16 orientation)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrapInvalid = true;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the text inside the cell.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign,
            bool wordWrap)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="horizontalAlign">Horizontal alignment.</param>
        public CellAlignment(CellHorizontalAlign horizontalAlign)
        {
            m_HorizontalAlign = horizontalAlign;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrapInvalid = true;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the text inside the cell.</param>
        /// <param name="orientation">The orientation of the text.</param>
        public CellAlignment(bool wordWrap,
            Int16 orientation)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        public CellAlignment(Int16 orientation)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrapInvalid = true;
            m_Orientation = orientation;
            m_OrientationInvalid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        /// <param name="wordWrap">if set to <c>true</c> word wrap the text inside the cell.</param>
        public CellAlignment(bool wordWrap)
        {
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrap = wordWrap;
            m_WordWrapInvalid = false;
            m_OrientationInvalid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellAlignment"/> class.
        /// </summary>
        public CellAlignment()
        {
            // Every part is unset: both alignments are Unknown and both flags are set, while
            // WordWrap reads false and Orientation reads 0.
            m_HorizontalAlign = CellHorizontalAlign.Unknown;
            m_VerticalAlign = CellVerticalAlign.Unknown;
            m_WordWrapInvalid = true;
            m_OrientationInvalid = true;
        }
        #endregion

        #region ICmSerializable Members
        /// <summary>
        /// Writes the properties of this instance to the specified serialization target.
        /// </summary>
        /// <param name="target">The target.</param>
        public void WriteTo(ICmFormattedSerializationTarget target)
        {
            // Unknown is passed through the same localized enum lookup as any other member, so an
            // unset alignment is written as that member's localized name.
            target.WriteProperty(
                    SpreadsheetControlResources.FormulaOneFullSheetRenderer_HorizontalCellAlign_DisplayName,
                    LocalizedEnumNames.ToLocalizedString(m_HorizontalAlign));
            target.WriteProperty(SpreadsheetControlResources.FormulaOneFullSheetRenderer_VerticalCellAlign_DisplayName,
                    LocalizedEnumNames.ToLocalizedString(m_VerticalAlign));
            // m_WordWrap is written whatever m_WordWrapInvalid holds, so an unset word wrap is
            // written as its default, false.
            target.WriteYesNo(SpreadsheetControlResources.FormulaOneFullSheetRenderer_WordWrap_DisplayName, m_WordWrap);
        }
        #endregion
    }
}
