/*
 * Pairs one CellRange with the cell formatting that applies to it and describes that formatting to
 * a formatted serialization target. ReadCm6SheetRangeLookoutList builds an instance from a lookout
 * list read from XML. It turns each lookout's bounds into a zero-based rectangle, merges the
 * rectangles into one range and collects every lookout's attributes. WriteTo then walks that
 * attribute list. The constructor keeps the given range and list by reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using Mivotor.Common.Controls;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// The attributes with block of cells.
    /// </summary>
    [CmDataContract]
    public class CellRangeAttributes : ICmFormattedSerializable
    {
        #region Fields

        /// <summary>
        /// Block of cells.
        /// </summary>
        [CmDataMember(MemberName = "Range")]
        private CellRange m_Range;

        /// <summary>
        /// Collection of cell attributes.
        /// </summary>
        [CmDataMember(MemberName = "Attributes", KnownType = typeof(CellAttributes))]
        private List<CellAttributes> m_Attributes;

        #endregion

        #region Properties

        /// <summary>
        /// Block of cells.
        /// </summary>
        public CellRange Range
        {
            get { return m_Range; }
        }

        /// <summary>
        /// Collection of cell attributes.
        /// </summary>
        internal List<CellAttributes> Attributes
        {
            // Returns the stored list itself, so changes made through it are seen by WriteTo.
            get { return m_Attributes; }
        }
        #endregion

        #region Cotr
        /// <summary>
        /// The default constructor.
        /// </summary>
        private CellRangeAttributes() { }

        /// <summary>
        /// Create cell range attributes with range and cell attributes.
        /// </summary>
        /// <param name="range">The block of cells.</param>
        /// <param name="attributes">The collection of cell attributes.</param>
        internal CellRangeAttributes(CellRange range, List<CellAttributes> attributes)
        {
            m_Range = range;
            m_Attributes = attributes;
        }
        #endregion

        #region Implementation of ICmFormattedSerializable
        public void WriteTo(ICmFormattedSerializationTarget target)
        {
            // Each entry yields one font summary written under the name Font, followed by Pattern
            // and Border sub-objects, so several entries repeat these names.
            foreach (CellAttributes cellAttributes in Attributes)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(cellAttributes.FontName + "; ");
                // The size passes through FormulaOneFullSheetRenderer.ConvertFontSizeFromF1 and is
                // formatted with the current culture, so its decimal separator follows the user's
                // locale.
                sb.Append("Size:" + FormulaOneFullSheetRenderer.ConvertFontSizeFromF1(cellAttributes.FontSize).ToString(CultureInfo.CurrentCulture) + "; ");
                if (cellAttributes.FontBold)
                {
                    sb.Append("Bold; ");
                }
                if (cellAttributes.FontItalic)
                {
                    sb.Append("Italic; ");
                }
                if (cellAttributes.FontUnderline)
                {
                    sb.Append("Underline; ");
                }
                if (cellAttributes.FontStrikeout)
                {
                    sb.Append("Strikeout; ");
                }
                if (cellAttributes.FontShadow)
                {
                    sb.Append("Shadow; ");
                }
                if (cellAttributes.FontOutline)
                {
                    sb.Append("Outline");
                }
                sb.Append("Color:" + cellAttributes.FontColor + "; ");
                target.WriteObject(SpreadsheetControlResources.CellAttributes_Font_DisplayName, sb.ToString(),
                    "Font");
                target.AddSubObject(SpreadsheetControlResources.CellAttributes_Pattern_DisplayName, "Pattern");
                target.AddSubObject(SpreadsheetControlResources.CellAttributes_Border_DisplayName, "Border");
            }
        }
        public static CellRangeAttributes ReadCm6SheetRangeLookoutList(XmlNode node)
        {
            try
            {
                Cm6SheetRangeLookoutList list = new Cm6SheetRangeLookoutList();
                list.ReadXml(node);
                // An empty list yields null, since the CellRange list constructor throws on an
                // empty list.
                if (list.Count < 1)
                {
                    return null;
                }
                List<CellRange> ranges = new List<CellRange>();
                List<CellAttributes> attributes = new List<CellAttributes>();
                CellRange range;
                foreach (Cm6SheetRangeLookout lookout in list)
                {
                    // Subtracting one gives zero-based coordinates; for example, columns 2..4 on
                    // row 1 become left 1, top 0, right 3, bottom 0.
                    range = new
                        CellRange(lookout.LeftCol - 1, lookout.UpperRow - 1, lookout.RightCol - 1, lookout.LowerRow - 1);
                    ranges.Add(range);
                    // Attributes from every lookout are appended in order, while the merged range
                    // drops duplicate rectangles, so the two lists need not match one to one.
                    attributes.AddRange(lookout.CellAttributes);
                }
                return new CellRangeAttributes(new CellRange(ranges), attributes);
            }
            catch (Exception)
            {
                // Any failure becomes null instead of an exception. This covers XML reading and
                // rejected bounds, such as a bound of 0 turning into -1 when there are several
                // pieces.
                return null;
            }
        }
        #endregion
    }
}
