/*
 * Holds one spreadsheet cell's formatting as raw numbers: pattern, ARGB colors, border codes,
 * shade and font settings, exposed through internal properties. Values arrive in three ways.
 * ReadXml fills almost every field from a legacy CM6 XML node. The CmDataMember attributes name
 * the fields that carry serialization names. ReadFrom and WriteTo move the unmarked fields (four
 * border colors, the font color and the character set) as Color and integer values. A change to
 * either field list must be matched in ReadFrom and WriteTo.
 */
using System;
using System.Xml;
using System.Text;
using Mivotor.Common.Serialization;
using Mivotor.Common.Serialization.Cm6Legacy;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// for containing one cell attributes
    /// </summary>
    [CmDataContract]
    public class CellAttributes : ICM6Deserializable, ICmSerializable
    {
        /*** fields ***/
        [CmDataMember(MemberName = "Pattern")]
        private Int16 m_Pattern;
        /// <summary>
        /// Colors in this class are stored as ARGB integers, the form produced by Color.ToArgb and
        /// read back by Color.FromArgb.
        /// </summary>
        [CmDataMember(MemberName = "ForegroundColor")]
        private Int32 m_ForegroundColor;
        [CmDataMember(MemberName = "BackgroundColor")]
        private Int32 m_BackgroundColor;

        [CmDataMember(MemberName = "BorderLeft")]
        private Int16 m_BorderLeft;
        [CmDataMember(MemberName = "BorderRight")]
        private Int16 m_BorderRight;
        [CmDataMember(MemberName = "BorderTop")]
        private Int16 m_BorderTop;
        [CmDataMember(MemberName = "BorderBottom")]
        private Int16 m_BorderBottom;
        /// <summary>
        /// The four border colors and the font color carry no CmDataMember attribute; they move
        /// only through ReadXml and ReadFrom/WriteTo.
        /// </summary>
        private int m_BorderLeftColor;
        private int m_BorderRightColor;
        private int m_BorderTopColor;
        private int m_BorderBottomColor;

        [CmDataMember(MemberName = "Shade")]
        private Int16 m_Shade;

        //Font data member
        [CmDataMember(MemberName = "FontName")]
        private string m_FontName;
        [CmDataMember(MemberName = "FontSize")]
        private Int16 m_FontSize;
        private int m_FontColor;
        /// <summary>
        /// Starts at 1 and keeps that value when ReadFrom finds no FontCharSet entry.
        /// </summary>
        private byte m_FontCharSet = 1;

        [CmDataMember(MemberName = "FontBold")]
        private bool m_FontBold;
        [CmDataMember(MemberName = "FontItalic")]
        private bool m_FontItalic;
        [CmDataMember(MemberName = "FontUnderline")]
        private bool m_FontUnderline;
        [CmDataMember(MemberName = "FontOutline")]
        private bool m_FontOutline;
        [CmDataMember(MemberName = "FontShadow")]
        private bool m_FontShadow;
        [CmDataMember(MemberName = "FontStrikeout")]
        private bool m_FontStrikeout;


        /*** Properties ***/
        internal Int16 Pattern
        {
            get { return m_Pattern; }
            set { m_Pattern = value; }
        }
        internal Int32 ForegroundColor
        {
            get { return m_ForegroundColor; }
            set { m_ForegroundColor = value; }
        }
        internal Int32 BackgroundColor
        {
            get { return m_BackgroundColor; }
            set { m_BackgroundColor = value; }
        }

        internal Int16 BorderLeft
        {
            get { return m_BorderLeft; }
            set { m_BorderLeft = value; }
        }
        internal Int16 BorderRight
        {
            get { return m_BorderRight; }
            set { m_BorderRight = value; }
        }
        internal Int16 BorderTop
        {
            get { return m_BorderTop; }
            set { m_BorderTop = value; }
        }
        internal Int16 BorderBottom
        {
            get { return m_BorderBottom; }
            set { m_BorderBottom = value; }
        }
        internal int BorderLeftColor
        {
            get { return m_BorderLeftColor; }
            set { m_BorderLeftColor = value; }
        }
        internal int BorderRightColor
        {
            get { return m_BorderRightColor; }
            set { m_BorderRightColor = value; }
        }
        internal int BorderTopColor
        {
            get { return m_BorderTopColor; }
            set { m_BorderTopColor = value; }
        }
        internal int BorderBottomColor
        {
            get { return m_BorderBottomColor; }
            set { m_BorderBottomColor = value; }
        }

        internal Int16 Shade
        {
            get { return m_Shade; }
            set { m_Shade = value; }
        }

        //Font Properties
        internal string FontName
        {
            get { return m_FontName; }
            set { m_FontName = value; }
        }
        internal Int16 FontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
        internal int FontColor
        {
            get { return m_FontColor; }
            set { m_FontColor = value; }
        }
        internal bool FontBold
        {
            get { return m_FontBold; }
            set { m_FontBold = value; }
        }
        internal bool FontItalic
        {
            get { return m_FontItalic; }
            set { m_FontItalic = value; }
        }
        internal bool FontUnderline
        {
            get { return m_FontUnderline; }
            set { m_FontUnderline = value; }
        }
        internal bool FontOutline
        {
            get { return m_FontOutline; }
            set { m_FontOutline = value; }
        }
        internal bool FontShadow
        {
            get { return m_FontShadow; }
            set { m_FontShadow = value; }
        }
        internal bool FontStrikeout
        {
            get { return m_FontStrikeout; }
            set { m_FontStrikeout = value; }
        }
        internal byte FontCharSet
        {
            get { return m_FontCharSet; }
            set { m_FontCharSet = value; }
        }


        /*** Read and Write Xml **/

        #region ICM6Deserializable Members

        public void ReadXml(XmlNode node)
        {
            // The XML names differ from the member names ("Left" rather than "BorderLeft", and so
            // on), and the 16-bit fields are cast down from the int that GetInt returns.
            this.Pattern = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Pattern");
            this.ForegroundColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "ForegroundColor");
            this.BackgroundColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "BackgroundColor");

            this.BorderLeft = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Left");
            this.BorderRight = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Right");
            this.BorderTop = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Top");
            this.BorderBottom = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Bottom");
            this.Shade = (Int16)Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "Shade");
            this.BorderLeftColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "LeftColor");
            this.BorderRightColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "RightColor");
            this.BorderTopColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "TopColor");
            this.BorderBottomColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "BottomColor");

            //Font Attributes
            this.FontName = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetString(node, "FontName");
            // The font size is not read from the node; every legacy read resets it to 0.
            FontSize = 0;
            this.FontBold = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Bold");
            this.FontItalic = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Italic");
            this.FontUnderline = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Underline");
            this.FontOutline = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Outline");
            this.FontShadow = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Shadow");
            this.FontStrikeout = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetBool(node, "Strikeout");
            this.FontColor = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetInt(node, "FontColor");
            // Unlike ReadFrom, this read always assigns the character set, replacing the default
            // of 1 with whatever GetByte returns for the node.
            this.FontCharSet = Mivotor.Common.Serialization.Cm6Legacy.ReadXmlUtilities.GetByte(node, "FontCharSet");

         }

        #endregion
        #region ICmSerializable Members

        public void ReadFrom(ICmSerializationSource source)
        {
            // Each color field is assigned only when ReadColor returns true; otherwise it keeps
            // the value it already held.
            System.Drawing.Color color;
            //
            // Read colors
            if (source.ReadColor("BorderLeftColor", out color, false))
                m_BorderLeftColor = color.ToArgb();
            if (source.ReadColor("BorderRightColor", out color, false))
                m_BorderRightColor = color.ToArgb();
            if (source.ReadColor("BorderTopColor", out color, false))
                m_BorderTopColor = color.ToArgb();
            if (source.ReadColor("BorderBottomColor", out color, false))
                m_BorderBottomColor = color.ToArgb();
            if (source.ReadColor("FontColor", out color, false))
                m_FontColor = color.ToArgb();
            //
            // Read char set - this was added, so it may not be there
            Int32 charSet;
            // The character set is read as Int32 and cast to Byte, so only its low byte is kept,
            // for example 256 becomes 0.
            if (source.ReadInteger("FontCharSet", out charSet, false))
                m_FontCharSet = (Byte)charSet;
        }

        /// <summary>
        /// Writes all five colors unconditionally by turning each stored ARGB integer back into a
        /// Color, so a field still at 0 is written as FromArgb(0), fully transparent black.
        /// ReadFrom restores the same integers through ToArgb.
        /// </summary>
        public void WriteTo(ICmSerializationTarget target)
        {
            //
            // Write colors
            System.Drawing.Color color = System.Drawing.Color.FromArgb(m_BorderLeftColor);
            target.WriteColor("BorderLeftColor", color);
            color = System.Drawing.Color.FromArgb(m_BorderRightColor);
            target.WriteColor("BorderRightColor", color);
            color = System.Drawing.Color.FromArgb(m_BorderTopColor);
            target.WriteColor("BorderTopColor", color);
            color = System.Drawing.Color.FromArgb(m_BorderBottomColor);
            target.WriteColor("BorderBottomColor", color);
            color = System.Drawing.Color.FromArgb(m_FontColor);
            target.WriteColor("FontColor", color);
            //
            // Write char set - this is new
            target.WriteInteger("FontCharSet", m_FontCharSet);
        }

        #endregion

    }// End of CellAttributes 

}
