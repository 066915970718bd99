using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>Helper methods for graphics conversions.</summary>    
    public class GraphicsHelper
    {
        /// <summary>
        /// Shared for all conversions so the screen DPI is read once per process; each conversion
        /// divides or multiplies by this device's DpiX and DpiY.
        /// </summary>
        static Graphics m_Graphics = new Control().CreateGraphics();
      
        /// <summary>
        /// Converts the specified image into Metafile.
        /// </summary>
        /// <param name="image">Input Image object.</param>
        /// <returns>Metafile converted from the Image.</returns>
        public static Metafile ConvertToMetafile(Image image)
        {
            // There is a behaviour in GDI: Metafiles created with REF set to null 
            // will result in a default precision of 576dpi, meaning rotations and gridlines stop working.
            Metafile tempMeta;
            // A window DC is needed as the reference device, otherwise GDI falls back to a default
            // precision that breaks rotations and gridlines.
            using (Control control = new Control())
            {
                using (Graphics g = control.CreateGraphics())
                {
                    System.IO.MemoryStream meta = new System.IO.MemoryStream();
                    // The HDC must be released only after the metafile has been drawn, since
                    // tempMeta was created against it.
                    IntPtr hDC = g.GetHdc();
                    // The frame is in pixels and matches the image size, so a 200x100 image gives
                    // a 200x100 metafile frame.
                    tempMeta = new Metafile(meta, hDC, new Rectangle(0, 0, image.Width, image.Height), MetafileFrameUnit.Pixel);

                    // Disposing this Graphics closes the metafile recording; the returned Metafile
                    // is complete only after this block ends.
                    using (Graphics graph = Graphics.FromImage(tempMeta))
                    {
                        graph.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
                    }
                    g.ReleaseHdc(hDC);
                }
            }
           
            // The caller owns the returned Metafile and must dispose it.
            return tempMeta;
        }

        /// <summary>
        /// Converts the specified Enhanced Metafile into Windows Metafile.
        /// </summary>
        /// <param name="enhancedMetafile">The enhanced metafile.</param>
        /// <returns>The instance of a converted Windows Metafile object.</returns>
        public static IntPtr ConvertToWmf(Metafile enhancedMetafile)
        {
            // Stays IntPtr.Zero when either GetWinMetaFileBits call returns 0, so callers must
            // check for a zero handle.
            IntPtr winMetafile = IntPtr.Zero;

            using (Control control = new Control())
            {
                using (Graphics g = control.CreateGraphics())
                {
                    // clone the enhanced metafile
                    Metafile clonedMetafile = enhancedMetafile.Clone() as Metafile;
                    // get the handle
                    IntPtr hEmf = clonedMetafile.GetHenhmetafile();

                    // The Device Context handle to retrieve info from.
                    IntPtr hDC = g.GetHdc();

                    // Create a DC this Metafile will be compatible with.
                    IntPtr hMemDC = NativeMethods.CreateCompatibleDC(hDC);

                    // Get the size of the buffer & initialize the output array
                    // Passing 0 will cause the function to return a size to gauge
                    // the size required of the output Byte array
                    UInt32 bufferResult = NativeMethods.GetWinMetaFileBits(hEmf, 0, null, 
                        8, hMemDC);
                    // The first call passes no buffer and only reports the size needed; zero means
                    // the conversion failed.
                    if (bufferResult > 0)
                    {
                        // Create the output buffer with the correct size
                        Byte[] output = new Byte[bufferResult];

                        // Passing the output array will cause it to
                        // contain the metafile bits (compatabile with Windows)
                        if (NativeMethods.GetWinMetaFileBits(hEmf, bufferResult, output,
                            8, hMemDC) > 0)
                        {
                            // Results should be a handle to a Windows Metafile
                            winMetafile = NativeMethods.SetMetaFileBitsEx(bufferResult, output);
                        }
                    }

                    // Cleanup after yourself!
                    NativeMethods.DeleteDC(hMemDC);
                    // Cleanup runs in reverse order of acquisition: memory DC first, then the
                    // window HDC, then the cloned EMF handle.
                    g.ReleaseHdc(hDC);
                    // GetHenhmetafile leaves the clone unusable, so its handle is deleted here
                    // instead of disposing the clone.
                    NativeMethods.DeleteEnhMetaFile(hEmf);
                }
            }

            // The caller owns this WMF handle and must release it.
            return winMetafile;
        }

        /// <summary>
        /// Disposes the enhanced metafile.
        /// </summary>
        /// <param name="enhancedMetafile">The enhanced metafile.</param>
        public static void DisposeEnhancedMetafile(Metafile enhancedMetafile)
        {
            // After GetHenhmetafile the Metafile object no longer owns the handle, so the handle
            // must be deleted explicitly.
            IntPtr hEmf = enhancedMetafile.GetHenhmetafile();

            // Any failure while deleting is swallowed, so this method never throws from the delete
            // call.
            try
            {
                NativeMethods.DeleteEnhMetaFile(hEmf);
            }
            catch (Exception)
            {
                // Don't crash the program
            }
        }

        /// <summary>
        /// Convert the Pixel to Twips.
        /// </summary>
        /// <param name="rectInPixel">A rectangle in pixels.</param>
        /// <returns>Rectangle in Twips.</returns>
        public static Rectangle PixelToTwips(Rectangle rectInPixel)
        {
            int dpix = (int)m_Graphics.DpiX;
            int dpiy = (int)m_Graphics.DpiY;

            // 1440 twips per inch; at 96 DPI, 96 pixels gives 96 * 1440 / 96 = 1440 twips.
            int left = (int)Math.Round(rectInPixel.Left * 1440.0 / dpix);
            int top = (int)Math.Round(rectInPixel.Top * 1440.0 / dpiy);
            int right = (int)Math.Round(rectInPixel.Right * 1440.0 / dpix);
            int bottom = (int)Math.Round(rectInPixel.Bottom * 1440.0 / dpiy);

            // Right and bottom are converted separately and width and height are taken from them,
            // so the edges round consistently instead of accumulating rounding in the size.
            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Converts from twips to pixel.
        /// </summary>
        /// <param name="rectInTwips">A rectangle in twips.</param>
        /// <returns></returns>
        public static Rectangle TwipsToPixel(Rectangle rectInTwips)
        {
            int dpix = (int)m_Graphics.DpiX;
            int dpiy = (int)m_Graphics.DpiY;

            // At 96 DPI, 1440 twips gives 96 * 1440 / 1440 = 96 pixels.
            int left = (int)Math.Round(dpix * rectInTwips.Left / 1440.0);
            int top = (int)Math.Round(dpiy * rectInTwips.Top / 1440.0);
            int right = (int)Math.Round(dpix * rectInTwips.Right / 1440.0);
            int bottom = (int)Math.Round(dpiy * rectInTwips.Bottom / 1440.0);

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Convert Twips to pixel.
        /// </summary>
        /// <param name="twips">The point in twips.</param>
        /// <returns>The converted point in pixel.</returns>
        public static Point TwipsToPixel(Point twips)
        {
            int dpix = (int)m_Graphics.DpiX;
            int dpiy = (int)m_Graphics.DpiY;

            // Unlike the Rectangle overload this truncates instead of rounding; at 96 DPI, 20
            // twips gives 1.33, which becomes 1 pixel.
            Point pixel = new Point((int)(dpix * twips.X / 1440.0), (int)(dpiy * twips.Y / 1440.0));

            return pixel;
        }

        /// <summary>
        /// Convert pixel to twips.
        /// </summary>
        /// <param name="pixel">The point in pixel.</param>
        /// <returns>The converted point in twips.</returns>
        public static Point PixelToTwips(Point pixel)
        {
            int dpix = (int)m_Graphics.DpiX;
            int dpiy = (int)m_Graphics.DpiY;

            // Truncates like the Point overload of TwipsToPixel; at 96 DPI, 1 pixel gives 15
            // twips.
            Point twips = new Point((int)(pixel.X * 1440.0 / dpix), (int)(pixel.Y * 1440.0 / dpiy));

            return twips;
        }

        /// <summary>
        /// Converts a common color to F1 color.
        /// </summary>
        /// <param name="color">System.Drawing.Color instance.</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static uint ConvertToF1Color(Color color)
        {
            // Packs as 0x00BBGGRR, red in the low byte; pure red (255,0,0) becomes 0x0000FF.
            uint f1Color = (uint)color.B << 16;
            f1Color += (uint)color.G << 8;
            f1Color += color.R;

            return f1Color;
        }

        /// <summary>
        /// Converts F1 color to System.Drawing.Color
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static Color ConvertFromF1Color(uint color)
        {
            // The byte casts keep only the low eight bits of each shift, so any bits above blue
            // are dropped and alpha is always 255.
            byte B = (byte)(color >> 16);
            byte G = (byte)(color >> 8);
            byte R = (byte)color;

            return Color.FromArgb(R, G, B);
        }
    }
}
