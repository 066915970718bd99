/*
 * Maps fixed palettes of System.Drawing colors to display names and back, so a color can be shown
 * as a name and a typed name can be turned back into a color. Each static class holds two private
 * dictionaries. One maps colors to names and the other maps names to colors. Both are built once,
 * in the type initializer, from the same static color fields and ColorNameResources strings.
 * Office2007ColorConverter covers 10 standard colors plus 10 theme colors, each with five shades.
 * Chromeleon6ColorConverter covers 40 flat colors and exposes them as public fields. The only
 * operations are the Try lookups, which return false on a miss and leave any fallback to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace Mivotor.Common.Controls.PlotControls
{
   #region Office2007ColorConverter

   // If a color's RGB data is a named color it's converted to its name, otherwise it's RGB
   public static class Office2007ColorConverter
   {
      #region Public Methods

      // Dictionary<Color, ResourceName>
      // |
      // V
      // Used by converter when we have a color and need wants a string name
      private static Dictionary<Color, string> CreateColorNameDictionary()
      {
         // Collection-initializer entries go through Dictionary.Add, which throws
         // ArgumentException on a duplicate key. Every Color here must therefore differ from every
         // other one, or the type initializer fails and the class becomes unusable. The capacity
         // 70 equals the entry count: 10 standard colors plus 10 theme groups of 6 (base plus five
         // shades). Keys use Color equality, which compares the ARGB value and also whether the
         // color is a known or named color, not just RGB.
         Dictionary<Color, string> result = new Dictionary<Color, string>(70)
         {
            { stColor0, ColorNameResources.DarkRedStd },
            { stColor1, ColorNameResources.RedStd },
            { stColor2, ColorNameResources.OrangeStd },
            { stColor3, ColorNameResources.YellowStd },
            { stColor4, ColorNameResources.LightGreenStd },
            { stColor5, ColorNameResources.GreenStd },
            { stColor6, ColorNameResources.LightBlueStd },
            { stColor7, ColorNameResources.BlueStd },
            { stColor8, ColorNameResources.DarkBlueStd },
            { stColor9, ColorNameResources.PurpleStd },

            { thColor0, ColorNameResources.WhiteBkg1 },
            { thSub0Color0, ColorNameResources.WhiteBkg1Dark5 },
            { thSub0Color1, ColorNameResources.WhiteBkg1Dark15 },
            { thSub0Color2, ColorNameResources.WhiteBkg1Dark25 },
            { thSub0Color3, ColorNameResources.WhiteBkg1Dark35 },
            { thSub0Color4, ColorNameResources.WhiteBkg1Dark50 },

            { thColor1, ColorNameResources.Black1 },
            { thSub1Color0, ColorNameResources.Black1Light50 },
            { thSub1Color1, ColorNameResources.Black1Light35 },
            { thSub1Color2, ColorNameResources.Black1Light25 },
            { thSub1Color3, ColorNameResources.Black1Light15 },
            { thSub1Color4, ColorNameResources.Black1Light5 },

            { thColor2, ColorNameResources.WhiteBkg2 },
            { thSub2Color0, ColorNameResources.WhiteBkg2Dark5 },
            { thSub2Color1, ColorNameResources.WhiteBkg2Dark15 },
            { thSub2Color2, ColorNameResources.WhiteBkg2Dark25 },
            { thSub2Color3, ColorNameResources.WhiteBkg2Dark35 },
            { thSub2Color4, ColorNameResources.WhiteBkg2Dark50 },

            { thColor3, ColorNameResources.DarkBlue2 },
            { thSub3Color0, ColorNameResources.DarkBlue2Light80 },
            { thSub3Color1, ColorNameResources.DarkBlue2Light60 },
            { thSub3Color2, ColorNameResources.DarkBlue2Light40 },
            { thSub3Color3, ColorNameResources.DarkBlue2Dark25 },
            { thSub3Color4, ColorNameResources.DarkBlue2Dark50 },

            { thColor4, ColorNameResources.BlueGrayAccent1 },
            { thSub4Color0, ColorNameResources.BlueGrayAccent1Light80 },
            { thSub4Color1, ColorNameResources.BlueGrayAccent1Light60 },
            { thSub4Color2, ColorNameResources.BlueGrayAccent1Light40 },
            { thSub4Color3, ColorNameResources.BlueGrayAccent1Dark25 },
            { thSub4Color4, ColorNameResources.BlueGrayAccent1Dark50 },

            { thColor5, ColorNameResources.RedAccent2 },
            { thSub5Color0, ColorNameResources.RedAccent2Light80 },
            { thSub5Color1, ColorNameResources.RedAccent2Light60 },
            { thSub5Color2, ColorNameResources.RedAccent2Light40 },
            { thSub5Color3, ColorNameResources.RedAccent2Dark25 },
            { thSub5Color4, ColorNameResources.RedAccent2Dark50 },

            { thColor6, ColorNameResources.OliveGreenAccent3 },
            { thSub6Color0, ColorNameResources.OliveGreenAccent3Light80 },
            { thSub6Color1, ColorNameResources.OliveGreenAccent3Light60 },
            { thSub6Color2, ColorNameResources.OliveGreenAccent3Light40 },
            { thSub6Color3, ColorNameResources.OliveGreenAccent3Dark25 },
            { thSub6Color4, ColorNameResources.OliveGreenAccent3Dark50 },

            { thColor7, ColorNameResources.PurpleAccent4 },
            { thSub7Color0, ColorNameResources.PurpleAccent4Light80 },
            { thSub7Color1, ColorNameResources.PurpleAccent4Light60 },
            { thSub7Color2, ColorNameResources.PurpleAccent4Light40 },
            { thSub7Color3, ColorNameResources.PurpleAccent4Dark25 },
            { thSub7Color4, ColorNameResources.PurpleAccent4Dark50 },

            { thColor8, ColorNameResources.AquaAccent5 },
            { thSub8Color0, ColorNameResources.AquaAccent5Light80 },
            { thSub8Color1, ColorNameResources.AquaAccent5Light60 },
            { thSub8Color2, ColorNameResources.AquaAccent5Light40 },
            { thSub8Color3, ColorNameResources.AquaAccent5Dark25 },
            { thSub8Color4, ColorNameResources.AquaAccent5Dark50 },

            { thColor9, ColorNameResources.OrangeAccent6 },
            { thSub9Color0, ColorNameResources.OrangeAccent6Light80 },
            { thSub9Color1, ColorNameResources.OrangeAccent6Light60 },
            { thSub9Color2, ColorNameResources.OrangeAccent6Light40 },
            { thSub9Color3, ColorNameResources.OrangeAccent6Dark25 },
            { thSub9Color4, ColorNameResources.OrangeAccent6Dark50 },
         };

         // A new dictionary is returned on each call, but the only caller is the static field
         // initializer, so this runs once per type.
         return result;
      }

      // Dictionary<ResourceName, Color>
      // |
      // V
      // Used by converter when we have a string and need the parser to give us the a color
      private static Dictionary<string, Color> CreateNameColorDictionary()
      {
         // Built from the same pairs as the color-to-name table, reversed; any entry added or
         // removed there must be mirrored here, or one direction will miss it.
         // StringComparer.CurrentCultureIgnoreCase makes lookups ignore case under the culture
         // current when this runs. Two resource strings that are equal ignoring case would make
         // Add throw during type initialization.
         Dictionary<string, Color> result = new Dictionary<string, Color>(70, StringComparer.CurrentCultureIgnoreCase)
         {
            { ColorNameResources.DarkRedStd, stColor0 },
            { ColorNameResources.RedStd, stColor1 },
            { ColorNameResources.OrangeStd, stColor2 },
            { ColorNameResources.YellowStd, stColor3 },
            { ColorNameResources.LightGreenStd, stColor4 },
            { ColorNameResources.GreenStd, stColor5 },
            { ColorNameResources.LightBlueStd, stColor6 },
            { ColorNameResources.BlueStd, stColor7 },
            { ColorNameResources.DarkBlueStd, stColor8 },
            { ColorNameResources.PurpleStd, stColor9 },

            { ColorNameResources.WhiteBkg1, thColor0 },
            { ColorNameResources.WhiteBkg1Dark5, thSub0Color0 },
            { ColorNameResources.WhiteBkg1Dark15, thSub0Color1 },
            { ColorNameResources.WhiteBkg1Dark25, thSub0Color2 },
            { ColorNameResources.WhiteBkg1Dark35, thSub0Color3 },
            { ColorNameResources.WhiteBkg1Dark50, thSub0Color4 },

            { ColorNameResources.Black1, thColor1 },
            { ColorNameResources.Black1Light50, thSub1Color0 },
            { ColorNameResources.Black1Light35, thSub1Color1 },
            { ColorNameResources.Black1Light25, thSub1Color2 },
            { ColorNameResources.Black1Light15, thSub1Color3 },
            { ColorNameResources.Black1Light5, thSub1Color4 },

            { ColorNameResources.WhiteBkg2, thColor2 },
            { ColorNameResources.WhiteBkg2Dark5, thSub2Color0 },
            { ColorNameResources.WhiteBkg2Dark15, thSub2Color1 },
            { ColorNameResources.WhiteBkg2Dark25, thSub2Color2 },
            { ColorNameResources.WhiteBkg2Dark35, thSub2Color3 },
            { ColorNameResources.WhiteBkg2Dark50, thSub2Color4 },

            { ColorNameResources.DarkBlue2, thColor3 },
            { ColorNameResources.DarkBlue2Light80, thSub3Color0 },
            { ColorNameResources.DarkBlue2Light60, thSub3Color1 },
            { ColorNameResources.DarkBlue2Light40, thSub3Color2 },
            { ColorNameResources.DarkBlue2Dark25, thSub3Color3 },
            { ColorNameResources.DarkBlue2Dark50, thSub3Color4 },

            { ColorNameResources.BlueGrayAccent1, thColor4 },
            { ColorNameResources.BlueGrayAccent1Light80, thSub4Color0 },
            { ColorNameResources.BlueGrayAccent1Light60, thSub4Color1 },
            { ColorNameResources.BlueGrayAccent1Light40, thSub4Color2 },
            { ColorNameResources.BlueGrayAccent1Dark25, thSub4Color3 },
            { ColorNameResources.BlueGrayAccent1Dark50, thSub4Color4 },

            { ColorNameResources.RedAccent2, thColor5 },
            { ColorNameResources.RedAccent2Light80, thSub5Color0 },
            { ColorNameResources.RedAccent2Light60, thSub5Color1 },
            { ColorNameResources.RedAccent2Light40, thSub5Color2 },
            { ColorNameResources.RedAccent2Dark25, thSub5Color3 },
            { ColorNameResources.RedAccent2Dark50, thSub5Color4 },

            { ColorNameResources.OliveGreenAccent3, thColor6 },
            { ColorNameResources.OliveGreenAccent3Light80, thSub6Color0 },
            { ColorNameResources.OliveGreenAccent3Light60, thSub6Color1 },
            { ColorNameResources.OliveGreenAccent3Light40, thSub6Color2 },
            { ColorNameResources.OliveGreenAccent3Dark25, thSub6Color3 },
            { ColorNameResources.OliveGreenAccent3Dark50, thSub6Color4 },

            { ColorNameResources.PurpleAccent4, thColor7 },
            { ColorNameResources.PurpleAccent4Light80, thSub7Color0 },
            { ColorNameResources.PurpleAccent4Light60, thSub7Color1 },
            { ColorNameResources.PurpleAccent4Light40, thSub7Color2 },
            { ColorNameResources.PurpleAccent4Dark25, thSub7Color3 },
            { ColorNameResources.PurpleAccent4Dark50, thSub7Color4 },

            { ColorNameResources.AquaAccent5, thColor8 },
            { ColorNameResources.AquaAccent5Light80, thSub8Color0 },
            { ColorNameResources.AquaAccent5Light60, thSub8Color1 },
            { ColorNameResources.AquaAccent5Light40, thSub8Color2 },
            { ColorNameResources.AquaAccent5Dark25, thSub8Color3 },
            { ColorNameResources.AquaAccent5Dark50, thSub8Color4 },

            { ColorNameResources.OrangeAccent6, thColor9 },
            { ColorNameResources.OrangeAccent6Light80, thSub9Color0 },
            { ColorNameResources.OrangeAccent6Light60, thSub9Color1 },
            { ColorNameResources.OrangeAccent6Light40, thSub9Color2 },
            { ColorNameResources.OrangeAccent6Dark25, thSub9Color3 },
            { ColorNameResources.OrangeAccent6Dark50, thSub9Color4 },
         };

         // The resource strings are read once here, so the keys keep whatever text
         // ColorNameResources returned when the type was first used.
         return result;
      }

      /// <summary>
      /// Looks the color up in s_ColorNameDictionary, so the match is by Color equality rather than
      /// bare RGB. Color.FromArgb(253, 2, 0) matches stColor1 and yields the RedStd name. A color
      /// of the same RGB that came from a KnownColor would not match. On a miss it returns false
      /// and name is null.
      /// </summary>
      public static bool TryGetLocalizedNameFromColor(Color color, out string name)
      {
         return s_ColorNameDictionary.TryGetValue(color, out name);
      }

      /// <summary>
      /// A null name makes Dictionary.TryGetValue throw ArgumentNullException rather than return
      /// false. Case differences are ignored by the dictionary's comparer. On a miss it returns
      /// false and color is default(Color), which is Color.Empty.
      /// </summary>
      public static bool TryGetColorFromLocalizedName(string name, out Color color)
      {
         return s_NameColorDictionary.TryGetValue(name, out color);
      }

      #endregion Public Methods

      #region Private Data

      // Theme Colors
      private static readonly Color thColor0 = Color.White;
      /// <summary>
      /// Like thColor0, this is a known color (Color.White / Color.Black), not a FromArgb value. A
      /// lookup by color therefore only finds these two names for Color.White or Color.Black
      /// themselves, not for FromArgb(255, 255, 255) or FromArgb(0, 0, 0).
      /// </summary>
      private static readonly Color thColor1 = Color.Black;
      /// <summary>
      /// FromArgb with three arguments sets alpha to 255, so this and the remaining theme bases are
      /// fully opaque, unnamed colors that match any FromArgb color with the same RGB.
      /// </summary>
      private static readonly Color thColor2 = Color.FromArgb(237, 233, 229);
      private static readonly Color thColor3 = Color.FromArgb(30, 75, 120);
      private static readonly Color thColor4 = Color.FromArgb(78, 131, 185);
      private static readonly Color thColor5 = Color.FromArgb(190, 83, 75);
      private static readonly Color thColor6 = Color.FromArgb(154, 187, 88);
      private static readonly Color thColor7 = Color.FromArgb(127, 102, 160);
      private static readonly Color thColor8 = Color.FromArgb(77, 171, 200);
      private static readonly Color thColor9 = Color.FromArgb(245, 154, 64);

      // Theme Colors - White, Background 1
      private static readonly Color thSub0Color0 = Color.FromArgb(239, 239, 239);
      /// <summary>
      /// The dictionaries map Sub0Color0 through Sub0Color4 to the WhiteBkg1 Dark5, Dark15, Dark25,
      /// Dark35 and Dark50 names in that order. Index 0 is the shade nearest the base, and each
      /// step gets darker.
      /// </summary>
      private static readonly Color thSub0Color1 = Color.FromArgb(214, 214, 214);  // 15% Darker
      private static readonly Color thSub0Color2 = Color.FromArgb(189, 189, 189);  // 25% 
      private static readonly Color thSub0Color3 = Color.FromArgb(165, 165, 165);  // 35%
      private static readonly Color thSub0Color4 = Color.FromArgb(133, 133, 133);

      // Theme Colors - Black, Text 1
      private static readonly Color thSub1Color0 = Color.FromArgb(123, 123, 123);  // 50% Lighter
      /// <summary>
      /// In this group the order runs the other way: the dictionaries map Sub1Color0 to
      /// Black1Light50 and Sub1Color4 to Black1Light5. Index 0 is the lightest, and the shades
      /// approach black.
      /// </summary>
      private static readonly Color thSub1Color1 = Color.FromArgb(91, 91, 91);   // 35%
      private static readonly Color thSub1Color2 = Color.FromArgb(58, 58, 58);   // 25%
      private static readonly Color thSub1Color3 = Color.FromArgb(42, 42, 42);   // 15%
      private static readonly Color thSub1Color4 = Color.FromArgb(9, 9, 9);

      // Theme Colors - White, Background 2
      private static readonly Color thSub2Color0 = Color.FromArgb(222, 215, 198);  // Dark 5
      /// <summary>
      /// Same Dark5 to Dark50 order as the first background group, here keyed to the WhiteBkg2
      /// names.
      /// </summary>
      private static readonly Color thSub2Color1 = Color.FromArgb(198, 190, 148);  //15%
      private static readonly Color thSub2Color2 = Color.FromArgb(148, 142, 82);   //25%
      private static readonly Color thSub2Color3 = Color.FromArgb(74, 69, 41);   //35%
      private static readonly Color thSub2Color4 = Color.FromArgb(24, 28, 16);

      // Theme Colors - Blue 2
      private static readonly Color thSub3Color0 = Color.FromArgb(206, 223, 239);   // Light 80
      /// <summary>
      /// For this and every later accent group, the dictionaries map Color0, Color1 and Color2 to
      /// Light80, Light60 and Light40, and Color3 and Color4 to Dark25 and Dark50. So index 0 is
      /// the palest and index 4 the darkest.
      /// </summary>
      private static readonly Color thSub3Color1 = Color.FromArgb(140, 182, 222);   // Light 60
      private static readonly Color thSub3Color2 = Color.FromArgb(90, 142, 206);   // Light 40
      /// <summary>
      /// Unlabelled here but mapped to DarkBlue2Dark25 in both dictionaries; the Color3 field of
      /// each later accent group is likewise its Dark25 shade.
      /// </summary>
      private static readonly Color thSub3Color3 = Color.FromArgb(24, 60, 90);
      private static readonly Color thSub3Color4 = Color.FromArgb(16, 36, 66);    // Dark 50

      // Theme Colors - Blue Gray, Accent 1
      private static readonly Color thSub4Color0 = Color.FromArgb(214, 223, 239);   // Light 80
      private static readonly Color thSub4Color1 = Color.FromArgb(189, 207, 222);   // Light 60
      private static readonly Color thSub4Color2 = Color.FromArgb(148, 182, 214);   // Light 40
      /// <summary>
      /// Each shade must stay distinct from every other color in this class, including other
      /// groups' shades. All colors share one dictionary, where a repeated value makes Add throw.
      /// </summary>
      private static readonly Color thSub4Color3 = Color.FromArgb(57, 93, 140);
      private static readonly Color thSub4Color4 = Color.FromArgb(41, 60, 90);     // Dark 50

      // Theme Colors - Red, Accent 2
      private static readonly Color thSub5Color0 = Color.FromArgb(239, 223, 222);   // Light 80
      private static readonly Color thSub5Color1 = Color.FromArgb(231, 182, 181);   // Light 60
      private static readonly Color thSub5Color2 = Color.FromArgb(214, 150, 148);   // Light 40
      private static readonly Color thSub5Color3 = Color.FromArgb(148, 52, 49);
      private static readonly Color thSub5Color4 = Color.FromArgb(99, 36, 33);     // Dark 50

      // Theme Colors - Olive Green, Accent 3
      private static readonly Color thSub6Color0 = Color.FromArgb(239, 239, 222);   // Light 80
      private static readonly Color thSub6Color1 = Color.FromArgb(214, 231, 181);   // Light 60
      private static readonly Color thSub6Color2 = Color.FromArgb(198, 215, 156);   // Light 40
      private static readonly Color thSub6Color3 = Color.FromArgb(115, 150, 57);
      private static readonly Color thSub6Color4 = Color.FromArgb(82, 101, 41);    // Dark 50

      // Theme Colors - Purple, Accent 4
      private static readonly Color thSub7Color0 = Color.FromArgb(231, 223, 239);   // Light 80
      private static readonly Color thSub7Color1 = Color.FromArgb(198, 199, 214);   // Light 60
      private static readonly Color thSub7Color2 = Color.FromArgb(181, 166, 198);   // Light 40
      private static readonly Color thSub7Color3 = Color.FromArgb(90, 77, 123);
      private static readonly Color thSub7Color4 = Color.FromArgb(57, 52, 74);     // Dark 50

      // Theme Colors - Aqua, Accent 5
      private static readonly Color thSub8Color0 = Color.FromArgb(214, 239, 247);   // Light 80
      private static readonly Color thSub8Color1 = Color.FromArgb(181, 223, 231);   // Light 60
      private static readonly Color thSub8Color2 = Color.FromArgb(148, 207, 222);   // Light 40
      private static readonly Color thSub8Color3 = Color.FromArgb(49, 134, 156);
      private static readonly Color thSub8Color4 = Color.FromArgb(24, 93, 107);    // Dark 50

      // Theme Colors - Orange, Accent 6
      private static readonly Color thSub9Color0 = Color.FromArgb(247, 231, 214);   // Light 80
      /// <summary>
      /// The red component is 255, the top of the byte range FromArgb accepts; any component
      /// outside 0 to 255 makes FromArgb throw ArgumentException during type initialization.
      /// </summary>
      private static readonly Color thSub9Color1 = Color.FromArgb(255, 215, 181);   // Light 60
      private static readonly Color thSub9Color2 = Color.FromArgb(247, 190, 140);   // Light 40
      private static readonly Color thSub9Color3 = Color.FromArgb(231, 109, 8);
      private static readonly Color thSub9Color4 = Color.FromArgb(156, 77, 8);    // Dark 50

      // Standard Colors
      private static readonly Color stColor0 = Color.FromArgb(192, 3, 0);
      /// <summary>
      /// Standard colors share the same dictionary as the theme colors. For example, stColor1 (253,
      /// 2, 0) is a different key from a pure FromArgb(255, 0, 0), so only an exact RGB match
      /// yields RedStd.
      /// </summary>
      private static readonly Color stColor1 = Color.FromArgb(253, 2, 0);
      private static readonly Color stColor2 = Color.FromArgb(254, 192, 0);
      private static readonly Color stColor3 = Color.FromArgb(253, 255, 0);
      private static readonly Color stColor4 = Color.FromArgb(148, 205, 82);
      private static readonly Color stColor5 = Color.FromArgb(1, 178, 75);
      private static readonly Color stColor6 = Color.FromArgb(0, 177, 239);
      private static readonly Color stColor7 = Color.FromArgb(2, 112, 191);
      private static readonly Color stColor8 = Color.FromArgb(0, 36, 89);
      private static readonly Color stColor9 = Color.FromArgb(113, 51, 154);

      /// <summary>
      /// Static fields initialize in declaration order, so these two must stay below all the color
      /// fields. If they were moved above, the builders would read every color as default(Color).
      /// The repeated key would then make Add throw and the type would fail to initialize.
      /// </summary>
      private static Dictionary<Color, string> s_ColorNameDictionary = CreateColorNameDictionary();
      /// <summary>
      /// After initialization, the shown code only reads the two dictionaries through TryGetValue
      /// and never writes them again.
      /// </summary>
      private static Dictionary<string, Color> s_NameColorDictionary = CreateNameColorDictionary();

      #endregion Private Data
   }

   #endregion Office2007ColorConverter

   #region Chromeleon6ColorConverter
   // If a color's RGB data is a named color it's converted to its name, otherwise it's RGB
   public static class Chromeleon6ColorConverter
   {
      // Dictionary<Color, ResourceName>
      // |  
      // V
      // Used by converter when we have a color and need wants a string name
      private static Dictionary<Color, string> CreateColorNameDictionary()
      {
         // Capacity 40 equals the entry count. As with the other palette, every color must be
         // distinct under Color equality, or Add throws during type initialization. Transparent is
         // included, so a fully transparent Color.Transparent can be named too.
         Dictionary<Color, string> result = new Dictionary<Color, string>(40)
         {
            { Black, ColorNameResources.Black },
            { Maroon, ColorNameResources.Maroon },
            { Red, ColorNameResources.Red },
            { LightRed, ColorNameResources.LightRed },
            { Rose, ColorNameResources.Rose },
            { Brown, ColorNameResources.Brown },
            { Orange, ColorNameResources.Orange },
            { Gold, ColorNameResources.Gold },
            { Yellow, ColorNameResources.Yellow },
            { LightYellow, ColorNameResources.LightYellow },
            { DarkGreen, ColorNameResources.DarkGreen },
            { Green, ColorNameResources.Green },
            { Lime, ColorNameResources.Lime },
            { GreenYellow, ColorNameResources.GreenYellow },
            { LightGreen, ColorNameResources.LightGreen },
            { Olive, ColorNameResources.Olive },
            { Teal, ColorNameResources.Teal },
            { DarkCyan, ColorNameResources.DarkCyan },
            { Cyan, ColorNameResources.Cyan },
            { LightCyan, ColorNameResources.LightCyan },
            { Navy, ColorNameResources.Navy },
            { Blue, ColorNameResources.Blue },
            { LightBlue, ColorNameResources.LightBlue },
            { VeryLightBlue, ColorNameResources.VeryLightBlue },
            { LightPurpleBlue, ColorNameResources.LightPurpleBlue },
            { Purple, ColorNameResources.Purple },
            { RedPurple, ColorNameResources.RedPurple },
            { Magenta, ColorNameResources.Magenta },
            { LightMagenta, ColorNameResources.LightMagenta },
            { Lavender, ColorNameResources.Lavender },
            { DarkGray, ColorNameResources.DarkGray },
            { Gray, ColorNameResources.Gray },
            { MediumGray, ColorNameResources.MediumGray },
            { Silver, ColorNameResources.Silver },
            { White, ColorNameResources.White },
            { ArmyOlive, ColorNameResources.ArmyOlive },
            { PowderBlue, ColorNameResources.PowderBlue },
            { EggshellWhite, ColorNameResources.EggshellWhite },
            { MediumGrayOS, ColorNameResources.MediumGrayOS },
            { Transparent, ColorNameResources.Transparent },
         };
         // Called once, from the s_ColorNameDictionary initializer.
         return result;
      }

      // Dictionary<ResourceName, Color>
      // |
      // V
      // Used by converter when we have a string and need the parser to give us the a color
      private static Dictionary<string, Color> CreateNameColorDictionary()
      {
         // The reverse of the table above, with the same 40 pairs. Any palette change must be made
         // in both builders so the two directions stay consistent. Names match case-insensitively
         // under the culture current when the type initializer runs.
         Dictionary<string, Color> result = new Dictionary<string, Color>(40, StringComparer.CurrentCultureIgnoreCase)
         {
            { ColorNameResources.Black, Black },
            { ColorNameResources.Maroon, Maroon },
            { ColorNameResources.Red, Red },
            { ColorNameResources.LightRed, LightRed },
            { ColorNameResources.Rose, Rose },
            { ColorNameResources.Brown, Brown },
            { ColorNameResources.Orange, Orange },
            { ColorNameResources.Gold, Gold },
            { ColorNameResources.Yellow, Yellow },
            { ColorNameResources.LightYellow, LightYellow },
            { ColorNameResources.DarkGreen, DarkGreen },
            { ColorNameResources.Green, Green },
            { ColorNameResources.Lime, Lime },
            { ColorNameResources.GreenYellow, GreenYellow },
            { ColorNameResources.LightGreen, LightGreen },
            { ColorNameResources.Olive, Olive },
            { ColorNameResources.Teal, Teal },
            { ColorNameResources.DarkCyan, DarkCyan },
            { ColorNameResources.Cyan, Cyan },
            { ColorNameResources.LightCyan, LightCyan },
            { ColorNameResources.Navy, Navy },
            { ColorNameResources.Blue, Blue },
            { ColorNameResources.LightBlue, LightBlue },
            { ColorNameResources.VeryLightBlue, VeryLightBlue },
            { ColorNameResources.LightPurpleBlue, LightPurpleBlue },
            { ColorNameResources.Purple, Purple },
            { ColorNameResources.RedPurple, RedPurple },
            { ColorNameResources.Magenta, Magenta },
            { ColorNameResources.LightMagenta, LightMagenta },
            { ColorNameResources.Lavender, Lavender },
            { ColorNameResources.DarkGray, DarkGray },
            { ColorNameResources.Gray, Gray },
            { ColorNameResources.MediumGray, MediumGray },
            { ColorNameResources.Silver, Silver },
            { ColorNameResources.White,  White },
            { ColorNameResources.ArmyOlive, ArmyOlive },
            { ColorNameResources.PowderBlue, PowderBlue },
            { ColorNameResources.EggshellWhite, EggshellWhite },
            { ColorNameResources.MediumGrayOS, MediumGrayOS },
            { ColorNameResources.Transparent, Transparent },
         };
         return result;
      }

      #region Public Methods
      /// <summary>
      /// Matches by Color equality. Color.FromArgb(255, 0, 0), or the Red field itself, returns the
      /// Red name. The known color Color.Red does not match even though its RGB is the same. On a
      /// miss it returns false and name is null.
      /// </summary>
      public static bool TryGetLocalizedNameFromColor(Color color, out string name)
      {
         return s_ColorNameDictionary.TryGetValue(color, out name);         
      }

      /// <summary>
      /// Passing null throws ArgumentNullException from the dictionary. An unknown name returns
      /// false with color set to Color.Empty, so callers must check the result before using the
      /// color.
      /// </summary>
      public static bool TryGetColorFromLocalizedName(string name, out Color color)
      {
         return s_NameColorDictionary.TryGetValue(name, out color);
      }
      #endregion Public Methods

      #region Private Data

      /// <summary>
      /// These fields are public, so callers can use the exact Color instances that the lookups
      /// recognise. Black is built with FromArgb and not Color.Black, so it only equals other
      /// FromArgb(0, 0, 0) colors.
      /// </summary>
      public static readonly Color Black = Color.FromArgb(0, 0, 0);
      public static readonly Color Maroon = Color.FromArgb(128, 0, 0);
      public static readonly Color Red = Color.FromArgb(255, 0, 0);
      /// <summary>
      /// All these palette colors use three-argument FromArgb, so alpha is 255, and a lookup needs
      /// the same RGB with full opacity.
      /// </summary>
      public static readonly Color LightRed = Color.FromArgb(255, 102, 102);
      public static readonly Color Rose = Color.FromArgb(255, 204, 204);

      public static readonly Color Brown = Color.FromArgb(153, 51, 0);
      public static readonly Color Orange = Color.FromArgb(255, 102, 0);
      public static readonly Color Gold = Color.FromArgb(255, 204, 0);
      public static readonly Color Yellow = Color.FromArgb(255, 255, 0);
      public static readonly Color LightYellow = Color.FromArgb(255, 255, 192);

      public static readonly Color DarkGreen = Color.FromArgb(0, 102, 0);
      public static readonly Color Green = Color.FromArgb(0, 128, 0);
      public static readonly Color Lime = Color.FromArgb(0, 255, 0);
      public static readonly Color GreenYellow = Color.FromArgb(204, 255, 0);
      public static readonly Color LightGreen = Color.FromArgb(204, 255, 204);

      public static readonly Color Olive = Color.FromArgb(128, 128, 0);
      public static readonly Color Teal = Color.FromArgb(0, 128, 128);
      public static readonly Color DarkCyan = Color.FromArgb(102, 204, 204);
      public static readonly Color Cyan = Color.FromArgb(0, 255, 255);
      public static readonly Color LightCyan = Color.FromArgb(204, 255, 255);

      public static readonly Color Navy = Color.FromArgb(0, 0, 128);
      public static readonly Color Blue = Color.FromArgb(0, 0, 255);
      /// <summary>
      /// Each RGB triple must be unique within this class, since all share one color-keyed
      /// dictionary. For example, LightBlue (0, 102, 255) and Blue (0, 0, 255) differ only in
      /// green.
      /// </summary>
      public static readonly Color LightBlue = Color.FromArgb(0, 102, 255);
      public static readonly Color VeryLightBlue = Color.FromArgb(51, 204, 255);
      public static readonly Color LightPurpleBlue = Color.FromArgb(204, 204, 255);

      public static readonly Color Purple = Color.FromArgb(128, 0, 128);
      public static readonly Color RedPurple = Color.FromArgb(204, 0, 255);
      public static readonly Color Magenta = Color.FromArgb(255, 0, 255);
      public static readonly Color LightMagenta = Color.FromArgb(225, 153, 255);
      public static readonly Color Lavender = Color.FromArgb(204, 153, 255);

      public static readonly Color DarkGray = Color.FromArgb(51, 51, 51);
      public static readonly Color Gray = Color.FromArgb(128, 128, 128);
      public static readonly Color MediumGray = Color.FromArgb(153, 153, 153);
      public static readonly Color Silver = Color.FromArgb(192, 192, 192);
      /// <summary>
      /// Opaque FromArgb white. It is not equal to Color.White, which is the base of the Office2007
      /// theme palette, so the two classes name white only for differently built colors.
      /// </summary>
      public static readonly Color White = Color.FromArgb(255, 255, 255);

      public static readonly Color ArmyOlive = Color.FromArgb(192, 220, 192);
      public static readonly Color PowderBlue = Color.FromArgb(166, 202, 240);
      public static readonly Color EggshellWhite = Color.FromArgb(255, 251, 240);
      /// <summary>
      /// MediumGrayOS (160, 160, 164) and MediumGray (153, 153, 153) are separate keys; a gray must
      /// match one exactly to get a name.
      /// </summary>
      public static readonly Color MediumGrayOS = Color.FromArgb(160, 160, 164);
      
      /// <summary>
      /// Unlike every other field here, this is the known color Color.Transparent. A lookup only
      /// names Color.Transparent itself, and FromArgb(0, 255, 255, 255), with the same ARGB value,
      /// gets no name.
      /// </summary>
      public static readonly Color Transparent = Color.Transparent;

      /// <summary>
      /// Declaration order matters here too: these initializers run after every color field above,
      /// so the builders see the final colors instead of default(Color).
      /// </summary>
      private static Dictionary<Color, string> s_ColorNameDictionary = CreateColorNameDictionary();
      /// <summary>
      /// Both tables are built in the same type initializer, so either lookup method triggers
      /// construction of both before it returns.
      /// </summary>
      private static Dictionary<string, Color> s_NameColorDictionary = CreateNameColorDictionary();
      #endregion Private Data
   }
   #endregion Chromeleon6ColorConverter
}
