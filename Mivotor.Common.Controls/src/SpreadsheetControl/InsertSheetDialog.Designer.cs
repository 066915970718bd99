using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Dialog box for inserting worksheets.
    /// </summary>
    public class InsertSheetDialog : Syncfusion.Windows.Forms.Office2007Form
    {
        private InsertSheetInfo m_InsertSheetInfo;
        private readonly IWorkbook m_Workbook;
        private readonly bool m_Initializing;
        private bool m_SheetNameWasEntered;
        private string m_SheetNameTemp;

        private System.ComponentModel.IContainer components;
        private Label labelSelectType;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonBlankSheet;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonCopyOfSheet;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxSheets;
        private Label labelEnterName;
        private TextBox textBoxSheetName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private ErrorProvider errorProvider;
        private FormBackgroundPanel simpleBackgroundPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertSheetDialog"/> class.
        /// </summary>
        /// <param name="workbook">The workbook.</param>
        /// <param name="allowBlankSheet">if set to <language langword="true"/> The blank sheet may be chosen.</param>
        public InsertSheetDialog(IWorkbook workbook, bool allowBlankSheet)
            : this()
        {
            m_Workbook = workbook;
            m_Initializing = true;
            foreach (ISheet aSheet in workbook.Sheets)
            {
                comboBoxSheets.Items.Add(aSheet.Name);
            }

            comboBoxSheets.SelectedItem = workbook.CurrentSheet.Name;
            radioButtonBlankSheet.Enabled = allowBlankSheet;
            radioButtonBlankSheet.Checked = allowBlankSheet;
            radioButtonCopyOfSheet.Checked = !allowBlankSheet;
            comboBoxSheets.Enabled = radioButtonCopyOfSheet.Checked;
            m_Initializing = false;

            UpdateTextBoxWithUniqueName();
        }

        private InsertSheetDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the selected sheet information.
        /// </summary>
        public InsertSheetInfo InsertSheetInfo
        {
            get { return m_InsertSheetInfo; }
        }

        private void UpdateTextBoxWithUniqueName()
        {
            if (m_SheetNameWasEntered)
            {
                return;
            }

            string aPreferredName;
            if (radioButtonBlankSheet.Checked)
            {
                aPreferredName = SpreadsheetControlResources.InsertBlankSheet_PreferredSheetName;
            }
            else
            {
                aPreferredName = comboBoxSheets.SelectedItem as string;
            }

            textBoxSheetName.Text = m_Workbook.CreateUniqueSheetName(aPreferredName);
            // Make a copy of the new name in case user modifies it. We may need to revert back to this via Esc key
            m_SheetNameTemp = textBoxSheetName.Text;
        }

        private void OnCheckChanged(object sender, EventArgs e)
        {
            if (sender == radioButtonCopyOfSheet)
            {
                comboBoxSheets.Enabled = radioButtonCopyOfSheet.Checked;
            }

            var aButton = sender as Syncfusion.Windows.Forms.Tools.RadioButtonAdv;
            if (aButton.Checked)
            {
                UpdateTextBoxWithUniqueName();
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_Initializing && sender == comboBoxSheets)
            {
                UpdateTextBoxWithUniqueName();
            }
        }

        private void OnTextBoxValidating(object sender, CancelEventArgs e)
        {
            string aMessage;
            bool aValid = m_Workbook.CheckSheetName(textBoxSheetName.Text, null, out aMessage);

            if (!aValid)
            {
                e.Cancel = true;
                m_SheetNameWasEntered = false; // revert to automatic updating
                errorProvider.SetError(textBoxSheetName, aMessage);
            }
        }

        private void OnTextBoxValidated(object sender, EventArgs e)
        {
            errorProvider.Clear();
            // Make a copy of the new name in case user modifies it. We may need to revert back to this via Esc key
            m_SheetNameTemp = textBoxSheetName.Text;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (sender == textBoxSheetName)
            {
                m_SheetNameWasEntered = true; // stop automatic updating
            }
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                textBoxSheetName.Text = m_SheetNameTemp;
                Validate(); // remove any error messages
            }
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            if (this.ValidateChildren(ValidationConstraints.Enabled))
            {
                if (radioButtonBlankSheet.Checked)
                {
                    m_InsertSheetInfo = new InsertSheetInfo(InsertSheetOption.NewBlankSheet, string.Empty, textBoxSheetName.Text);
                }
                else
                {
                    m_InsertSheetInfo = new InsertSheetInfo(InsertSheetOption.CopyOfExistingSheet, comboBoxSheets.SelectedItem as string, textBoxSheetName.Text);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertSheetDialog));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.simpleBackgroundPanel = new Mivotor.Common.Controls.FormBackgroundPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxSheetName = new System.Windows.Forms.TextBox();
            this.labelEnterName = new System.Windows.Forms.Label();
            this.comboBoxSheets = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            this.radioButtonCopyOfSheet = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.radioButtonBlankSheet = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.labelSelectType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.simpleBackgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSheets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonCopyOfSheet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonBlankSheet)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // simpleBackgroundPanel
            // 
            this.simpleBackgroundPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255)))));
            this.simpleBackgroundPanel.Controls.Add(this.buttonCancel);
            this.simpleBackgroundPanel.Controls.Add(this.buttonOK);
            this.simpleBackgroundPanel.Controls.Add(this.textBoxSheetName);
            this.simpleBackgroundPanel.Controls.Add(this.labelEnterName);
            this.simpleBackgroundPanel.Controls.Add(this.comboBoxSheets);
            this.simpleBackgroundPanel.Controls.Add(this.radioButtonCopyOfSheet);
            this.simpleBackgroundPanel.Controls.Add(this.radioButtonBlankSheet);
            this.simpleBackgroundPanel.Controls.Add(this.labelSelectType);
            resources.ApplyResources(this.simpleBackgroundPanel, "simpleBackgroundPanel");
            this.simpleBackgroundPanel.Name = "simpleBackgroundPanel";
            this.simpleBackgroundPanel.Office2007ColorSchema = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // textBoxSheetName
            // 
            resources.ApplyResources(this.textBoxSheetName, "textBoxSheetName");
            this.textBoxSheetName.Name = "textBoxSheetName";
            this.textBoxSheetName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.textBoxSheetName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.textBoxSheetName.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidating);
            this.textBoxSheetName.Validated += new System.EventHandler(this.OnTextBoxValidated);
            // 
            // labelEnterName
            // 
            resources.ApplyResources(this.labelEnterName, "labelEnterName");
            this.labelEnterName.Name = "labelEnterName";
            // 
            // comboBoxSheets
            // 
            this.comboBoxSheets.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.comboBoxSheets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSheets, "comboBoxSheets");
            this.comboBoxSheets.MetroColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(158)))), ((int)(((byte)(218)))));
            this.comboBoxSheets.Name = "comboBoxSheets";
            this.comboBoxSheets.Office2007ColorTheme = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
            this.comboBoxSheets.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            this.comboBoxSheets.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            // 
            // radioButtonCopyOfSheet
            // 
            resources.ApplyResources(this.radioButtonCopyOfSheet, "radioButtonCopyOfSheet");
            this.radioButtonCopyOfSheet.MetroColor = System.Drawing.Color.Empty;
            this.radioButtonCopyOfSheet.Name = "radioButtonCopyOfSheet";
            this.radioButtonCopyOfSheet.Office2007ColorScheme = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
            this.radioButtonCopyOfSheet.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Office2007;
            this.radioButtonCopyOfSheet.ThemesEnabled = false;
            this.radioButtonCopyOfSheet.CheckChanged += new System.EventHandler(this.OnCheckChanged);
            // 
            // radioButtonBlankSheet
            // 
            resources.ApplyResources(this.radioButtonBlankSheet, "radioButtonBlankSheet");
            this.radioButtonBlankSheet.MetroColor = System.Drawing.Color.Empty;
            this.radioButtonBlankSheet.Name = "radioButtonBlankSheet";
            this.radioButtonBlankSheet.Office2007ColorScheme = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
            this.radioButtonBlankSheet.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Office2007;
            this.radioButtonBlankSheet.ThemesEnabled = false;
            this.radioButtonBlankSheet.CheckChanged += new System.EventHandler(this.OnCheckChanged);
            // 
            // labelSelectType
            // 
            resources.ApplyResources(this.labelSelectType, "labelSelectType");
            this.labelSelectType.Name = "labelSelectType";
            // 
            // InsertSheetDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.simpleBackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertSheetDialog";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.simpleBackgroundPanel.ResumeLayout(false);
            this.simpleBackgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSheets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonCopyOfSheet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonBlankSheet)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
