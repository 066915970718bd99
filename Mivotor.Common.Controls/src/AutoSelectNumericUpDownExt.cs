/*
 * Selects the whole text of this Syncfusion numeric up-down box whenever it gains focus, then runs
 * the base enter handling.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    public class AutoSelectNumericUpDownExt : Syncfusion.Windows.Forms.Tools.NumericUpDownExt
    {
        protected override void OnEnter(EventArgs e)
        {
            base.Select(0, Text.Length);
            base.OnEnter(e);
        }
    }
}
