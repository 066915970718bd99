using System;
using System.Drawing;
using System.Globalization;

namespace Mivotor.Common.Controls.PlotControls
{
    /// <summary>
    /// Converts colours to and from the text shown to users: the localized name of a Chromeleon 6
    /// palette colour, an Office 2007 palette colour or a known colour, in that order, and an RGB
    /// form ("R, G, B", or "A, R, G, B" when not opaque, with the culture's list separator) for
    /// every other colour.
    /// </summary>
    public static class LocalizedChromeleonColorConverter
    {
        /// <summary>
        /// Gets the text of a colour: its localized name when <paramref name="useNames"/> is set and
        /// it has one that reads back as the same ARGB value, otherwise its RGB form. The empty colour gives an empty string.
        /// </summary>
        public static string ColorToString(Color color, bool useNames)
        {
            if (color.IsEmpty)
            {
                return string.Empty;
            }
            string name;
            if (useNames)
            {
                if ((Chromeleon6ColorConverter.TryGetLocalizedNameFromColor(color, out name) ||
                    Office2007ColorConverter.TryGetLocalizedNameFromColor(color, out name) ||
                    (color.IsKnownColor && KnownColorConverter.TryGetLocalizedNameFromKnownColor(color.ToKnownColor(), out name))) &&
                    ColorFromString(name).ToArgb() == color.ToArgb())
                {
                    return name;
                }
            }
            string separator = ListSeparator + " ";
            string rgb = string.Join(separator, color.R, color.G, color.B);
            return color.A == 255 ? rgb : color.A + separator + rgb;
        }

        /// <summary>
        /// Gets the colour of a text written by <see cref="ColorToString"/>: a localized name (case
        /// is ignored) or an RGB form with three or four numbers from 0 to 255.
        /// </summary>
        /// <exception cref="FormatException">The text is empty or neither a name nor an RGB form.</exception>
        public static Color ColorFromString(string text)
        {
            string trimmed = (text ?? string.Empty).Trim();
            if (trimmed.Length == 0)
            {
                throw new FormatException("A colour text must not be empty.");
            }
            Color color;
            KnownColor knownColor;
            if (Chromeleon6ColorConverter.TryGetColorFromLocalizedName(trimmed, out color) ||
                Office2007ColorConverter.TryGetColorFromLocalizedName(trimmed, out color))
            {
                return color;
            }
            if (KnownColorConverter.TryGetKnownColorFromLocalizedName(trimmed, out knownColor))
            {
                return Color.FromKnownColor(knownColor);
            }
            string[] parts = trimmed.Split(new[] { ListSeparator }, StringSplitOptions.None);
            if (parts.Length == 3 || parts.Length == 4)
            {
                int[] values = new int[4];
                values[0] = 255;
                bool valid = true;
                for (int i = 0; i < parts.Length && valid; i++)
                {
                    int value;
                    valid = int.TryParse(parts[i].Trim(), NumberStyles.None, CultureInfo.CurrentCulture, out value) && value <= 255;
                    values[i + 4 - parts.Length] = value;
                }
                if (valid)
                {
                    return Color.FromArgb(values[0], values[1], values[2], values[3]);
                }
            }
            throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' is no colour name and no RGB value.", text));
        }

        /// <summary>
        /// Gets the separator between the numbers of the RGB form.
        /// </summary>
        private static string ListSeparator
        {
            get { return CultureInfo.CurrentCulture.TextInfo.ListSeparator; }
        }
    }
}
