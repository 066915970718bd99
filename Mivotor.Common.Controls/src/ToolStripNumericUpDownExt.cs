using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Toolstrip container for UpDown numeric control/// </summary>
    [ToolStripItemDesignerAvailability(
       ToolStripItemDesignerAvailability.ToolStrip |
       ToolStripItemDesignerAvailability.MenuStrip |
       ToolStripItemDesignerAvailability.ContextMenuStrip)]
    public class ToolStripNumericUpDownExt : ToolStripControlHost
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripNumericUpDownExt"/> class.
        /// </summary>
        public ToolStripNumericUpDownExt()
            : base(new NumericUpDownExt())
        {
            // The control passed to the base constructor is what NumericUpDown returns, so styling
            // it here styles the hosted control.
            NumericUpDownExt n = NumericUpDown;

            n.VisualStyle = VisualStyle.Office2007;
            n.ColorScheme = Office2007Theme.Default;
            n.AutoSize = true;
        }

        /// <summary>
        /// Gets the underlying numeric up down control.
        /// </summary>
        /// <value>The numeric up down.</value>
        [System.CLSCompliant(false)]
        public NumericUpDownExt NumericUpDown
        {
            // Returns null if Control ever holds something other than a NumericUpDownExt.
            get { return Control as NumericUpDownExt; }
        }


    } // ToolStripNumericUpDownExt class

} // Mivotor.Common.Controls
