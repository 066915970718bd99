/*
 * A flag set choosing which colour groups a picker shows. Each base group is one bit, and each
 * default is a sum of distinct bits, so + acts as OR.
 */
using System;

namespace Mivotor.Common.Controls.PlotControls
{
  [Flags]
  public enum ChromeleonColorPickerGroups
  {
    None = 0,
    // 0000.0000.0000
    Theme = 1,
    // 0000.0000.0001
    Standard = 2,
    // 0000.0000.0010
    Recent = 4,
    // 0000.0000.0100
    Chromeleon6 = 8,
    // 0000.0000.1000
    Office2007Default = Theme + Standard + Recent,
    // 0000.0000.0111
    ChromeleonDefault = Recent + Chromeleon6,
    // 0000.0000.1100
  }
}
