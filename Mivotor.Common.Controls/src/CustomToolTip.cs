using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    public class CustomToolTip : ToolTip
    {
        public CustomToolTip()
        {

        }

        public CustomToolTip(IContainer components)
            : base(components)
        {

        }

        /// <summary>
        /// Hides the base SetToolTip so that a MouseEnter handler is attached only when the caption
        /// is non-empty. It is removed first, so repeated calls never attach it twice.
        /// </summary>
        public new void SetToolTip(Control control, string caption)
        {
            //To keep the effect that the tooltip's caption will disappear when mouse leaves the control.
            //These code wil call DeActive and active the tooltip when the mouse entered the control to reset the tooltip.
            control.MouseEnter -= OnToolTipMouseEnter;
            base.SetToolTip(control, caption);
            if (caption != string.Empty)
            {
                control.MouseEnter += OnToolTipMouseEnter;
            }
        }

        private void OnToolTipMouseEnter(object sender, EventArgs e)
        {
            // Deactivate and reactivate to reset the tool tip.
            this.Active = false;
            this.Active = true;
        }
    }
}
