/*
 * Describes cell borders. CellBorderFormat is a fixed style, weight and color for one edge, and
 * CellBorders is a settable holder for six such edges. The extension methods turn a border flag
 * set, a style or a weight into localized text. The flag version joins the resource texts of the
 * set edges with the current culture's list separator, in the fixed order Top, Bottom, Left,
 * Right, InsideVertical, InsideHorizontal. Empty parts are skipped so no stray separators appear.
 */
using System;
using System.Globalization;
using System.Drawing;
using Mivotor.Common.Serialization;
using Mivotor.Common.Controls.SpreadsheetControl;


namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Class for borders of a cell.
    /// </summary>
    public class CellBorderFormat 
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only, so a border format cannot change
        /// after it is created.
        /// </summary>
        private CellBorderStyle m_BorderStyle;
        private CellBorderWeight m_BorderWeight;
        private Color m_Color;


        /// <summary>
        /// Initializes a new instance of the <see cref="CellBorderFormat"/> class.
        /// </summary>
        /// <param name="borderStyle">The border style.</param>
        /// <param name="borderWeight">The border weight.</param>
        /// <param name="color">The color.</param>
        public CellBorderFormat(CellBorderStyle borderStyle, CellBorderWeight borderWeight, Color color)
        {
            m_BorderStyle = borderStyle;
            m_BorderWeight = borderWeight;
            m_Color = color;
        }

        public CellBorderStyle BorderStyle
        {
            get { return m_BorderStyle; }
     }

        public CellBorderWeight BorderWeight
        {
            get { return m_BorderWeight; }
        }

        public Color Color
        {
            get { return m_Color; }
        }

        /// <summary>
        /// Culture-independent text: the Color's own ToString, then the style and weight enum
        /// names, for example the color text followed by ", Solid Thin".
        /// </summary>
        public override string ToString()
        {
            return this.Color
                + ", " + this.BorderStyle + " " + this.BorderWeight;
           
        }

        /// <summary>
        /// The weight is appended only for Solid borders; any other style gives just color and
        /// style, for example a dashed border yields the color text, the list separator and the
        /// localized "Dashed" text. The separator comes from CultureInfo.CurrentCulture, so the
        /// result differs between cultures.
        /// </summary>
        public virtual string ToLocalizedString()
        {
            return (this.BorderStyle == CellBorderStyle.Solid)
                ? this.Color 
                    + CultureInfo.CurrentCulture.TextInfo.ListSeparator 
                    + this.BorderStyle.ToLocalizedString() 
                    + CultureInfo.CurrentCulture.TextInfo.ListSeparator 
                    + this.BorderWeight.ToLocalizedString()
                    : 
                    this.Color
                    + CultureInfo.CurrentCulture.TextInfo.ListSeparator 
                    + this.BorderStyle.ToLocalizedString();
            
        }
      
    }

    /// <summary>
    /// Each edge is an independent, replaceable CellBorderFormat reference; nothing initializes
    /// them, so an edge that was never assigned reads as null.
    /// </summary>
    public class CellBorders
    {
        private CellBorderFormat m_Left;
        private CellBorderFormat m_Right;
        private CellBorderFormat m_Top;
        private CellBorderFormat m_Bottom;
        private CellBorderFormat m_InsideHorizontal;
        private CellBorderFormat m_InsideVertical;

        public CellBorderFormat Left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        public CellBorderFormat Right
        {
            get { return m_Right; }
            set { m_Right = value; }
        }

        public CellBorderFormat Top
        {
            get { return m_Top; }
            set { m_Top = value; }
        }

        public CellBorderFormat Bottom
        {
            get { return m_Bottom; }
            set { m_Bottom = value; }
        }

        public CellBorderFormat InsideHorizontal
        {
            get { return m_InsideHorizontal; }
            set { m_InsideHorizontal = value; }
        }

        public CellBorderFormat InsideVertical
        {
            get { return m_InsideVertical; }
            set { m_InsideVertical = value; }
        }
    }

    /// <summary>
    /// extension methods for the CellBorder enum 
    /// </summary>
    public static class CellBorder_Extensions
    {

        /// <summary>
        /// Joins two strings but treats null or empty operands as absent, so building a list from
        /// an empty start never produces a leading or doubled separator. Example: ("", "Top", ";")
        /// gives "Top", and ("Top", "Left", ";") gives "Top;Left".
        /// </summary>
        private static string ConcatenateWithSeparator(String str1, String str2, String separator)
        {
            bool isStr1Empty = string.IsNullOrEmpty(str1);
            bool isStr2Empty = string.IsNullOrEmpty(str2);
            
            //return empty string when both strings are empty
            if (isStr1Empty && isStr2Empty)
                return string.Empty;
           
            //return str2 when str1 is empty
            if (isStr1Empty)
                return str2;
            
            // return str1 when str2 is empty
            if (isStr2Empty)
                return str1;

            //concatenate two non empty strings
            return str1 + separator + str2;

        }

        /// <summary>
        /// Each test requires all bits of the named flag to be present, so a value combining
        /// several flags lists every edge it contains. Example: Top | Left with separator ";"
        /// starts from "", becomes "Top", then "Top;Left". A value with none of the six flags
        /// returns an empty string.
        /// </summary>
        public static string ToLocalizedString(this CellBorder border)
        {
            String separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            String result = String.Empty;

            if ((border & CellBorder.Top) == CellBorder.Top)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_Top, separator);

            if ((border & CellBorder.Bottom) == CellBorder.Bottom)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_Bottom, separator);

            if ((border & CellBorder.Left) == CellBorder.Left)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_Left, separator);

            if ((border & CellBorder.Right) == CellBorder.Right)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_Right, separator);

            if ((border & CellBorder.InsideVertical) == CellBorder.InsideVertical)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_InsideVertical, separator);

            if ((border & CellBorder.InsideHorizontal) == CellBorder.InsideHorizontal)
                result = ConcatenateWithSeparator(result, SpreadsheetControlResources.CellBorder_InsideHorizontal, separator);

            return result;
        }

        /// <summary>
        /// Unlisted values fall back to the enum name or number through Enum.ToString.
        /// </summary>
        public static string ToLocalizedString(this CellBorderStyle borderStyle)
        {
            switch (borderStyle)
            {
                case CellBorderStyle.None:
                    return SpreadsheetControlResources.CellBorder_None;

                case CellBorderStyle.Solid:
                    return SpreadsheetControlResources.CellBorder_Solid;

                case CellBorderStyle.Dashed:
                    return SpreadsheetControlResources.CellBorder_Dashed;

                case CellBorderStyle.Dotted:
                    return SpreadsheetControlResources.CellBorder_Dotted;

                case CellBorderStyle.Double:
                    return SpreadsheetControlResources.CellBorder_Double;

                default:
                    return borderStyle.ToString();

            }
        }

        /// <summary>
        /// Same fallback as the style mapping: a weight without a case shows its enum name or
        /// number.
        /// </summary>
        public static string ToLocalizedString(this CellBorderWeight borderWeight)
        {
            switch (borderWeight)
            {
                case CellBorderWeight.Hairline:
                    return SpreadsheetControlResources.CellBorder_Hairline;

                case CellBorderWeight.Thin:
                    return SpreadsheetControlResources.CellBorder_Thin;

                case CellBorderWeight.Medium:
                    return SpreadsheetControlResources.CellBorder_Medium;

                case CellBorderWeight.Thick:
                    return SpreadsheetControlResources.CellBorder_Thick;

                default:
                    return borderWeight.ToString();

            }
        }
    }
}
