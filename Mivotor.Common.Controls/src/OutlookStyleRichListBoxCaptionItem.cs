using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// This specialized RichListBoxCaptionItem dispays its content in a
    /// way similar to how Outlook dispays item groups.
    /// </summary>
    public class OutlookStyleRichListBoxCaptionItem : RichListBoxCaptionItem
    {
        /// <summary>
        /// Creates an instance of the item.
        /// </summary>
        public OutlookStyleRichListBoxCaptionItem()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the item.
        /// </summary>
        /// <param name="treeStyle">If true, this item is drawn in
        /// tree mode.</param>
        public OutlookStyleRichListBoxCaptionItem(bool treeStyle)
            : base(treeStyle)
        {
        }

        /// <summary>
        /// Creates an instance of the item.
        /// </summary>
        /// <param name="text">Item text.</param>
        public OutlookStyleRichListBoxCaptionItem(string text)
            : base(text)
        {
        }

        /// <summary>
        /// Creates an instance of the item.
        /// </summary>
        /// <param name="text">Item text.</param>
        /// <param name="treeStyle">If true, this item is drawn in
        /// tree mode.</param>
        public OutlookStyleRichListBoxCaptionItem(string text, bool treeStyle)
            : base(text, treeStyle)
        {
        }

        /// <summary>
        /// Creates an instance of the item.
        /// </summary>
        /// <param name="text">Item text.</param>
        /// <param name="image">Item image.</param>
        public OutlookStyleRichListBoxCaptionItem(string text, Image image)
            : base(text, image)
        {
        }

        /// <summary>
        /// Measures the height of the item.
        /// </summary>
        /// <param name="e">Measurement attributes.</param>
        /// <remarks>Since we need more vertical space for this item than
        /// the parent classes, we have to override this method.</remarks>
        public override void MeasureItem(MeasureItemEventArgs e)
        {
            base.MeasureItem(e);
            // Integer maths scales the base height by one and a half, rounding down: a base of 17
            // gives 25, a base of 16 gives 24.
            e.ItemHeight = 3* e.ItemHeight / 2;
        }

        /// <summary>
        /// Draws the background for this item.
        /// </summary>
        /// <param name="e">Drawing attributes.</param>
        protected override void DrawItemBackground(DrawItemEventArgs e)
        {
            // The whole item rectangle is filled, including the spacing above the caption, so the
            // theme background covers the full enlarged height.
            Color backColor = Office2007Colors.Default.ColorUIAdvBackColor;

            using (Brush backBrush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }
        }

        /// <summary>
        /// Draws the content of the item.
        /// </summary>
        /// <param name="e">Drawing attributes.</param>
        protected override void DrawItemForeground(DrawItemEventArgs e)
        {
            // The caption font is created once, from the list's font, on the first draw that finds
            // no font set. It is then reused on later draws, even if the list's font changes.
            if (Font == null)
            {
                Font = MakeCaptionFontFromItemFont(e.Font);
            }

            // The top third of the item is left empty as spacing above the caption. For a height
            // of 25, offsetY is 8 and the content area is the lower 17 pixels.
            int offsetY = e.Bounds.Height / 3;
            Rectangle bounds = new Rectangle(
                e.Bounds.Left, e.Bounds.Top + offsetY, e.Bounds.Width, e.Bounds.Height - offsetY);

            //Vertical gap of at least one pixel on the left:
            int imageLeft = bounds.Left + this.LeftMargin;
            int imageTop = bounds.Top;

            //Draw a line below this item
            Rectangle lineRect = new Rectangle(bounds.Left, bounds.Bottom - 3,
                bounds.Width, 2);

            Color lineColor = Office2007Colors.Default.GroupBarSelectedColorDark;

            using (Brush b = new SolidBrush(lineColor))
            {
                e.Graphics.FillRectangle(b, lineRect);
            }

            if (Image != null)
            {
                Size imageSize = Image.Size;
                // The image is centred vertically within the content area. An image taller than
                // that area gets a negative offset and extends above it.
                int textTop = imageTop + (bounds.Height - imageSize.Height) / 2;
                Rectangle imageRect = new Rectangle(imageLeft, textTop,
                    Image.Width, Image.Height);

                // The stored location is relative to the item's own top-left corner, so offsetY is
                // added back to turn the content-area offset into an item offset.
                this.RecentImageLocation = new Rectangle(
                    imageLeft - bounds.Left, textTop - bounds.Top + offsetY,
                    Image.Width, Image.Height);

                //Draw the image
                e.Graphics.DrawImage(Image, imageRect);

                //Move the text start past the image
                imageLeft += (imageSize.Width) + 1;
            }
            else
            {
                // The location is reset when there is no image, so a location from an earlier draw
                // is not kept.
                this.RecentImageLocation = Rectangle.Empty;
            }

            //Draw the string
            //Text string

            if (Text != null && Text.Length > 0)
            {
                // This check matters only if the Font getter can still return null after the
                // assignment above.
                Font toBeUsedFont = (Font == null) ? e.Font : Font;
                // The text is centred vertically in the same content area as the image, using the
                // font's line height.
                int stringTop = imageTop + (bounds.Height - toBeUsedFont.Height) / 2;

                Color foreColor;

                // An explicitly set foreground colour overrides the themed group text colour.
                if (!ForeColor.IsEmpty)
                {
                    foreColor = ForeColor;
                }
                else
                {
                    foreColor = Office2007Colors.Default.GroupBarItemTextColor;
                }

                using (Brush foreBrush = new SolidBrush(foreColor))
                {
                    e.Graphics.DrawString(Text, toBeUsedFont, foreBrush, imageLeft, stringTop);
                }
            }
        }

        /// <summary>
        /// Calculates a bold version of the given font for use as the
        /// caption font.
        /// </summary>
        /// <param name="itemFont">Font to be used as the base.</param>
        /// <returns>Bold version of the base font.</returns>
        public static Font MakeCaptionFontFromItemFont(Font itemFont)
        {
            if (itemFont == null)
            {
                throw new ArgumentNullException("itemFont");
            }

            Font captionFont;
            // A font that is already bold cannot become bolder, so it is emphasised by size
            // instead: a 10 point bold font becomes a 15 point bold font. Its style is kept as it
            // is.
            if (itemFont.Bold)
            {
                float captionSize = itemFont.Size * 1.5f;
                captionFont = new Font(itemFont.FontFamily, captionSize, itemFont.Style);
            }
            else
            {
                // A non-bold font keeps its family and size and only gains bold. Any other style
                // it had, such as italic, is dropped.
                captionFont =
                    new Font(itemFont, FontStyle.Bold);
            }

            return captionFont;
        }

        /// <summary>
        /// Calculates an emphasized version of the given font for use as the
        /// emphasized item font: bold fonts become bold italic, all other
        /// fonts become bold.
        /// </summary>
        /// <param name="itemFont">Font to be used as the base.</param>
        /// <returns>Emphasized version of the base font.</returns>
        /// <remarks>A new font is always returned, even if the emphasized
        /// version is the same font.</remarks>
        /// <example>
        /// <code language="cs">
        /// control.Font = new Font("Arial", 10, FontStyle.Bold);
        ///
        /// Font emphFont = control.Font;
        /// if (!emphFont.Italic)
        /// {
        ///     emphFont = OutlookStyleRichListBoxCaptionItem.MakeEmphasizedItemFontFromItemFont(emphFont);
        /// }
        /// 
        /// OutlookStyleRichListBoxCaptionItem theItem =
        ///     this.richListBox1.Items.Add(
        ///         "Outlook Item",
        ///         emphFont) as OutlookStyleRichListBoxCaptionItem;
        /// </code>
        /// </example>
        public static Font MakeEmphasizedItemFontFromItemFont(Font itemFont)
        {
            if (itemFont == null)
            {
                throw new ArgumentNullException("itemFont");
            }

            FontStyle itemFontStyle = FontStyle.Regular;

            if (itemFont.Bold)
            {
                // Italic marks emphasis here because the font is already bold. Any underline or
                // strikeout on the base font is dropped.
                itemFontStyle = FontStyle.Bold | FontStyle.Italic;
            }
            else
            {
                itemFontStyle = FontStyle.Bold;
            }

            return new Font(itemFont, itemFontStyle);
        }
    }
}
