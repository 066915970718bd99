namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Defines how a button is displayed.
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// The button shows text.
        /// </summary>
        Text,

        /// <summary>
        /// The button shows an icon.
        /// </summary>
        Icon
    }
}
