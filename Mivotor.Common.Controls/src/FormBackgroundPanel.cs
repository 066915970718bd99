using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Mivotor.Common.Utilities;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// background panel that provides a gradient look that is similar to that 
    /// of syncfusion Grid controls
    /// </summary>
    public class FormBackgroundPanel : GradientPanel
    {
        #region construction

        /// <summary>
        /// constructor
        /// </summary>
        public FormBackgroundPanel()
        {
            // The designer sets a black-to-white gradient first; InitializeBackColor must run
            // afterwards so the theme gradient replaces it.
            InitializeComponent();
            InitializeBackColor();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="container">design container that master object is sited within</param>
        public FormBackgroundPanel(IContainer container)
        {
            // Registering with the container lets the container dispose this panel along with
            // itself.
            container.Add(this);

            InitializeComponent();
            InitializeBackColor();
        }

        #endregion

        #region public properties

        private Office2007Theme m_Office2007ColorSchema = Office2007Theme.Default;
        /// <summary>
        /// the color definitions for Office 2007-like components
        /// </summary>
        public Office2007Theme Office2007ColorSchema
        {
            get { return m_Office2007ColorSchema; }
            set
            {
                // Every assignment rebuilds and redraws the gradient, even when the value has not
                // changed.
                m_Office2007ColorSchema = value;
                InitializeBackColor();
            }
        }

        /// <summary>
        /// sets all panels in a tree rooted at the passed control transparent
        /// </summary>
        /// <param name="control">tree root</param>
        public static void SetControlsRecursivelyTransparent(Control control)
        {
            // Children are handled before the parent; the order does not matter because each
            // control's BackColor is set on its own.
            foreach (Control childControl in control.Controls)
            {
                SetControlsRecursivelyTransparent(childControl);
            }
            // Only Panel and UserControl instances become transparent, so the gradient shows
            // through them; other controls keep their colours.
            if ((control is Panel) || (control is UserControl))
            {
                control.BackColor = Color.Transparent;
            }
        }


        /// <summary>
        /// sets all panels and user controls in the tree rooted at this panel transparent
        /// </summary>
        public void SetChildrenRecursivelyTransparent()
        {
            SetControlsRecursivelyTransparent(this);
        }
        #endregion

        #region overriden methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region private methods

        /// <summary>
        /// required designer variable
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// sets the gradient background color according to the current color schema
        /// </summary>
        private void InitializeBackColor()
        {
            Office2007Colors colorTable = Office2007Colors.GetColorTable(m_Office2007ColorSchema);

            // The gradient runs vertically from WhiteSmoke at the top down to the theme's light
            // group bar header colour.
            Color startColor = Color.WhiteSmoke;
            Color middleColor = colorTable.GroupBarHeaderColorLight;
            this.BackgroundColor = new BrushInfo(GradientStyle.Vertical, startColor, middleColor);
            // invalidate for redrawing
            this.Invalidate();
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // FormBackgroundPanel
            // 
            this.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window);
            this.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
