/*
 * Describes a cell background as a pattern plus a foreground and a background color, fixed at
 * construction because no member changes them afterwards. It can render the background as plain
 * text or as localized display text. The localized form of the whole background is built from the
 * extension method below, which turns a pattern into its resource text. The single-color
 * constructor makes a solid fill, and that case prints as just its color.
 */
using Mivotor.Common.Serialization;
using System.Resources;
using Mivotor.Common.Controls.SpreadsheetControl;
using System.Drawing;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Immutable value holder: the three fields are set only in the constructors and exposed
    /// through get-only properties, so a changed background needs a new instance.
    /// </summary>
    public class CellBackground 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CellBackground"/> class.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="foregroundColor">Color of the foreground.</param>
        /// <param name="backgroundColor">Color of the background.</param>
        public CellBackground(CellBackgroundPattern pattern, Color foregroundColor, Color backgroundColor)
        {
            m_BackgroundColor = backgroundColor;
            m_ForegroundColor = foregroundColor;
            m_Pattern = pattern;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CellBackground"/> class.
        /// </summary>
        /// <param name="color">The color.</param>
        public CellBackground(Color color)
        {
            // Both colors get the same value so the instance stays consistent whichever color a
            // reader uses; ToLocalizedString for Fill shows only the foreground color.
            m_BackgroundColor = color;
            m_ForegroundColor = color;
            m_Pattern = CellBackgroundPattern.Fill;
        }

        private Color m_BackgroundColor;
        private Color m_ForegroundColor;
        private CellBackgroundPattern m_Pattern;

        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
        }

        public Color ForegroundColor
        {
            get { return m_ForegroundColor; }
        }

        public CellBackgroundPattern Pattern
        {
            get { return m_Pattern; }
        }

        /// <summary>
        /// Plain, culture-independent text joined with ", ": the enum name, then each Color through
        /// its own ToString, for example a Fill in red gives the pattern name followed by the red
        /// color text twice.
        /// </summary>
        public override string ToString()
        {
            return this.Pattern.ToString()
                + ", " + this.ForegroundColor
                + ", " + this.BackgroundColor;

        }

        /// <summary>
        /// The text depends on the pattern: None yields only the pattern's localized name, Fill
        /// yields only the formatted foreground color, and every other pattern yields the localized
        /// name followed by both formatted colors. Derived classes may override it.
        /// </summary>
        public virtual string ToLocalizedString()
        {
            switch (this.Pattern)
            {
                case CellBackgroundPattern.None:
                    return this.Pattern.ToLocalizedString();

                case CellBackgroundPattern.Fill:
                    // A solid fill paints only one color, so the background color is left out of
                    // the text here.
                    return this.ForegroundColor.ToFormattedSerializationString();
                     
                default:
                    return this.Pattern.ToLocalizedString()
                        + ", " + this.ForegroundColor.ToFormattedSerializationString()
                        + ", " + this.BackgroundColor.ToFormattedSerializationString();
            }
        }
     
    }

    public static class CellBackground_Extensions
    {
        /// <summary>
        /// Maps each pattern to its text from SpreadsheetControlResources; a value without a case,
        /// such as an integer cast to the enum, falls through to Enum.ToString and shows its name
        /// or number.
        /// </summary>
        public static string ToLocalizedString(this CellBackgroundPattern pattern)
        {
            switch (pattern)
            {
                case CellBackgroundPattern.None:
                    return SpreadsheetControlResources.CellBackground_None;
                case CellBackgroundPattern.Fill:
                    return SpreadsheetControlResources.CellBackground_Fill;
                case CellBackgroundPattern.DottedDense:
                    return SpreadsheetControlResources.CellBackground_DottedDense;
                case CellBackgroundPattern.DottedMedium:
                    return SpreadsheetControlResources.CellBackground_DottedMedium;
                case CellBackgroundPattern.DottedLight:
                    return SpreadsheetControlResources.CellBackground_DottedLight;
                case CellBackgroundPattern.DottedVeryLight:
                    return SpreadsheetControlResources.CellBackground_DottedVeryLight;
                case CellBackgroundPattern.DottedUltraLight:
                    return SpreadsheetControlResources.CellBackground_DottedUltraLight;
                case CellBackgroundPattern.HatchedHorizontal:
                    return SpreadsheetControlResources.CellBackground_HatchedHorizontal;
                case CellBackgroundPattern.HatchedHorizontalThick:
                    return SpreadsheetControlResources.CellBackground_HatchedHorizontalThick;
                case CellBackgroundPattern.HatchedVertical:
                    return SpreadsheetControlResources.CellBackground_HatchedVertical;
                case CellBackgroundPattern.HatchedVerticalThick:
                    return SpreadsheetControlResources.CellBackground_HatchedVerticalThick;
                case CellBackgroundPattern.HatchedForeward:
                    return SpreadsheetControlResources.CellBackground_HatchedForeward;
                case CellBackgroundPattern.HatchedForewardThick:
                    return SpreadsheetControlResources.CellBackground_HatchedForewardThick;
                case CellBackgroundPattern.HatchedBackward:
                    return SpreadsheetControlResources.CellBackground_HatchedBackward;
                case CellBackgroundPattern.HatchedBackwardThick:
                    return SpreadsheetControlResources.CellBackground_HatchedBackwardThick;
                case CellBackgroundPattern.HatchedCross:
                    return SpreadsheetControlResources.CellBackground_HatchedCross;
                case CellBackgroundPattern.HatchedDiagonalCross:
                    return SpreadsheetControlResources.CellBackground_HatchedDiagonalCross;
                default:
                    return pattern.ToString();
            }

        }
    }
    
}
