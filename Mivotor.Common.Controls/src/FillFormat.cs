using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using Mivotor.Common.Serialization;
using Mivotor.Common.Serialization.Implementation;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls {
    /// <summary>
    /// Represents the fill option of a range and it provides static methods for the comparison of two fill options.
    /// </summary>    
    [CmDataContract]
    public class FillFormat : ICmSerializable {
        private Color m_FillColor;
        private Color m_PatternColor;
        /// <summary>
        /// Only the pattern style goes through the attribute; the two colours are written and read
        /// by hand in WriteTo and ReadFrom.
        /// </summary>
        [CmDataMember(MemberName = "PatternStyle")]
        private EnumSerializationAdapter<PatternStyle> m_PatternStyle = new EnumSerializationAdapter<PatternStyle>(PatternStyle.UnknownEnumValue);

        /// <summary>
        /// Constructor
        /// </summary>
        internal FillFormat() {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fillColor">Fill color.</param>
        /// <param name="patternStyle">Pattern style.</param>
        /// <param name="patternColor">Pattern color.</param>
        public FillFormat(Color fillColor, PatternStyle patternStyle, Color patternColor) {
            this.m_FillColor = fillColor;
            this.m_PatternStyle.Value = patternStyle;
            this.m_PatternColor = patternColor;
        }

        /// <summary>
        /// Gets the interior color of the cell.
        /// </summary>
        public Color FillColor {
            get { return this.m_FillColor; }
        }

        /// <summary>
        /// Gets the pattern style for the cell's interior.
        /// </summary>
        public PatternStyle PatternStyle {
            get { return m_PatternStyle.Value; }
        }

        /// <summary>
        /// Gets the cell's pattern color.
        /// </summary>
        public Color PatternColor {
            get { return this.m_PatternColor; }
        }

        /// <summary>
        /// Compares two <see cref="FillFormat"/>'s
        /// </summary>
        /// <param name="formatA">First format</param>
        /// <param name="formatB">Second format</param>
        /// <returns>True if the <see cref="FillFormat"/>'s are equal, false otherwise.</returns>
        public static bool Equals(FillFormat formatA, FillFormat formatB) {
            // Both arguments must be non-null; null throws rather than returning false.
            if (formatA == null) {
                throw new ArgumentNullException("formatA");
            }
            if (formatB == null) {
                throw new ArgumentNullException("formatB");
            }
            // Colour comparison uses Color equality, which also compares name and known-colour
            // state, so a named colour and the same ARGB value from FromArgb compare unequal.
            if (formatA.FillColor == formatB.FillColor &&
                formatA.PatternColor == formatB.PatternColor &&
                formatA.PatternStyle == formatB.PatternStyle) {
                return true;
            }
            return false;
        }


        //*****************************************
        //**********Object Overrides***************
        //*****************************************

        /// <summary>
        /// Reads the object's state from a serialization source
        /// </summary>
        public void ReadFrom(ICmSerializationSource source) {
            int intColor;
            // Colours are stored as 32-bit ARGB integers; Color.FromArgb(int) restores alpha as
            // well as RGB, so an unassigned colour comes back as transparent black rather than
            // Color.Empty.
            source.ReadInteger("FillColor", out intColor, true);
            this.m_FillColor = Color.FromArgb(intColor);
            source.ReadInteger("PatternColor", out intColor, true);
            this.m_PatternColor = Color.FromArgb(intColor);
        }

        /// <summary>
        /// Writes the object's state to (or stores it to) a serialization target
        /// </summary>
        public void WriteTo(ICmSerializationTarget target) {
            // ToArgb keeps the alpha byte, which ReadFrom relies on to restore the same channel
            // values.
            target.WriteInteger("FillColor", this.FillColor.ToArgb());
            target.WriteInteger("PatternColor", this.PatternColor.ToArgb());
        }

        /// <summary>
        /// Obtains a string representation of this FillFormat.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append(SpreadsheetControlResources.FillFormat_FillColor_DisplayName);
            sb.Append(":");
            sb.Append(FormattedSerializationHelper.FormatColor(this.FillColor));    //serialized format: "empty", ...
            sb.Append(", ");
            sb.Append(SpreadsheetControlResources.FillFormat_PatternColor_DisplayName);
            sb.Append(":");
            sb.Append(FormattedSerializationHelper.FormatColor(this.PatternColor)); //serialized format: "empty", ...
            sb.Append(", ");
            sb.Append(SpreadsheetControlResources.FillFormat_PatternStyle_DisplayName);
            sb.Append(":");

            // The converter is looked up for FillFormat, not PatternStyle, so the style text
            // depends on whatever converter is registered for FillFormat.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(FillFormat));
            sb.Append(converter.ConvertToString(PatternStyle));      //ConvertToString converts the value stored to the same text string.
            return sb.ToString();
        }
    }
}
