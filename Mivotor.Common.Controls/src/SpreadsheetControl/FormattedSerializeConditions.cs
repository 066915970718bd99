namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Contains string constants for setting Formatted Serialize conditions
    /// </summary>
    public class FormattedSerializeConditions
    {
        /// <summary>Cell formats serialization condition</summary>
        public const string SerializeCellFormatsCondition = "SerializeCellFormatsCondition";
    }
}
