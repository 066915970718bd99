using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
   {

   /// <summary>
   /// This classs will lock the window of an object and unlock it when the object is disposed.
   /// </summary>
   public class WindowLock : IDisposable
      {
      /// <summary>
      /// True only if LockWindowUpdate succeeded, so Dispose never releases a lock this instance
      /// did not take.
      /// </summary>
      private bool m_Locked;

      #region IDisposable Members

      /// <summary>
      /// Handles Dispose by unlocking the window if it was locked.
      /// </summary>
      public void Dispose()
         {
         // Check if the window was locked
         if (m_Locked)
            {
            // A zero handle releases the lock; Windows locks one window at a time, so this clears
            // whichever window holds it.
            NativeMethods.LockWindowUpdate( IntPtr.Zero );
            }
         }

      #endregion

      /// <summary>
      /// Locks the window.
      /// </summary>
      /// <param name="control">The containing control.</param>
      public WindowLock( Control control )
         {
         // Lock only if the control is valid.
         if ((control != null) && control.IsHandleCreated)
            {
            // Needs an existing handle, since reading Handle otherwise would create one.
            m_Locked = NativeMethods.LockWindowUpdate( control.Handle );
            }
         }
      }
   }
