/*
 * Shows an exception to the user, first as a short message in a label and, on request, as a
 * detailed report in a text box, with a button that copies the report to the clipboard. Setting
 * Error or FixedNonDetailedErrorMessage refreshes the controls at once through
 * UpdateErrorControls, which reads ErrorMessage. ErrorMessage picks the detailed, fixed or
 * exception text according to m_IsDetailed. The detailed text comes from
 * ChromeleonExceptionHandler.ToDetailedErrorMessageString and is cached until Error changes. The
 * mode given to the constructor is applied in OnLoad, where it hides the picture box or the
 * details button and moves the copy button into the details button's place. Switching to details
 * is one-way and enlarges the form once around its centre.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Syncfusion.Windows.Forms;
namespace Mivotor.Common.Controls
{
    public class ExceptionHandlerDialog : Office2007Form
    {
        Exception m_Error;
        /// <summary>
        /// Target size for the first switch to the detailed view. OnShowDetails resets it to
        /// Size.Empty after use, and an empty size means the enlargement has already happened.
        /// </summary>
        Size m_DetailedSize;
        /// <summary>
        /// Only OnShowDetails writes this field, and it only sets it to true, so the dialog never
        /// returns to the short view.
        /// </summary>
        bool m_IsDetailed;        
        string m_FixedNonDetailedErrorMessage;
        /// <summary>
        /// The parameterless constructor leaves this at the enum's default value, and OnLoad then
        /// takes whichever switch branch matches that value.
        /// </summary>
        ErrorReportMode m_Mode;
        
        /// <summary>
        /// Null means the text has not been built yet. String.Empty means it was built while Error
        /// was null.
        /// </summary>
        string m_DetailedErrorMessage;        
        
        public Exception Error
        {            
            get
            {
                return m_Error;
            }

            set
            {
                m_Error = value;                
                // Clearing the cache makes the detailed text rebuild for the new error.
                m_DetailedErrorMessage = null;
                // Refreshing here lets a new Error show even after the dialog is visible.
                UpdateErrorControls();
            }
        }
        
        public string FixedNonDetailedErrorMessage
        {
            get
            {
                return m_FixedNonDetailedErrorMessage;
            }

            set
            {
                m_FixedNonDetailedErrorMessage = value;
                UpdateErrorControls();
            }
        }

        /// <summary>
        /// The short-view text has its CRs stripped, leaving LF-only line breaks for the label. The
        /// detailed text is returned as built, and UpdateErrorControls converts it to CRLF.
        /// </summary>
        string ErrorMessage
        {
            get
            {                
                // Detailed mode ignores FixedNonDetailedErrorMessage.
                if (m_IsDetailed)
                { 
                    return DetailedErrorMessage;
                }

                // A fixed message takes precedence over Error.Message, even when Error is null.
                if (!String.IsNullOrEmpty(FixedNonDetailedErrorMessage))
                {
                    return SimpleNewlines(FixedNonDetailedErrorMessage);
                }
                else if (Error == null)
                {
                    return String.Empty;
                }
                else
                {
                    return SimpleNewlines(Error.Message);
                }
            }
        }

        bool CanShowDetails
        {
            get
            {
                // Details can be opened only with an error and only once. Once detailed, the
                // button stays disabled.
                return (Error != null && !m_IsDetailed);
            }
        }
        
        string DetailedErrorMessage
        {
            get
            {
                // The detailed text is built lazily, once per Error.
                if (m_DetailedErrorMessage == null)
                { 
                    m_DetailedErrorMessage = (Error != null ? BuildDetailedErrorMessage() : String.Empty);
                }

                return m_DetailedErrorMessage;
            }
        }

        public ExceptionHandlerDialog()
        {
            InitializeComponent();
            Icon = Mivotor.Common.Controls.Properties.Resources.Error;
            // The detailed size is twice the designer size, taken before any resize.
            m_DetailedSize = new Size(Bounds.Width * 2, Bounds.Height * 2);
            // Error is still null at this point, so both buttons start disabled and the label
            // starts empty.
            UpdateErrorControls();                 
        }

        /// <summary>
        /// The chained this() runs first, so the controls exist before the mode is stored.
        /// </summary>
        public ExceptionHandlerDialog(ErrorReportMode mode) : this()
        {
            // The mode is read only in OnLoad, so it must be set before the form loads.
            m_Mode = mode;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            switch(m_Mode)
            {
                case ErrorReportMode.Normal:
                    // The label keeps its right edge and grows left over the hidden picture box.
                    var dX = m_LabelErrorMessage.Right - m_PictureBox.Left;                    
                    // For example, a label with Right 400 and a picture box with Left 12 gives a
                    // width of 388, so the label then spans 12 to 400.
                    m_LabelErrorMessage.Bounds = new Rectangle(m_PictureBox.Left, m_LabelErrorMessage.Top, dX, m_LabelErrorMessage.Height);
                    m_PictureBox.Visible = false;

                    // move ErrorToClipboard button up
                    m_ButtonCopyToClipboard.Bounds = m_ButtonDetails.Bounds;
                    // In this mode the copy button takes the details button's place.
                    m_ButtonDetails.Visible = false;
                    break;
                case ErrorReportMode.Error:                    
                    // The bitmap is taken from the form icon set in the constructor.
                    m_PictureBox.Image = Icon.ToBitmap();

                    // move ErrorToClipboard button up
                    m_ButtonCopyToClipboard.Bounds = m_ButtonDetails.Bounds;
                    m_ButtonDetails.Visible = false;
                    break;
                default:
                    m_PictureBox.Image = Icon.ToBitmap();
                    break;
            }
        }

        /// <summary>
        /// Enables each button from the current state, then shows either the label or the text box,
        /// never both. The multiline text box needs CRLF to break lines, and the label gets the
        /// LF-only text.
        /// </summary>
        void UpdateErrorControls()
        {
            m_ButtonDetails.Enabled = CanShowDetails;
            m_ButtonCopyToClipboard.Enabled = (Error != null);

            if (m_IsDetailed)
            { 
                m_LabelErrorMessage.Visible = false;
                m_TextBoxErrorDetails.Visible = true;
                m_TextBoxErrorDetails.Text = CRNewlines(ErrorMessage);
            }
            else
            {
                m_LabelErrorMessage.Visible = true;
                m_TextBoxErrorDetails.Visible = false;
                m_LabelErrorMessage.Text = ErrorMessage;
            }
        }
        
        /// <summary>
        /// Bypasses the DetailedErrorMessage cache, so each clipboard copy rebuilds the report.
        /// </summary>
        string BuildDetailedErrorMessage()
        {
            if (Error == null)
                return String.Empty;

            return ChromeleonExceptionHandler.ToDetailedErrorMessageString(Error);
        }
        
        /// <summary>
        /// "a\r\nb" becomes "a\nb", and a lone CR is dropped outright, so "a\rb" becomes "ab". The
        /// argument must not be null.
        /// </summary>
        static string SimpleNewlines(string str)
        {
            return str.Replace("\r", String.Empty);
        }

        static string CRNewlines(string str)
        {
            // Stripping CR first keeps existing CRLF pairs from doubling. "a\r\nb" and "a\nb" both
            // become "a\r\nb".
            return SimpleNewlines(str).Replace("\n", "\r\n");
        }

        void OnOK(object sender, EventArgs e)
        {
            // Setting DialogResult closes a form shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }

        void OnShowDetails(object sender, EventArgs e)
        {
            if (CanShowDetails)
            {
                m_IsDetailed = true;
                UpdateErrorControls();
                
                // This check is false after the first enlargement.
                if (!m_DetailedSize.IsEmpty)
                {
                    var location = Location;
                    // Shifting by half the size difference keeps the centre in place. For example,
                    // 400x300 growing to 800x600 moves the location by (-200, -150).
                    location.Offset((Width - m_DetailedSize.Width) / 2, (Height - m_DetailedSize.Height) / 2);                  
                    Bounds = new Rectangle(location, m_DetailedSize);
                    // Clearing the size makes the enlarge-and-recenter happen once. Later clicks
                    // keep whatever size the user set.
                    m_DetailedSize = Size.Empty;
                }
            }
        }

        void OnCopyToClipboard(object sender, EventArgs e)
        {
            // The detailed text is preferred, with the shown message as fallback. Nothing is
            // copied when both are empty.
            var text = BuildDetailedErrorMessage();
            // BuildDetailedErrorMessage is empty only when Error is null, and the copy button is
            // disabled in that case. The fallback therefore matters only if this handler is
            // invoked some other way.
            if (String.IsNullOrEmpty(text))
            {
                text = ErrorMessage;
            }

            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    var thread = Thread.CurrentThread;
                    // Clipboard access needs an STA thread. Off STA, the copy runs on a new STA
                    // thread, and Join blocks the caller until it ends, so the copy is done when
                    // this method returns.
                    if ((thread != null) && (thread.GetApartmentState() != ApartmentState.STA))
                    {
                        // Avoid the following exception: Current thread must be set to single thread apartment (STA) mode before OLE calls can be made..
                        var handler = new Thread(CopyToClipboardWorker);
                        handler.SetApartmentState(ApartmentState.STA);
                        handler.Start(text);
                        handler.Join(); 
                    }
                    else
                    {
                        // The current thread is already STA, so the text is copied here directly.
                        Clipboard.SetText(CRNewlines(text));
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The state parameter is typed object because it comes through Thread.Start. A non-string
        /// state turns into null through the as cast, so nothing is copied.
        /// </summary>
        void CopyToClipboardWorker(object state)
        {
            // Failures are swallowed here because an unhandled exception on this worker thread
            // would end the process.
            if (state != null)
            {
                try
                {
                    var text = state as string;
                    if (!String.IsNullOrEmpty(text))
                    {
                        Clipboard.SetText(CRNewlines(text));
                    }
                }
                catch
                {
                }
            }            
        }

        /// <summary>
        /// components is the container created in InitializeComponent.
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

        /// <summary>
        /// Sizes, positions and texts come from the form's resources through ApplyResources. The
        /// three Click handlers are wired here, and setting AcceptButton makes Enter trigger OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mivotor.Common.Controls.ExceptionHandlerDialog));
            this.m_ButtonOK = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_FormBackgroundPanel = new Mivotor.Common.Controls.FormBackgroundPanel(this.components);
            this.m_PictureBox = new System.Windows.Forms.PictureBox();
            this.m_TextBoxErrorDetails = new System.Windows.Forms.TextBox();
            this.m_LabelErrorMessage = new System.Windows.Forms.Label();
            this.m_ButtonCopyToClipboard = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_ButtonDetails = new Syncfusion.Windows.Forms.ButtonAdv();
            ((System.ComponentModel.ISupportInitialize)(this.m_FormBackgroundPanel)).BeginInit();
            this.m_FormBackgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAdvOK
            // 
            resources.ApplyResources(this.m_ButtonOK, "buttonAdvOK");
            this.m_ButtonOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.m_ButtonOK.Name = "buttonAdvOK";
            this.m_ButtonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // formBackgroundPanel1
            // 
            this.m_FormBackgroundPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255))))));
            this.m_FormBackgroundPanel.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.m_FormBackgroundPanel.BorderColor = System.Drawing.Color.Black;
            this.m_FormBackgroundPanel.Controls.Add(this.m_PictureBox);
            this.m_FormBackgroundPanel.Controls.Add(this.m_TextBoxErrorDetails);
            this.m_FormBackgroundPanel.Controls.Add(this.m_LabelErrorMessage);
            this.m_FormBackgroundPanel.Controls.Add(this.m_ButtonCopyToClipboard);
            this.m_FormBackgroundPanel.Controls.Add(this.m_ButtonDetails);
            this.m_FormBackgroundPanel.Controls.Add(this.m_ButtonOK);
            resources.ApplyResources(this.m_FormBackgroundPanel, "formBackgroundPanel1");
            this.m_FormBackgroundPanel.Name = "formBackgroundPanel1";
            this.m_FormBackgroundPanel.Office2007ColorSchema = Syncfusion.Windows.Forms.Office2007Theme.Default;
            // 
            // pictureBox1
            // 
            this.m_PictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_PictureBox, "pictureBox1");
            this.m_PictureBox.Name = "pictureBox1";
            this.m_PictureBox.TabStop = false;
            // 
            // textBoxErrorDetails
            // 
            resources.ApplyResources(this.m_TextBoxErrorDetails, "textBoxErrorDetails");
            this.m_TextBoxErrorDetails.Name = "textBoxErrorDetails";
            // 
            // labelErrorMessage
            // 
            resources.ApplyResources(this.m_LabelErrorMessage, "labelErrorMessage");
            this.m_LabelErrorMessage.BackColor = System.Drawing.Color.Transparent;
            this.m_LabelErrorMessage.Name = "labelErrorMessage";
            // 
            // buttonAdvToClipboard
            // 
            resources.ApplyResources(this.m_ButtonCopyToClipboard, "buttonAdvToClipboard");
            this.m_ButtonCopyToClipboard.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.m_ButtonCopyToClipboard.Name = "buttonAdvToClipboard";
            this.m_ButtonCopyToClipboard.Click += new System.EventHandler(this.OnCopyToClipboard);
            // 
            // buttonAdvDetails
            // 
            resources.ApplyResources(this.m_ButtonDetails, "buttonAdvDetails");
            this.m_ButtonDetails.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2007;
            this.m_ButtonDetails.Name = "buttonAdvDetails";
            this.m_ButtonDetails.Click += new System.EventHandler(this.OnShowDetails);
            // 
            // ExceptionHandlerDialog
            // 
            this.AcceptButton = this.m_ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_FormBackgroundPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionHandlerDialog";
            ((System.ComponentModel.ISupportInitialize)(this.m_FormBackgroundPanel)).EndInit();
            this.m_FormBackgroundPanel.ResumeLayout(false);
            this.m_FormBackgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// These controls are created in InitializeComponent, so the constructor must call it
        /// before touching any of them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private FormBackgroundPanel m_FormBackgroundPanel;
        private ButtonAdv m_ButtonOK;
        private ButtonAdv m_ButtonDetails;
        private ButtonAdv m_ButtonCopyToClipboard;
        private System.Windows.Forms.Label m_LabelErrorMessage;
        private System.Windows.Forms.TextBox m_TextBoxErrorDetails;
        private System.Windows.Forms.PictureBox m_PictureBox;
    }
}
