using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using Mivotor.Common.Serialization;
using Mivotor.Common.Serialization.Implementation;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Encapsulates the visual representation of a line in the sheet.
    /// </summary>
    [CmDataContract]
    public class LineFormat : ICmSerializable
    {
        private Color m_Color;
        [CmDataMember(MemberName="LineWeight")]
        private Double m_LineWeight;
        [CmDataMember(MemberName = "LineStyle")]
        private EnumSerializationAdapter<LineStyle> m_LineStyle = new EnumSerializationAdapter<LineStyle>(LineStyle.UnknownEnumValue); 

        /// <summary>
        /// Internal constructor that initializes instances without parameters.
        /// </summary>
        internal LineFormat()
        {   
        }

        /// <summary>
        /// Initializes a new instance of the LineFormat class.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="lineStyle">The line style.</param>
        /// <param name="lineWeight">The line weight.</param>
        public LineFormat(Color color, LineStyle lineStyle, Double lineWeight)
        {
            m_Color = color;
            m_LineStyle.Value = lineStyle;
            m_LineWeight = lineWeight;
        }

        /// <summary>
        /// Gets the color of the line.
        /// </summary>
        /// <value>The color of the line.</value>
        public Color Color
        {
            get { return m_Color; }
        }

        /// <summary>
        /// Gets the line style.
        /// </summary>
        /// <value>The line style.</value>
        public LineStyle LineStyle
        {
            get { return m_LineStyle.Value; }
        }
        
        /// <summary>
        /// Gets the weight of the line.
        /// </summary>
        /// <value>The weight of the line.</value>
        public Double LineWeight
        {
            get { return m_LineWeight; }
        }

        /// <summary>
        /// Determines if the specified line formats are of the same value.
        /// </summary>
        /// <param name="formatA">Line format <em>a</em> to compare.</param>
        /// <param name="formatB">Line format <em>b</em> to compare.</param>
        /// <returns>
        /// <value>true</value> if both line formats are of the same value; 
        /// otherwise <value>false</value>.
        /// </returns>
        public static Boolean Equals(LineFormat formatA, LineFormat formatB)
        {
            // Both arguments are required, and null throws instead of comparing.
            if (formatA == null) throw new ArgumentNullException("formatA");
            if (formatB == null) throw new ArgumentNullException("formatB");

            if (formatA.Color == formatB.Color &&
                 formatA.LineStyle == formatB.LineStyle &&
                 formatA.LineWeight == formatB.LineWeight)
            {
                return true;
            }

            return false;
        }

        #region ICmSerializable Members

        /// <summary>
        /// Reads the object's properties from the specified source.
        /// </summary>
        /// <param name="source">Serialization source.</param>
        public void ReadFrom(ICmSerializationSource source)
        {
            // Only the color is read here; weight and style come through the CmDataMember fields.
            int color;
            source.ReadInteger("Color", out color, true);
            // The integer is a full ARGB value, matching what WriteTo writes.
            this.m_Color = Color.FromArgb(color);
        }

        /// <summary>
        /// Write the object's properties to the specified target.
        /// </summary>
        /// <param name="target">Serialization target.</param>
        public void WriteTo(ICmSerializationTarget target)
        {
            // ToArgb keeps alpha, so the value round-trips through ReadFrom.
            target.WriteInteger("Color", this.Color.ToArgb());
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Returns a string that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder formatBuilder = new StringBuilder();
            formatBuilder.Append(SpreadsheetControlResources.LineFormat_Color_DisplayName);
            formatBuilder.Append(":");
            formatBuilder.Append(FormattedSerializationHelper.FormatColor(this.Color));

            formatBuilder.Append(", ");
            formatBuilder.Append(SpreadsheetControlResources.LineFormat_LineWeight_DisplayName);
            formatBuilder.Append(":");
            formatBuilder.Append(this.LineWeight.ToString(CultureInfo.CurrentCulture));

            formatBuilder.Append(", ");
            formatBuilder.Append(SpreadsheetControlResources.LineFormat_LineStyle_DisplayName);
            formatBuilder.Append(":");
            // The LineStyle type converter renders the style, so the text follows its display
            // conversion.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof (LineStyle));
            formatBuilder.Append(converter.ConvertToString(this.LineStyle));

            return formatBuilder.ToString();
        }

        #endregion
    }
}
