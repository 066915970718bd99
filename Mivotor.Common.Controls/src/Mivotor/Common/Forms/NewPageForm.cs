/*
 * Modal dialog that asks for the text of a new tab page. The caller shows it, checks for
 * DialogResult.OK, then reads PageName. The OK button is enabled only while the text box holds
 * text, and OnOk checks again, so the OK result is never returned with an empty name.
 */
using System;
using System.Windows.Forms;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Forms
{
    /// <summary>
    /// Tab control add new page form.
    /// </summary>
    internal class NewPageForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Label m_LabelPageName;
        private TextBox m_TextBoxPageName;
        private Button m_ButtonOk;
        private Button m_ButtonCancel;
        private ErrorProvider m_ErrorProvider;

        public NewPageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the page name.
        /// </summary>
        public string PageName
        {
            get
            {
                // Reads the text box live with no trimming, so a name made only of spaces passes
                // both the enable check and OnOk.
                return m_TextBoxPageName.Text;
            }
        }


        /// <summary>
        /// Performs the specified action when this control is clicked.
        /// </summary>
        /// <param name="sender">The control.</param>
        /// <param name="e">The event.</param>
        private void OnOk(object sender, EventArgs e)
        {
            // Empty text keeps the dialog open: the error provider marks the box with the resource
            // message and focus returns to it.
            if (string.IsNullOrEmpty(m_TextBoxPageName.Text))
            {
                m_ErrorProvider.SetError(m_TextBoxPageName, Resources.TabNameCannotBeEmpty);
                m_TextBoxPageName.Focus();
            }
            else
            {
                // Setting DialogResult here is what makes ShowDialog return OK, since this button
                // has no DialogResult of its own.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Performs the specified action when this control is clicked.
        /// </summary>
        /// <param name="sender">The control.</param>
        /// <param name="e">The event.</param>
        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handles event when the page name changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnPageNameChanged(object sender, EventArgs e)
        {
            // Runs on each text change, so OK turns off as soon as the box is emptied and back on
            // with the first character.
            m_ButtonOk.Enabled = !String.IsNullOrEmpty(m_TextBoxPageName.Text);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The error provider was created in components, so disposing the container releases it
            // with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewPageForm));
            m_LabelPageName = new Label();
            m_TextBoxPageName = new TextBox();
            m_ButtonOk = new Button();
            m_ButtonCancel = new Button();
            m_ErrorProvider = new ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)m_ErrorProvider).BeginInit();
            SuspendLayout();
            // 
            // m_LabelPageName
            // 
            resources.ApplyResources(m_LabelPageName, "m_LabelPageName");
            m_LabelPageName.Name = "m_LabelPageName";
            // 
            // m_TextBoxPageName
            // 
            resources.ApplyResources(m_TextBoxPageName, "m_TextBoxPageName");
            m_TextBoxPageName.Name = "m_TextBoxPageName";
            m_TextBoxPageName.TextChanged += new EventHandler(OnPageNameChanged);
            // 
            // m_ButtonOk
            // 
            resources.ApplyResources(m_ButtonOk, "m_ButtonOk");
            m_ButtonOk.Name = "m_ButtonOk";
            m_ButtonOk.UseVisualStyleBackColor = true;
            m_ButtonOk.Click += new EventHandler(OnOk);
            // 
            // m_ButtonCancel
            // 
            m_ButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(m_ButtonCancel, "m_ButtonCancel");
            m_ButtonCancel.Name = "m_ButtonCancel";
            m_ButtonCancel.UseVisualStyleBackColor = true;
            m_ButtonCancel.Click += new EventHandler(OnCancel);
            // 
            // m_ErrorProvider
            // 
            m_ErrorProvider.ContainerControl = this;
            // 
            // NewPageForm
            // 
            AcceptButton = m_ButtonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_ButtonCancel;
            Controls.Add(m_ButtonCancel);
            Controls.Add(m_ButtonOk);
            Controls.Add(m_TextBoxPageName);
            Controls.Add(m_LabelPageName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewPageForm";
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)m_ErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
