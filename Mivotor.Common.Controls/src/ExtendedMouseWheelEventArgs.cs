using System.Windows.Forms;

namespace Mivotor.Common.Controls {

    /// <summary>
    /// Extends the Windows <see cref="MouseEventArgs"/> with a flag telling whether the Control key is pressed.
    /// </summary>
    public class ExtendedMouseWheelEventArgs : MouseEventArgs {
        private bool m_Control;
        /// <summary>
        /// Copies button, clicks, position and wheel delta from the original event, so handlers see
        /// the same values plus the Control flag.
        /// </summary>
        public ExtendedMouseWheelEventArgs(MouseEventArgs e, bool control)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) {
            this.m_Control = control;
        }

        /// <summary>
        /// True when the caller reported the Control key as pressed while the wheel moved.
        /// </summary>
        public bool Control {
            get { return this.m_Control; }
        }
    }
}
