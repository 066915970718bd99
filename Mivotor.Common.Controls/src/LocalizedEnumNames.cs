/*
 * Turns three spreadsheet enums, the number format type and the horizontal and vertical cell
 * alignments, into display text taken from SpreadsheetControlResources, as extension methods. Each
 * method is a switch that maps every listed member to a resource string. A value with no case,
 * such as an integer cast to the enum outside its named members, falls through to the enum's own
 * ToString. No state is shared, so the methods can be called in any order.
 */
using Mivotor.Common.Controls.SpreadsheetControl;
using System;

namespace Mivotor.Common.Controls
{
    /// <summary>Localized names of the spreadsheet enums</summary>
    public static class LocalizedEnumNames
    {
        /// <summary>Localized name of a number format type</summary>
        public static string ToLocalizedString(this NumberFormatType value)
        {
            // Each listed member returns its resource string directly, so the text follows the
            // current UI culture of the resource lookup.
            switch (value)
            {
                case NumberFormatType.General:
                    return SpreadsheetControlResources.General;
                case NumberFormatType.Number:
                    return SpreadsheetControlResources.Number;
                case NumberFormatType.Currency:
                    return SpreadsheetControlResources.Currency;
                case NumberFormatType.Date:
                    return SpreadsheetControlResources.Date;
                case NumberFormatType.DateTime:
                    return SpreadsheetControlResources.DateTime;
                case NumberFormatType.Percent:
                    return SpreadsheetControlResources.Percent;
                case NumberFormatType.Fraction:
                    return SpreadsheetControlResources.Fraction;
                case NumberFormatType.Scientific:
                    return SpreadsheetControlResources.Scientific;
                case NumberFormatType.String:
                    return SpreadsheetControlResources.String;
                case NumberFormatType.UserDefined:
                    return SpreadsheetControlResources.UserDefined;
                // Any value not listed above is shown by its enum ToString, so a cast value such
                // as 99 shows as "99" rather than failing.
                default:
                    return value.ToString();
            }
        }

        /// <summary>Localized name of a horizontal alignment</summary>
        public static string ToLocalizedString(this CellHorizontalAlign value)
        {
            // Horizontal alignment, including the Unknown member, which has its own resource
            // entry.
            switch (value)
            {
                // Auto and Unknown use the same resource entries as the vertical alignment method
                // below, so changing either entry changes both lists.
                case CellHorizontalAlign.Auto:
                    return SpreadsheetControlResources.Auto;
                case CellHorizontalAlign.Left:
                    return SpreadsheetControlResources.Left;
                case CellHorizontalAlign.Center:
                    return SpreadsheetControlResources.Center;
                case CellHorizontalAlign.Right:
                    return SpreadsheetControlResources.Right;
                case CellHorizontalAlign.Fill:
                    return SpreadsheetControlResources.Fill;
                case CellHorizontalAlign.Justify:
                    return SpreadsheetControlResources.Justify;
                case CellHorizontalAlign.CenterAcrossCells:
                    return SpreadsheetControlResources.CenterAcrossCells;
                case CellHorizontalAlign.Unknown:
                    return SpreadsheetControlResources.Unknown;
                // Same fallback as for number formats: unmapped values show their enum ToString.
                default:
                    return value.ToString();
            }
        }

        /// <summary>Localized name of a vertical alignment</summary>
        public static string ToLocalizedString(this CellVerticalAlign value)
        {
            // Vertical alignment has fewer members than horizontal, and only Top, Middle and
            // Bottom use entries not shared with it.
            switch (value)
            {
                case CellVerticalAlign.Auto:
                    return SpreadsheetControlResources.Auto;
                case CellVerticalAlign.Top:
                    return SpreadsheetControlResources.Top;
                case CellVerticalAlign.Middle:
                    return SpreadsheetControlResources.Middle;
                case CellVerticalAlign.Bottom:
                    return SpreadsheetControlResources.Bottom;
                case CellVerticalAlign.Unknown:
                    return SpreadsheetControlResources.Unknown;
                // Unmapped vertical values also fall back to the enum ToString.
                default:
                    return value.ToString();
            }
        }
    }
}
