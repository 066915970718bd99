/*
 * Bit flags choosing which cell border edges to draw; each edge owns one bit, and Outside (0xF),
 * Inside (0x30) and All (0x3F) are their unions.
 */
using System;

namespace Mivotor.Common.Controls
{

      [Flags]
      public enum CellBorder
         {
         Top = 0x1,
         Bottom = 0x2,
         Left = 0x4,
         Right = 0x8,
         InsideHorizontal = 0x10,
         InsideVertical = 0x20,
         Outside = Top | Bottom | Left | Right,
         Inside = InsideHorizontal | InsideVertical,
         All = Top | Bottom | Left | Right | InsideHorizontal | InsideVertical
         }

}
