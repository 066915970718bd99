/*
 * A modal form for editing a list of strings as multiline text, one item per line. The Items
 * setter copies the list into the text box. OK splits the text back into a new list, and Cancel
 * leaves Items unchanged.
 */
namespace Mivotor.Common.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class StringCollectionEditor : Form
    {
        #region Private fields

        private IContainer components;
        private TextBox m_TextList;
        private Button m_Cancel;
        private Button m_Ok;
        private Label label1;

        /// <summary>
        /// Starts empty so Items never returns null, since the setter ignores null.
        /// </summary>
        IList<String> m_Items=new List<String>();

        #endregion
        #region Construction
        public StringCollectionEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        public IList<String> Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                if (value != null)
                {
                    m_Items = value;
                    System.Text.StringBuilder result = new System.Text.StringBuilder();
                    foreach (string item in m_Items)
                    {
                        result.AppendLine(item);
                    }
                    m_TextList.Text = result.ToString();
                }
            }
        }
        #endregion

        #region Events
        private void OnOkClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Blank lines are removed, so "a", an empty line and "b" give two items.
            string[] items = m_TextList.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Replaces the list rather than changing the one the setter was given, so callers must
            // read Items after OK.
            m_Items = new List<String>(items);
            Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StringCollectionEditor));
            m_TextList = new TextBox();
            m_Cancel = new Button();
            m_Ok = new Button();
            label1 = new Label();
            this.SuspendLayout();
            //
            // m_TextList
            //
            resources.ApplyResources(m_TextList, "m_TextList");
            m_TextList.Name = "m_TextList";
            //
            // m_Cancel
            //
            resources.ApplyResources(m_Cancel, "m_Cancel");
            m_Cancel.DialogResult = DialogResult.Cancel;
            m_Cancel.Name = "m_Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            m_Cancel.Click += new EventHandler(OnCancelClick);
            //
            // m_Ok
            //
            resources.ApplyResources(m_Ok, "m_Ok");
            m_Ok.Name = "m_Ok";
            m_Ok.UseVisualStyleBackColor = true;
            m_Ok.Click += new EventHandler(OnOkClick);
            //
            // label1
            //
            label1.AutoEllipsis = true;
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // StringCollectionEditor
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = m_Cancel;
            this.Controls.Add(label1);
            this.Controls.Add(m_Ok);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_TextList);
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "StringCollectionEditor";
            SizeGripStyle = SizeGripStyle.Show;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
