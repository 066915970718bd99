/*
 * Maps each System.Drawing.KnownColor to a localized display name and back, using one string table
 * whose index is the numeric enum value. The table is built once by CreateLocalizedColorNameTable
 * when the static field is initialized; both public methods only read it afterwards.
 * TryGetLocalizedNameFromKnownColor is a direct array index, while
 * TryGetKnownColorFromLocalizedName is a linear search over the same array. Because both
 * directions use the same table, a name returned by the first method is found again by the second,
 * as long as no two colors share a localized name.
 */
using System;
using System.Drawing;

namespace Mivotor.Common.Controls.PlotControls
{
  /// <summary>
  /// Methods to convert known color to a localized string.
  /// </summary>
  public static class KnownColorConverter
  {
    /// <summary>
    /// Tries to get localized name from known color.
    /// </summary>
    /// <param name="knownColor">Color to convert.</param>
    /// <param name="name">Out parameter for result.</param>
    /// <returns>True if color name are localized.</returns>
    public static bool TryGetLocalizedNameFromKnownColor(KnownColor knownColor, 
                                                         out string name)
    {
      // Known colors up to KnownColor.MenuHighlight have a localized name.
      if (knownColor <= KnownColor.MenuHighlight)
      {
        // The enum value is used directly as the array index, so KnownColor.ActiveBorder (value 1)
        // reads names[1] and KnownColor.MenuHighlight (value 174) reads names[174], the last slot
        // of the 175-element table. This works only because CreateLocalizedColorNameTable stores
        // every entry at the slot equal to its enum value.
        name = localizedKnownColorNames[(int) knownColor];
        // We have localized realization.
        return true;
      }
      // The out parameter must be assigned on every path, so the failure path sets it to an empty
      // string rather than null. Callers should check the return value, since an empty name alone
      // does not tell them whether the lookup failed.
      name = string.Empty;
      // We havon't localized realization.
      return false;
    }
    /// <summary>
    /// Try to get known color from localized.
    /// </summary>
    /// <param name="name">Known color name.</param>
    /// <param name="knownColor">Out value for finded known color.</param>
    /// <returns>True if known color name finded.
    /// If not finded or specified name is
    /// wrong then returned white color.
    /// </returns>
    public static bool TryGetKnownColorFromLocalizedName(string name,
                                                         out KnownColor knownColor)
    {
      // A null or empty name skips the search entirely and goes to the fallback below. This keeps
      // name.Equals from being called on a null reference.
      if (null != name && 0 != name.Length)
      {
        // The search starts at 1 because slot 0 has no KnownColor and is left unset by
        // CreateLocalizedColorNameTable. The loop runs at most 174 comparisons per call. It stops
        // at the first match, so if two colors had the same localized text, the one with the lower
        // enum value would win.
        for (int i = 1; i < localizedKnownColorNames.Length; i++)
        {
          // The comparison ignores case and follows the current culture at call time, so "BLACK"
          // and "black" both match the stored name. The stored strings themselves were read only
          // once, when the table was built.
          if (name.Equals(localizedKnownColorNames[i],
                          StringComparison.CurrentCultureIgnoreCase))
          {
            // Casting the index back to KnownColor is valid because each slot index equals the
            // enum value of the color stored there. For example, a match in slot 1 returns
            // KnownColor.ActiveBorder.
            knownColor = (KnownColor)i;
            // Returning inside the loop skips the fallback assignment below, so knownColor holds
            // the matched value only when true is returned.
            return true;
          }
        }
      }
      // If do not found result return default known color.
      knownColor = KnownColor.White;
      // On failure knownColor is still set to KnownColor.White. Callers must use the return value
      // to tell a real match on the localized White name apart from a name that was not found,
      // since both leave knownColor equal to White.
      return false;
    }
    /// <summary>
    /// Create localized case insensitalized color names table.
    /// </summary>
    /// <returns>Localized case insensitalized color names table.</returns>
    private static string[] CreateLocalizedColorNameTable()
    {
      // 174 known colors + zero element.
      string[] names = new string[175];

      // Each assignment stores a name at the slot given by its enum value, so the order of these
      // lines does not affect the result. An entry for a new color can be added anywhere in the
      // list, as long as its enum value is below the array length of 175.
      names[(int) KnownColor.ActiveBorder] = ColorNameResources.ActiveBorder;
      names[(int) KnownColor.ActiveCaption] = ColorNameResources.ActiveCaption;
      names[(int) KnownColor.ActiveCaptionText] = ColorNameResources.ActiveCaptionText;
      names[(int) KnownColor.AppWorkspace] = ColorNameResources.AppWorkspace;
      // ButtonFace, ButtonHighlight and ButtonShadow are listed among the system colors for
      // readability. Their enum values are high, so they land near the end of the array rather
      // than beside ActiveBorder and the other system colors.
      names[(int) KnownColor.ButtonFace] = ColorNameResources.ButtonFace;
      names[(int) KnownColor.ButtonHighlight] = ColorNameResources.ButtonHighlight;
      names[(int) KnownColor.ButtonShadow] = ColorNameResources.ButtonShadow;
      names[(int) KnownColor.Control] = ColorNameResources.Control;
      names[(int) KnownColor.ControlDark] = ColorNameResources.ControlDark;
      names[(int) KnownColor.ControlDarkDark] = ColorNameResources.ControlDarkDark;
      names[(int) KnownColor.ControlLight] = ColorNameResources.ControlLight;
      names[(int) KnownColor.ControlLightLight] = ColorNameResources.ControlLightLight;
      names[(int) KnownColor.ControlText] = ColorNameResources.ControlText;
      names[(int) KnownColor.Desktop] = ColorNameResources.Desktop;
      // The two gradient caption colors are likewise high enum values. They occupy slots just
      // below MenuBar and MenuHighlight, not their alphabetical neighbours.
      names[(int) KnownColor.GradientActiveCaption] = ColorNameResources.GradientActiveCaption;
      names[(int) KnownColor.GradientInactiveCaption] = ColorNameResources.GradientInactiveCaption;
      names[(int) KnownColor.GrayText] = ColorNameResources.GrayText;
      names[(int) KnownColor.Highlight] = ColorNameResources.Highlight;
      names[(int) KnownColor.HighlightText] = ColorNameResources.HighlightText;
      names[(int) KnownColor.HotTrack] = ColorNameResources.HotTrack;
      names[(int) KnownColor.InactiveBorder] = ColorNameResources.InactiveBorder;
      names[(int) KnownColor.InactiveCaption] = ColorNameResources.InactiveCaption;
      names[(int) KnownColor.InactiveCaptionText] = ColorNameResources.InactiveCaptionText;
      names[(int) KnownColor.Info] = ColorNameResources.Info;
      names[(int) KnownColor.InfoText] = ColorNameResources.InfoText;
      names[(int) KnownColor.Menu] = ColorNameResources.Menu;
      // MenuBar and MenuHighlight fill the two highest slots. MenuHighlight, at value 174, sets
      // the upper bound used by TryGetLocalizedNameFromKnownColor and the array size of 175.
      names[(int) KnownColor.MenuBar] = ColorNameResources.MenuBar;
      names[(int) KnownColor.MenuHighlight] = ColorNameResources.MenuHighlight;
      names[(int) KnownColor.MenuText] = ColorNameResources.MenuText;
      names[(int) KnownColor.ScrollBar] = ColorNameResources.ScrollBar;
      names[(int) KnownColor.Window] = ColorNameResources.Window;
      names[(int) KnownColor.WindowFrame] = ColorNameResources.WindowFrame;
      names[(int) KnownColor.WindowText] = ColorNameResources.WindowText;
      // Transparent is included so that it can be named and parsed like any other color.
      // ChromeleonColorPicker builds its legacy group from a converter that also uses a
      // Transparent entry.
      names[(int) KnownColor.Transparent] = ColorNameResources.Transparent;
      names[(int) KnownColor.AliceBlue] = ColorNameResources.AliceBlue;
      names[(int) KnownColor.AntiqueWhite] = ColorNameResources.AntiqueWhite;
      names[(int) KnownColor.Aqua] = ColorNameResources.Aqua;
      names[(int) KnownColor.Aquamarine] = ColorNameResources.Aquamarine;
      names[(int) KnownColor.Azure] = ColorNameResources.Azure;
      names[(int) KnownColor.Beige] = ColorNameResources.Beige;
      names[(int) KnownColor.Bisque] = ColorNameResources.Bisque;
      // Black and the web colors that follow have consecutive enum values in alphabetical order.
      // The slots from here down to YellowGreen therefore form one contiguous run of the table.
      names[(int) KnownColor.Black] = ColorNameResources.Black;
      names[(int) KnownColor.BlanchedAlmond] = ColorNameResources.BlanchedAlmond;
      names[(int) KnownColor.Blue] = ColorNameResources.Blue;
      names[(int) KnownColor.BlueViolet] = ColorNameResources.BlueViolet;
      names[(int) KnownColor.Brown] = ColorNameResources.Brown;
      names[(int) KnownColor.BurlyWood] = ColorNameResources.BurlyWood;
      names[(int) KnownColor.CadetBlue] = ColorNameResources.CadetBlue;
      names[(int) KnownColor.Chartreuse] = ColorNameResources.Chartreuse;
      names[(int) KnownColor.Chocolate] = ColorNameResources.Chocolate;
      names[(int) KnownColor.Coral] = ColorNameResources.Coral;
      names[(int) KnownColor.CornflowerBlue] = ColorNameResources.CornflowerBlue;
      names[(int) KnownColor.Cornsilk] = ColorNameResources.Cornsilk;
      names[(int) KnownColor.Crimson] = ColorNameResources.Crimson;
      names[(int) KnownColor.Cyan] = ColorNameResources.Cyan;
      names[(int) KnownColor.DarkBlue] = ColorNameResources.DarkBlue;
      names[(int) KnownColor.DarkCyan] = ColorNameResources.DarkCyan;
      names[(int) KnownColor.DarkGoldenrod] = ColorNameResources.DarkGoldenrod;
      names[(int) KnownColor.DarkGray] = ColorNameResources.DarkGray;
      names[(int) KnownColor.DarkGreen] = ColorNameResources.DarkGreen;
      names[(int) KnownColor.DarkKhaki] = ColorNameResources.DarkKhaki;
      names[(int) KnownColor.DarkMagenta] = ColorNameResources.DarkMagenta;
      names[(int) KnownColor.DarkOliveGreen] = ColorNameResources.DarkOliveGreen;
      names[(int) KnownColor.DarkOrange] = ColorNameResources.DarkOrange;
      names[(int) KnownColor.DarkOrchid] = ColorNameResources.DarkOrchid;
      names[(int) KnownColor.DarkRed] = ColorNameResources.DarkRed;
      names[(int) KnownColor.DarkSalmon] = ColorNameResources.DarkSalmon;
      names[(int) KnownColor.DarkSeaGreen] = ColorNameResources.DarkSeaGreen;
      names[(int) KnownColor.DarkSlateBlue] = ColorNameResources.DarkSlateBlue;
      names[(int) KnownColor.DarkSlateGray] = ColorNameResources.DarkSlateGray;
      names[(int) KnownColor.DarkTurquoise] = ColorNameResources.DarkTurquoise;
      names[(int) KnownColor.DarkViolet] = ColorNameResources.DarkViolet;
      names[(int) KnownColor.DeepPink] = ColorNameResources.DeepPink;
      names[(int) KnownColor.DeepSkyBlue] = ColorNameResources.DeepSkyBlue;
      names[(int) KnownColor.DimGray] = ColorNameResources.DimGray;
      names[(int) KnownColor.DodgerBlue] = ColorNameResources.DodgerBlue;
      names[(int) KnownColor.Firebrick] = ColorNameResources.Firebrick;
      names[(int) KnownColor.FloralWhite] = ColorNameResources.FloralWhite;
      names[(int) KnownColor.ForestGreen] = ColorNameResources.ForestGreen;
      names[(int) KnownColor.Fuchsia] = ColorNameResources.Fuchsia;
      names[(int) KnownColor.Gainsboro] = ColorNameResources.Gainsboro;
      names[(int) KnownColor.GhostWhite] = ColorNameResources.GhostWhite;
      names[(int) KnownColor.Gold] = ColorNameResources.Gold;
      names[(int) KnownColor.Goldenrod] = ColorNameResources.Goldenrod;
      names[(int) KnownColor.Gray] = ColorNameResources.Gray;
      names[(int) KnownColor.Green] = ColorNameResources.Green;
      names[(int) KnownColor.GreenYellow] = ColorNameResources.GreenYellow;
      names[(int) KnownColor.Honeydew] = ColorNameResources.Honeydew;
      names[(int) KnownColor.HotPink] = ColorNameResources.HotPink;
      names[(int) KnownColor.IndianRed] = ColorNameResources.IndianRed;
      names[(int) KnownColor.Indigo] = ColorNameResources.Indigo;
      names[(int) KnownColor.Ivory] = ColorNameResources.Ivory;
      names[(int) KnownColor.Khaki] = ColorNameResources.Khaki;
      names[(int) KnownColor.Lavender] = ColorNameResources.Lavender;
      names[(int) KnownColor.LavenderBlush] = ColorNameResources.LavenderBlush;
      names[(int) KnownColor.LawnGreen] = ColorNameResources.LawnGreen;
      names[(int) KnownColor.LemonChiffon] = ColorNameResources.LemonChiffon;
      names[(int) KnownColor.LightBlue] = ColorNameResources.LightBlue;
      names[(int) KnownColor.LightCoral] = ColorNameResources.LightCoral;
      names[(int) KnownColor.LightCyan] = ColorNameResources.LightCyan;
      names[(int) KnownColor.LightGoldenrodYellow] = ColorNameResources.LightGoldenrodYellow;
      names[(int) KnownColor.LightGray] = ColorNameResources.LightGray;
      names[(int) KnownColor.LightGreen] = ColorNameResources.LightGreen;
      names[(int) KnownColor.LightPink] = ColorNameResources.LightPink;
      names[(int) KnownColor.LightSalmon] = ColorNameResources.LightSalmon;
      names[(int) KnownColor.LightSeaGreen] = ColorNameResources.LightSeaGreen;
      names[(int) KnownColor.LightSkyBlue] = ColorNameResources.LightSkyBlue;
      names[(int) KnownColor.LightSlateGray] = ColorNameResources.LightSlateGray;
      names[(int) KnownColor.LightSteelBlue] = ColorNameResources.LightSteelBlue;
      names[(int) KnownColor.LightYellow] = ColorNameResources.LightYellow;
      names[(int) KnownColor.Lime] = ColorNameResources.Lime;
      names[(int) KnownColor.LimeGreen] = ColorNameResources.LimeGreen;
      names[(int) KnownColor.Linen] = ColorNameResources.Linen;
      names[(int) KnownColor.Magenta] = ColorNameResources.Magenta;
      names[(int) KnownColor.Maroon] = ColorNameResources.Maroon;
      names[(int) KnownColor.MediumAquamarine] = ColorNameResources.MediumAquamarine;
      names[(int) KnownColor.MediumBlue] = ColorNameResources.MediumBlue;
      names[(int) KnownColor.MediumOrchid] = ColorNameResources.MediumOrchid;
      names[(int) KnownColor.MediumPurple] = ColorNameResources.MediumPurple;
      names[(int) KnownColor.MediumSeaGreen] = ColorNameResources.MediumSeaGreen;
      names[(int) KnownColor.MediumSlateBlue] = ColorNameResources.MediumSlateBlue;
      names[(int) KnownColor.MediumSpringGreen] = ColorNameResources.MediumSpringGreen;
      names[(int) KnownColor.MediumTurquoise] = ColorNameResources.MediumTurquoise;
      names[(int) KnownColor.MediumVioletRed] = ColorNameResources.MediumVioletRed;
      names[(int) KnownColor.MidnightBlue] = ColorNameResources.MidnightBlue;
      names[(int) KnownColor.MintCream] = ColorNameResources.MintCream;
      names[(int) KnownColor.MistyRose] = ColorNameResources.MistyRose;
      names[(int) KnownColor.Moccasin] = ColorNameResources.Moccasin;
      names[(int) KnownColor.NavajoWhite] = ColorNameResources.NavajoWhite;
      names[(int) KnownColor.Navy] = ColorNameResources.Navy;
      names[(int) KnownColor.OldLace] = ColorNameResources.OldLace;
      names[(int) KnownColor.Olive] = ColorNameResources.Olive;
      names[(int) KnownColor.OliveDrab] = ColorNameResources.OliveDrab;
      names[(int) KnownColor.Orange] = ColorNameResources.Orange;
      names[(int) KnownColor.OrangeRed] = ColorNameResources.OrangeRed;
      names[(int) KnownColor.Orchid] = ColorNameResources.Orchid;
      names[(int) KnownColor.PaleGoldenrod] = ColorNameResources.PaleGoldenrod;
      names[(int) KnownColor.PaleGreen] = ColorNameResources.PaleGreen;
      names[(int) KnownColor.PaleTurquoise] = ColorNameResources.PaleTurquoise;
      names[(int) KnownColor.PaleVioletRed] = ColorNameResources.PaleVioletRed;
      names[(int) KnownColor.PapayaWhip] = ColorNameResources.PapayaWhip;
      names[(int) KnownColor.PeachPuff] = ColorNameResources.PeachPuff;
      names[(int) KnownColor.Peru] = ColorNameResources.Peru;
      names[(int) KnownColor.Pink] = ColorNameResources.Pink;
      names[(int) KnownColor.Plum] = ColorNameResources.Plum;
      names[(int) KnownColor.PowderBlue] = ColorNameResources.PowderBlue;
      names[(int) KnownColor.Purple] = ColorNameResources.Purple;
      names[(int) KnownColor.Red] = ColorNameResources.Red;
      names[(int) KnownColor.RosyBrown] = ColorNameResources.RosyBrown;
      names[(int) KnownColor.RoyalBlue] = ColorNameResources.RoyalBlue;
      names[(int) KnownColor.SaddleBrown] = ColorNameResources.SaddleBrown;
      names[(int) KnownColor.Salmon] = ColorNameResources.Salmon;
      names[(int) KnownColor.SandyBrown] = ColorNameResources.SandyBrown;
      names[(int) KnownColor.SeaGreen] = ColorNameResources.SeaGreen;
      names[(int) KnownColor.SeaShell] = ColorNameResources.SeaShell;
      names[(int) KnownColor.Sienna] = ColorNameResources.Sienna;
      names[(int) KnownColor.Silver] = ColorNameResources.Silver;
      names[(int) KnownColor.SkyBlue] = ColorNameResources.SkyBlue;
      names[(int) KnownColor.SlateBlue] = ColorNameResources.SlateBlue;
      names[(int) KnownColor.SlateGray] = ColorNameResources.SlateGray;
      names[(int) KnownColor.Snow] = ColorNameResources.Snow;
      names[(int) KnownColor.SpringGreen] = ColorNameResources.SpringGreen;
      names[(int) KnownColor.SteelBlue] = ColorNameResources.SteelBlue;
      names[(int) KnownColor.Tan] = ColorNameResources.Tan;
      names[(int) KnownColor.Teal] = ColorNameResources.Teal;
      names[(int) KnownColor.Thistle] = ColorNameResources.Thistle;
      names[(int) KnownColor.Tomato] = ColorNameResources.Tomato;
      names[(int) KnownColor.Turquoise] = ColorNameResources.Turquoise;
      names[(int) KnownColor.Violet] = ColorNameResources.Violet;
      names[(int) KnownColor.Wheat] = ColorNameResources.Wheat;
      // White is also the value TryGetKnownColorFromLocalizedName reports on failure. Looking up
      // White's own localized name returns true, while an unknown name returns false with the same
      // out value.
      names[(int) KnownColor.White] = ColorNameResources.White;
      names[(int) KnownColor.WhiteSmoke] = ColorNameResources.WhiteSmoke;
      names[(int) KnownColor.Yellow] = ColorNameResources.Yellow;
      // YellowGreen ends the alphabetical run of web colors. Any KnownColor value that is left out
      // of this list keeps a null slot, so TryGetLocalizedNameFromKnownColor would return true
      // with a null name for it.
      names[(int) KnownColor.YellowGreen] = ColorNameResources.YellowGreen;

      // The filled array is returned to the static field initializer, which runs once before the
      // class is first used. The localized strings are read at that moment, so changing the UI
      // culture afterwards does not change the stored names, only the culture used in the
      // comparisons.
      return names;
    }
    /// <summary>
    /// Localized case insensitalized color names table.
    /// </summary>
    private static string[] localizedKnownColorNames = CreateLocalizedColorNameTable();
  }
}
