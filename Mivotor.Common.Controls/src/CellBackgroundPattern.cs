/*
 * Names the background patterns a cell can have: none, a solid fill, five dot densities from dense
 * to ultra-light, and directional hatches, most with a thick variant.
 */
namespace Mivotor.Common.Controls
{
    public enum CellBackgroundPattern
    {
        None,
        Fill,
        DottedDense,
        DottedMedium,
        DottedLight,
        DottedVeryLight,
        DottedUltraLight,
        HatchedHorizontal,
        HatchedHorizontalThick,
        HatchedVertical,
        HatchedVerticalThick,
        HatchedForeward,
        HatchedForewardThick,
        HatchedBackward,
        HatchedBackwardThick,
        HatchedCross,
        HatchedDiagonalCross
    }
}
