/*
 * Turns a mouse wheel movement into vertical scrolling of a window: each call sends two
 * line-scroll messages to the window handle, then writes the vertical scroll bar's current
 * position back with redraw enabled.
 */
using System.Runtime.InteropServices; 

namespace Mivotor.Common.Controls
{ 
   internal class MouseWheelSupporter { 
        /// <summary>
        /// Win32 message and scroll-bar codes used by the calls below; SB_LINEUP and SB_LINEDOWN
        /// travel in the wParam of WM_VSCROLL.
        /// </summary>
        private const int WM_VSCROLL = 277;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SBS_VERT = 1;
    
      [DllImport("user32.dll", CharSet = CharSet.Auto)]
      private static extern int SendMessage(System.IntPtr hWnd, int wMsg, System.IntPtr wParam, System.IntPtr lParam);

      [DllImport("User32.dll")]
      private static extern int GetScrollPos(System.IntPtr hWnd, int nBar);

      [DllImport("User32.dll")]
      private static extern int SetScrollPos(System.IntPtr hWnd, int nBar, int nPos, bool bReddraw);
    
      public void Scroll(System.IntPtr handle, int delta) {
        // Only the sign of delta matters: any positive value scrolls two lines up, while zero or a
        // negative value scrolls two lines down.
        if(delta > 0)
        {
            // Sends the scroll two lines upwards
            SendMessage(handle, WM_VSCROLL, (System.IntPtr) SB_LINEUP, System.IntPtr.Zero);
            SendMessage(handle, WM_VSCROLL, (System.IntPtr) SB_LINEUP, System.IntPtr.Zero);
        }
         else
        {
            // Sends the scroll two lines downwards
            SendMessage(handle, WM_VSCROLL, (System.IntPtr) SB_LINEDOWN, System.IntPtr.Zero);
            SendMessage(handle, WM_VSCROLL, (System.IntPtr) SB_LINEDOWN, System.IntPtr.Zero);
        }

        // Sets the position of the specified scroll bar
        SetScrollPos(handle, 1, GetScrollPos(handle, SBS_VERT), true);
      }
    } 
} 
