using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Carries whether the popup closed as Done or Cancelled. Instances are created only within
    /// this assembly.
    /// </summary>
    public class PopupCloseEventArgs : EventArgs
    {
        internal PopupCloseEventArgs(PopupCloseReason closeReason)
        {
            CloseReason = closeReason;
        }

        /// <summary>
        /// Identifies the reason the popup form is being closed.
        /// </summary>
        public PopupCloseReason CloseReason
        {
            get; private set;
        }
    }
}
