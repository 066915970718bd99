/*
 * Paints one list item in the Office 2007 colour scheme. DrawItemBackground fills the item bounds
 * with a horizontal dark-to-light gradient when the item is selected, and with the flat back
 * colour otherwise. DrawItemForeground places an optional image at the left margin, centred
 * vertically, and records where it went. It then passes the x position after the image to
 * DrawItemText.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Controls {

  public class OutlookStyleRichListBoxItem : RichListBoxItem {


    protected override void DrawItemBackground (DrawItemEventArgs e) {
      if (Selected) {
        Color colorDark = Office2007Colors.Default.GroupBarItemColorDark;
        Color colorLight = Office2007Colors.Default.GroupBarItemColorLight;
        using (Brush selectionBrush = new LinearGradientBrush (e.Bounds, colorDark, colorLight, LinearGradientMode.Horizontal)) {
          e.Graphics.FillRectangle (selectionBrush, e.Bounds);
        }
      }
      else {
        using (Brush backgroundBrush = new SolidBrush (Office2007Colors.Default.ColorUIAdvBackColor)) {
          e.Graphics.FillRectangle (backgroundBrush, e.Bounds);
        }
      }
    }


    protected override void DrawItemForeground (DrawItemEventArgs e) {
      int x = e.Bounds.Left + LeftMargin;
      int y = e.Bounds.Top;

      if (Image != null) {
        Size imageSize = Image.Size;
        int imageY = y + (e.Bounds.Height - imageSize.Height) / 2;
        Rectangle imageRect = new Rectangle (x, imageY, Image.Width, Image.Height);
        // The stored location is relative to the item's top-left corner, not the control. For
        // example, bounds at (0,40), LeftMargin 4 and a 16-high image in a 24-high item give x = 4
        // and imageY = 40 + 4 = 44, which is stored as (4,4).
        RecentImageLocation = new Rectangle (x - e.Bounds.Left, imageY - e.Bounds.Top, Image.Width, Image.Height);
        e.Graphics.DrawImage (Image, imageRect);
        x += imageSize.Width + 1;
      }
      else {
        // Resetting this stops a location from an earlier paint with an image from surviving once
        // the image is gone.
        RecentImageLocation = Rectangle.Empty;
      }

      if (!string.IsNullOrEmpty (Text)) {
        DrawItemText (e, Text, x, y);
      }
    }


    protected virtual void DrawItemText (DrawItemEventArgs e, string text, int x, int y) {
      Font font = Font == null ? e.Font : Font;
      // Integer division centres the text. If the font is taller than the item, the offset is
      // negative and the text starts above the top of the item.
      int textY = y + (e.Bounds.Height - font.Height) / 2;

      Color color;
      if (!ForeColor.IsEmpty) {
        color = ForeColor;
      }
      else {
        color = Office2007Colors.Default.GroupBarItemTextColor;
      }
      using (Brush brush = new SolidBrush (color)) {
        e.Graphics.DrawString (text, font, brush, x, textY);
      }

    }

  }

}
