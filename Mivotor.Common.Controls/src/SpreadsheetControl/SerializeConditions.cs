namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Contains string constants for setting Serialize conditions
    /// </summary>
    public class SerializeConditions
    {
        /// <summary>Clipboard serialization condition</summary>
        public const string ClipboardSerializationCondition = "ClipboardSerializationCondition";
    }
}
