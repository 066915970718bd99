/*
 * Line styles for a cell border, with None as zero.
 */
using System;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Controls
{
   public enum CellBorderStyle
      {
      None = 0,
      Solid = 1,
      Dashed = 2,
      Dotted = 3,
      Double = 4
      }
}
