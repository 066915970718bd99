using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Globalization;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Printed document headers and footers can contain control codes to set the font and
    /// style, fields like page number, or the name of the worksheet.
    /// </summary>
    public class HeaderFooterParser
    {
        /// <summary>
        /// Format string for left aligned content.
        /// </summary>
        public const string FormatLeft = "&L";

        /// <summary>
        /// Format string for center aligned content.
        /// </summary>
        public const string FormatCenter = "&C";

        /// <summary>
        /// Format string for flush right aligned content
        /// </summary>
        public const string FormatRight = "&R";

        /// <summary>
        /// Format string for automatic output of the current sheet name.
        /// </summary>
        public const string FormatSheetName = "&A";

        /// <summary>
        /// Format string for automatic output of the current Date.
        /// </summary>
        public const string FormatDate = "&D";

        /// <summary>
        /// Format string for automatic output of the current time.
        /// </summary>
        public const string FormatTime = "&T";

        /// <summary>
        /// Format string for automatic output of the current workbook name.
        /// </summary>
        public const string FormatWorkbookName = "&F";

        /// <summary>
        /// Format string for automatic output of the current Page number.
        /// </summary>
        public const string FormatPageNumber = "&P";

        /// <summary>
        /// Format string for automatic output of the "&" string.
        /// </summary>
        public const string FormatAmpersand = "&&";

        /// <summary>
        /// Format string for automatic output of the last page number.
        /// </summary>
        public const string FormatNumberOfPages = "&N";

        /// <summary>
        /// Format string for bold format.
        /// </summary>
        public const string FormatBold = "&B";

        /// <summary>
        /// Format string for italic format.
        /// </summary>
        public const string FormatItalic = "&I";

        /// <summary>
        /// Format string for underline format.
        /// </summary>
        public const string FormatUnderline = "&U";

        /// <summary>
        /// Reads the content for the specified alignment
        /// </summary>
        /// <param name="alignment">Alignment - Left, Center or Right</param>
        /// <param name="headerFooter">Header or Footer</param>
        /// <returns>Formatted string</returns>
        public static string ReadHeaderFooter(HorizontalAlignment alignment, string headerFooter)
        {
            // Any value other than Left or Center, including Right, selects the right section.
            string formatAlignment;
            if (alignment == HorizontalAlignment.Left)
            {
                formatAlignment = FormatLeft;
            }
            else if (alignment == HorizontalAlignment.Center)
            {
                formatAlignment = FormatCenter;
            }
            else
            {
                formatAlignment = FormatRight;
            }

            // need to return everything from there to the next occurece of &L, &C, &R or the end of the string
            int indexAlignment = headerFooter.IndexOf(formatAlignment, StringComparison.Ordinal);
            // Returns empty when the section code is absent.
            if (indexAlignment < 0)
            {
                return string.Empty;
            }

            // find next control code or end of string
            int indexNextControlCode = headerFooter.IndexOf(FormatLeft, indexAlignment + 1, StringComparison.Ordinal);
            if (indexNextControlCode < 0)
            {
                indexNextControlCode = headerFooter.IndexOf(FormatCenter, indexAlignment + 1,
                                                            StringComparison.Ordinal);
                if (indexNextControlCode < 0)
                {
                    indexNextControlCode = headerFooter.IndexOf(FormatRight, indexAlignment + 1,
                                                                StringComparison.Ordinal);
                    if (indexNextControlCode < 0)
                    {
                        indexNextControlCode = headerFooter.Length;
                    }
                }
            }

            // For "&Lab&Ccd" and Left this yields "ab".
            string formattedText = headerFooter.Substring(indexAlignment + formatAlignment.Length,
                                                          indexNextControlCode - indexAlignment - formatAlignment.Length);

            return formattedText;
        }

        /// <summary>
        /// Reads the font and text.
        /// </summary>
        /// <param name="headerFooter">The header footer.</param>
        /// <param name="font">The font.</param>
        /// <param name="text">The text.</param>
        public static void ReadFontAndText(string headerFooter, out Font font, out string text)
        {
            // Codes are stripped from this copy while all searches run on the original
            // headerFooter, so positions found in the original stay valid.
            StringBuilder formattedTextBuilder = new StringBuilder(headerFooter);
            string fontFamilyName = string.Empty;
            // Defaults to 8 points when no two-digit size code is present.
            int fontSize = 8;
            FontStyle fontStyle = FontStyle.Regular;

            // bold
            if (headerFooter.Contains(FormatBold))
            {
                fontStyle |= FontStyle.Bold;
                // Replace removes every occurrence, so toggled codes such as "&Bx&B" still give
                // bold just once.
                formattedTextBuilder.Replace(FormatBold, string.Empty);
            }

            // italic
            if (headerFooter.Contains(FormatItalic))
            {
                fontStyle |= FontStyle.Italic;
                formattedTextBuilder.Replace(FormatItalic, string.Empty);
            }

            // underline
            if (headerFooter.Contains(FormatUnderline))
            {
                fontStyle |= FontStyle.Underline;
                formattedTextBuilder.Replace(FormatUnderline, string.Empty);
            }

            // font family
            // -1 = not found
            // 01 up to 09 are considered an error by OOo
            int searchStartIndex = headerFooter.IndexOf("&\"", StringComparison.Ordinal);
            if (searchStartIndex >= 0)
            {
                // A missing closing quote makes pos2 -1, and the Substring call then throws.
                int pos2 = headerFooter.IndexOf("\"", searchStartIndex + 2, StringComparison.Ordinal);
                fontFamilyName = headerFooter.Substring(searchStartIndex + 2, pos2 - searchStartIndex - 2);

                // remove the font family attribute from the buffer
                formattedTextBuilder.Replace("&\"", string.Empty, 0, Math.Min(pos2, formattedTextBuilder.Length));
                formattedTextBuilder.Replace("\"", string.Empty, 0, Math.Min(pos2, formattedTextBuilder.Length));
                // Every occurrence of the font name is removed, including copies of it that occur
                // in the visible text.
                formattedTextBuilder.Replace(fontFamilyName, string.Empty);
            }

            // font size
            // find "&..." -> this will identify the font size change
            bool validFontSizeFound = false;
            // Stops at the first "&" followed by two digits; "&Arial&12" gives 12 points.
            for (int i = 0; !validFontSizeFound && i < headerFooter.Length; i++)
            {
                // The loop's i++ then moves past this ampersand, so the next search starts after
                // it.
                i = headerFooter.IndexOf("&", i, StringComparison.Ordinal);

                // A trailing "&" or "&9" at the end cannot hold two digits and ends the search.
                if (i < 0 || i + 2 >= headerFooter.Length)
                {
                    break;
                }

                if (Char.IsDigit(headerFooter[i + 1]) && Char.IsDigit(headerFooter[i + 2]))
                {
                    // remember that a valid font size has been found to avoid finding &01
                    // inside font names
                    validFontSizeFound = true;
                    string value = headerFooter.Substring(i + 1, 2);
                    // Only two digits are read, so sizes are limited to 00 through 99; "&05" gives
                    // 5 points.
                    fontSize = Convert.ToInt32(value);

                    // remove the font size from the buffer
                    formattedTextBuilder.Replace("&" + value, string.Empty);
                }
            }

            // assign font with collected font properties
            font = new Font(fontFamilyName, fontSize, fontStyle);

            text = formattedTextBuilder.ToString();
        }

        /// <summary>
        /// Formats to rich text box.
        /// </summary>
        /// <param name="richTextBox">The rich text box.</param>
        /// <param name="headerFooter">The header footer.</param>
        public static void FormatToRichTextBox(RichTextBox richTextBox, string headerFooter)
        {
            // Parses like ReadFontAndText but defaults the family to the box's current font, and
            // applies one font to the whole box.
            StringBuilder formattedTextBuilder = new StringBuilder(headerFooter);

            // reset font to default before reading font info
            string fontFamilyName = richTextBox.Font.Name;
            int fontSize = 8;
            FontStyle fontStyle = FontStyle.Regular;

            // bold
            if (headerFooter.Contains(FormatBold))
            {
                fontStyle |= FontStyle.Bold;
                formattedTextBuilder.Replace(FormatBold, string.Empty);
            }

            // italic
            if (headerFooter.Contains(FormatItalic))
            {
                fontStyle |= FontStyle.Italic;
                formattedTextBuilder.Replace(FormatItalic, string.Empty);
            }

            // underline
            if (headerFooter.Contains(FormatUnderline))
            {
                fontStyle |= FontStyle.Underline;
                formattedTextBuilder.Replace(FormatUnderline, string.Empty);
            }

            // font family
            // -1 = not found
            // 01 up to 09 are considered an error by OOo
            int searchStartIndex = headerFooter.IndexOf("&\"", StringComparison.Ordinal);
            if (searchStartIndex >= 0)
            {
                int pos2 = headerFooter.IndexOf("\"", searchStartIndex + 2, StringComparison.Ordinal);
                fontFamilyName = headerFooter.Substring(searchStartIndex + 2, pos2 - searchStartIndex - 2);

                // remove the font family attribute from the buffer
                formattedTextBuilder.Replace("&\"", string.Empty, 0, Math.Min(pos2, formattedTextBuilder.Length));
                formattedTextBuilder.Replace("\"", string.Empty, 0, Math.Min(pos2, formattedTextBuilder.Length));
                formattedTextBuilder.Replace(fontFamilyName, string.Empty);
            }

            // font size
            // find "&..." -> this will identify the font size change
            bool validFontSizeFound = false;
            for (int i = 0; !validFontSizeFound && i < headerFooter.Length; i++)
            {
                i = headerFooter.IndexOf("&", i, StringComparison.Ordinal);

                if (i < 0 || i + 2 >= headerFooter.Length)
                {
                    break;
                }

                if (Char.IsDigit(headerFooter[i + 1]) && Char.IsDigit(headerFooter[i + 2]))
                {
                    // remember that a valid font size has been found to avoid finding &01
                    // inside font names
                    validFontSizeFound = true;
                    string value = headerFooter.Substring(i + 1, 2);
                    fontSize = Convert.ToInt32(value);

                    // remove the font size from the buffer
                    formattedTextBuilder.Replace("&" + value, string.Empty);
                }
            }

            richTextBox.Font = new Font(fontFamilyName, fontSize, fontStyle);
            richTextBox.Text = formattedTextBuilder.ToString();
        }

        /// <summary>
        /// Formats from rich text box.
        /// </summary>
        /// <param name="richTextBox">The rich text box.</param>
        /// <returns></returns>
        public static string FormatFromRichTextBox(RichTextBox richTextBox)
        {
            // Builds a code string where a code is emitted only when an attribute changes from the
            // previous character.
            StringBuilder formattedTextBuilder = new StringBuilder();
            string fontFamilyName = string.Empty;
            // Starting at size 0 and an empty name forces the first character with a font to emit
            // both codes.
            float fontSize = 0;
            bool fontBold = false;
            bool fontItalic = false;
            bool fontUnderline = false;

            for (int i = 0; i < richTextBox.Text.Length; i++)
            {
                // Each character is selected in turn to read its font; this leaves the box's
                // selection on the last character.
                richTextBox.SelectionStart = i;
                richTextBox.SelectionLength = 1;

                // A null SelectionFont emits no codes, and the character is appended under the
                // previous attributes.
                if (richTextBox.SelectionFont != null)
                {
                    // do only append new format if the font was changed
                    if (!richTextBox.SelectionFont.Name.Equals(fontFamilyName))
                    {
                        fontFamilyName = richTextBox.SelectionFont.Name;
                        formattedTextBuilder.Append("&\"");
                        formattedTextBuilder.Append(fontFamilyName);
                        formattedTextBuilder.Append("\"");
                    }

                    // Bold, italic and underline codes act as toggles: a change in either
                    // direction emits the same code.
                    if (richTextBox.SelectionFont.Bold != fontBold)
                    {
                        fontBold = richTextBox.SelectionFont.Bold;
                        formattedTextBuilder.Append(FormatBold);
                    }

                    if (richTextBox.SelectionFont.Italic != fontItalic)
                    {
                        fontItalic = richTextBox.SelectionFont.Italic;
                        formattedTextBuilder.Append(FormatItalic);
                    }

                    if (richTextBox.SelectionFont.Underline != fontUnderline)
                    {
                        fontUnderline = richTextBox.SelectionFont.Underline;
                        formattedTextBuilder.Append(FormatUnderline);
                    }

                    if (richTextBox.SelectionFont.Size != fontSize)
                    {
                        fontSize = richTextBox.SelectionFont.Size;

                        // Sizes are rounded to whole points; 10.5 becomes 10 under Math.Round's
                        // default banker's rounding.
                        int fSize = (int) Math.Round(fontSize, 0);

                        formattedTextBuilder.Append("&");
                        // Add leading "0"
                        if (fSize / 10 < 1)
                        {
                            formattedTextBuilder.Append("0");
                        }

                        formattedTextBuilder.Append(fSize.ToString(CultureInfo.InvariantCulture));
                    }
                }

                formattedTextBuilder.Append(richTextBox.Text[i]);
            }

            return formattedTextBuilder.ToString();
        }

        /// <summary>
        /// Formats from font.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns></returns>
        public static string FormatFrom(string text, Font font)
        {
            // Always emits font name, style codes and a two-digit size before the text;
            // FormatFrom("x", Arial 9 bold) gives "&\"Arial\"&B&09x".
            StringBuilder formattedTextBuilder = new StringBuilder();

            formattedTextBuilder.Append("&\"");
            formattedTextBuilder.Append(font.Name);
            formattedTextBuilder.Append("\"");

            if ((font.Style & FontStyle.Bold) == FontStyle.Bold)
            {
                formattedTextBuilder.Append(FormatBold);
            }

            if ((font.Style & FontStyle.Italic) == FontStyle.Italic)
            {
                formattedTextBuilder.Append(FormatItalic);
            }

            if ((font.Style & FontStyle.Underline) == FontStyle.Underline)
            {
                formattedTextBuilder.Append(FormatUnderline);
            }

            formattedTextBuilder.Append("&");
            int fontSize = (int)Math.Round(font.Size, 0);
            // Add leading "0"
            if (fontSize / 10 < 1)
            {
                formattedTextBuilder.Append("0");
            }

            formattedTextBuilder.Append(fontSize.ToString(CultureInfo.InvariantCulture));
            
            formattedTextBuilder.Append(text);

            return formattedTextBuilder.ToString();
        }

        /// <summary>
        /// Merges the header footer.
        /// </summary>
        /// <param name="leftHeaderFooter">The left header footer.</param>
        /// <param name="centerHeaderFooter">The center header footer.</param>
        /// <param name="rightHeaderFooter">The right header footer.</param>
        /// <returns></returns>
        public static string MergeToHeaderFooter(string leftHeaderFooter, string centerHeaderFooter, string rightHeaderFooter)
        {
            // Empty or null sections are omitted with their alignment code, so all-empty input
            // returns an empty string.
            StringBuilder mergedHeaderFooter = new StringBuilder();

            if (!string.IsNullOrEmpty(leftHeaderFooter))
            {
                mergedHeaderFooter.Append(FormatLeft);
                mergedHeaderFooter.Append(leftHeaderFooter);
            }

            if (!string.IsNullOrEmpty(centerHeaderFooter))
            {
                mergedHeaderFooter.Append(FormatCenter);
                mergedHeaderFooter.Append(centerHeaderFooter);
            }

            if (!string.IsNullOrEmpty(rightHeaderFooter))
            {
                mergedHeaderFooter.Append(FormatRight);
                mergedHeaderFooter.Append(rightHeaderFooter);
            }

            return mergedHeaderFooter.ToString();

        }
    }
}
