namespace Mivotor.Common.Controls
{
    using System.ComponentModel;

    using Mivotor.Common.Utilities;

    /// <summary>
    /// Defines the brush fill type options.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionConverter))]
    public enum BrushType
    {
        /// <summary>
        /// The unknown option.
        /// </summary>
        UnknownEnumValue,

        /// <summary>
        /// No fill.
        /// </summary>
        [ResourceDescription("BrushType_None", typeof (Properties.Resources))]
        None,

        /// <summary>
        /// Solid brush.
        /// </summary>
        [ResourceDescription("BrushType_Solid", typeof (Properties.Resources))]
        Solid,

        /// <summary>
        /// Gradient fill.
        /// </summary>
        [ResourceDescription("BrushType_Gradient", typeof (Properties.Resources))]
        Gradient
    }
}
