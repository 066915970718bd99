using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// ToolStripControlHost to host <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/>.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.MenuStrip | ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.ContextMenuStrip)]
    public class ToolStripTextBoxExt : ToolStripControlHost
    {
        #region Public members
        #region TextBox

        /// <summary>
        /// Gets <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/> Text box.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextBoxExt TextBox
        {
            get { return Control as TextBoxExt; }
        }
        #endregion
        #endregion


        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="T:Mivotor.Common.Controls.ToolStripTextBoxExt"/> instance.
        /// </summary>
        public ToolStripTextBoxExt()
            : base(new TextBoxExt())
        {
            Margin = DefaultMargin;
        }
        #endregion

        #region Base class overriden members

        /// <summary>
        /// Gets or sets a value that indicates whether a border is displayed around the text box control.
        /// </summary>
        [Category("Appearance")]
        public BorderStyle BorderStyle
        {
            get { return TextBox.BorderStyle; }
            set { TextBox.BorderStyle = value; }
        }


        /// <summary>
        /// Gets or sets border color of <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/>.
        /// </summary>
        /// <value>The color of the border.</value>
        [Category("Appearance")]
        public System.Drawing.Color BorderColor
        {
            get { return TextBox.BorderColor; }
            set { TextBox.BorderColor = value; }
        }

        /// <summary>
        /// Default margin.
        /// </summary>
        protected override Padding DefaultMargin
        {
            get { return m_DefaultMargin; }
        }


        /// <summary>
        /// A value indicating whether the text in the text box is read only. Set this value
        /// to true to allow the user to select and copy the text, but not edit the text.
        /// 
        /// The default is false.
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ReadOnly
        {
            get { return TextBox.ReadOnly; }
            set { TextBox.ReadOnly = value; }

        }


        /// <summary>
        /// Indicates left image of <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/> control.
        /// </summary>
        [DefaultValue("")]
        [Category("Appearance")]
        [Description("Near image")]
        public System.Drawing.Image NearImage
        {
            get { return TextBox.NearImage; }
            set { TextBox.NearImage = value; }
        }


        /// <summary>
        /// Indicates right image of <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/> control.
        /// </summary>
        [DefaultValue("")]
        [Description("Far image")]
        [Category("Appearance")]
        public System.Drawing.Image FarImage
        {
            get { return TextBox.FarImage; }
            set { TextBox.FarImage = value; }
        }


        /// <summary>
        /// Indicates the corner radius of <see cref="T:Syncfusion.Windows.Forms.Tools.TextBoxExt"/> control.
        /// </summary>
        [Description("Corner radius of control")]
        [DefaultValue(0)]
        [Category("Appearance")]
        public int CornerRadius
        {
            get { return TextBox.CornerRadius; }
            set { TextBox.CornerRadius = value; }
        }
        #endregion

        #region Fields
        private readonly static Padding m_DefaultMargin = new Padding(1, 0, 1, 0);
        #endregion
    }
}
