using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
   {

   /// <summary>
   /// Shows the wait cursor and restores the previous cursor when the object is disposed.
   /// </summary>
   public class WaitCursor : IDisposable
      {
      private Cursor m_OldCursor;

      /// <summary>
      /// Stores the current cursor and shows the wait cursor.
      /// </summary>
      public WaitCursor()
         {
         // Captured before switching, so Dispose restores whatever was showing; nested instances
         // unwind back to the outermost cursor.
         m_OldCursor = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;
         }

      #region IDisposable Members

      /// <summary>
      /// Restores the previous cursor.
      /// </summary>
      public void Dispose()
         {
         Cursor.Current = m_OldCursor;
         }

      #endregion
      }
   }
