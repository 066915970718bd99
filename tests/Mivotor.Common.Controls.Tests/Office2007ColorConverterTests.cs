/*
 * Tests colour naming. Palette and known colours convert to localized names and back, and unknown
 * names or values return false with a default out value. The colour text converter round-trips
 * names and RGB with alpha, and the TypeConverter registered for the colour wrapper type writes
 * and reads the same text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using Mivotor.Common.Controls.PlotControls;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Colours named in the user language (Office 2007 palette, Chromeleon 6 palette, known
	/// colours) and the colour text that pickers and grid cells read back.
	/// </summary>
	public class Office2007ColorConverterTests
	{
		[Fact]
		public void PaletteAndKnownColourNamesRoundTrip()
		{
			string name;
			Color color;
			// The palette entry is found by its exact value, and its name maps back to the same
			// colour.
			Assert.True(Office2007ColorConverter.TryGetLocalizedNameFromColor(Color.FromArgb(192, 3, 0), out name));
			Assert.True(Office2007ColorConverter.TryGetColorFromLocalizedName(name, out color));
			Assert.Equal(Color.FromArgb(192, 3, 0), color);

			Assert.True(Chromeleon6ColorConverter.TryGetLocalizedNameFromColor(Chromeleon6ColorConverter.Red, out name));
			// Name lookup in the second palette ignores case, so the upper-cased name still
			// resolves.
			Assert.True(Chromeleon6ColorConverter.TryGetColorFromLocalizedName(name.ToUpperInvariant(), out color));
			Assert.Equal(Chromeleon6ColorConverter.Red, color);

			KnownColor known;
			Assert.True(KnownColorConverter.TryGetLocalizedNameFromKnownColor(KnownColor.AliceBlue, out name));
			Assert.True(KnownColorConverter.TryGetKnownColorFromLocalizedName(name, out known));
			Assert.Equal(KnownColor.AliceBlue, known);
		}

		[Fact]
		public void UnknownNamesAndColoursAreReportedNotGuessed()
		{
			KnownColor known;
			// A failed lookup sets the out value to White.
			Assert.False(KnownColorConverter.TryGetKnownColorFromLocalizedName("nope", out known));
			Assert.Equal(KnownColor.White, known);

			string name;
			// A KnownColor value past MenuHighlight has no name and yields an empty string.
			Assert.False(KnownColorConverter.TryGetLocalizedNameFromKnownColor(KnownColor.MenuHighlight + 1, out name));
			Assert.Equal(string.Empty, name);

			// Color.White is in the theme palette, the same value built from RGB is not.
			Assert.True(Office2007ColorConverter.TryGetLocalizedNameFromColor(Color.White, out name));
			Assert.False(Office2007ColorConverter.TryGetLocalizedNameFromColor(Color.FromArgb(255, 255, 255), out name));
		}

		[Fact]
		public void ColourTextRoundTripsNamesAndRgb()
		{
			Color translucent = Color.FromArgb(128, 10, 20, 30);
			// An alpha below 255 survives the trip through ColorToString and ColorFromString.
			Assert.Equal(translucent, LocalizedChromeleonColorConverter.ColorFromString(LocalizedChromeleonColorConverter.ColorToString(translucent, true)));
			// Orange is a known colour name and a palette name of another value.
			Assert.Equal(Color.Orange.ToArgb(), LocalizedChromeleonColorConverter.ColorFromString(LocalizedChromeleonColorConverter.ColorToString(Color.Orange, true)).ToArgb());

			string aliceBlue;
			// The text for a known colour is its localized known-colour name, and Color.Empty
			// gives empty text.
			KnownColorConverter.TryGetLocalizedNameFromKnownColor(KnownColor.AliceBlue, out aliceBlue);
			Assert.Equal(aliceBlue, LocalizedChromeleonColorConverter.ColorToString(Color.AliceBlue, true));
			Assert.Equal(string.Empty, LocalizedChromeleonColorConverter.ColorToString(Color.Empty, true));

			TypeConverter converter = TypeDescriptor.GetConverter(typeof(ChromeleonColor));
			ChromeleonColor chromeleonColor = new ChromeleonColor(Chromeleon6ColorConverter.Lavender);
			string converted = converter.ConvertToString(chromeleonColor);
			Assert.Equal(LocalizedChromeleonColorConverter.ColorToString(Chromeleon6ColorConverter.Lavender, true), converted);
			// The converted text must parse back to a wrapper equal to the original.
			Assert.Equal(chromeleonColor, converter.ConvertFromString(converted));
		}

		[Fact]
		public void BadColourTextThrows()
		{
			// The text is built with the culture's list separator, as the parser expects. A
			// component of 256 is outside 0 to 255 and throws FormatException.
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			Assert.Throws<FormatException>(() => LocalizedChromeleonColorConverter.ColorFromString("256" + separator + "0" + separator + "0"));
		}
	}
}
