using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Dialog box for inserting and deleting cells
    /// </summary>
    public class InsertDeleteCells : Syncfusion.Windows.Forms.Office2007Form
    {
        /// <summary>
        /// The insert/delete mode
        /// </summary>
        public enum Mode
        {
            InsertCells,
            DeleteCells
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOkay;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonEntireColumn;
        private Syncfusion.Windows.Forms.Tools.RadioButtonAdv radioButtonEntireRow;
        private ShiftType m_ShiftType = ShiftType.ShiftEntireRow;
        private FormBackgroundPanel formBackgroundPanel1; 

        /// <summary>
        /// Default constructor. Initializes a new instance of <see cref="InsertDeleteCells"/>.
        /// </summary>
        private InsertDeleteCells()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InsertDeleteCells"/>. 
        /// </summary>
        /// <param name="mode">The <see cref="Mode"/>.</param>
        public InsertDeleteCells(Mode mode)
            : this()
        {
            if (mode == Mode.InsertCells)
            {
                Text = SpreadsheetControlResources.InsertCells;
            }
            else
            {
                Text = SpreadsheetControlResources.DeleteCells;
            }
        }

        /// <summary>
        /// Gets the <see cref="ShiftType"/>
        /// </summary>
        public ShiftType ShiftType
        {
            get { return m_ShiftType; }
        }

        private void ButtonOkayClick(object sender, EventArgs e)
        {
            if (radioButtonEntireColumn.Checked)
            {
                m_ShiftType = ShiftType.ShiftEntireColumn;
            }
            else if (radioButtonEntireRow.Checked)
            {
                m_ShiftType = ShiftType.ShiftEntireRow;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">Flag to indicate whether to dispose managed resources or not.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertDeleteCells));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.radioButtonEntireColumn = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.radioButtonEntireRow = new Syncfusion.Windows.Forms.Tools.RadioButtonAdv();
            this.formBackgroundPanel1 = new Mivotor.Common.Controls.FormBackgroundPanel(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonEntireColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonEntireRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel1)).BeginInit();
            this.formBackgroundPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // buttonOkay
            // 
            resources.ApplyResources(this.buttonOkay, "buttonOkay");
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler(this.ButtonOkayClick);
            // 
            // radioButtonEntireColumn
            // 
            this.radioButtonEntireColumn.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.radioButtonEntireColumn, "radioButtonEntireColumn");
            this.radioButtonEntireColumn.MetroColor = System.Drawing.Color.Empty;
            this.radioButtonEntireColumn.Name = "radioButtonEntireColumn";
            this.radioButtonEntireColumn.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Office2007;
            this.radioButtonEntireColumn.TabStop = false;
            this.radioButtonEntireColumn.ThemesEnabled = false;
            // 
            // radioButtonEntireRow
            // 
            this.radioButtonEntireRow.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonEntireRow.Checked = true;
            resources.ApplyResources(this.radioButtonEntireRow, "radioButtonEntireRow");
            this.radioButtonEntireRow.MetroColor = System.Drawing.Color.Empty;
            this.radioButtonEntireRow.Name = "radioButtonEntireRow";
            this.radioButtonEntireRow.Style = Syncfusion.Windows.Forms.Tools.RadioButtonAdvStyle.Office2007;
            this.radioButtonEntireRow.ThemesEnabled = false;
            // 
            // formBackgroundPanel1
            // 
            this.formBackgroundPanel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255))))));
            this.formBackgroundPanel1.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.formBackgroundPanel1.Controls.Add(this.buttonOkay);
            this.formBackgroundPanel1.Controls.Add(this.radioButtonEntireColumn);
            this.formBackgroundPanel1.Controls.Add(this.buttonCancel);
            this.formBackgroundPanel1.Controls.Add(this.radioButtonEntireRow);
            resources.ApplyResources(this.formBackgroundPanel1, "formBackgroundPanel1");
            this.formBackgroundPanel1.Name = "formBackgroundPanel1";
            this.formBackgroundPanel1.Office2007ColorSchema = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
            // 
            // InsertDeleteCells
            // 
            this.AcceptButton = this.buttonOkay;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.formBackgroundPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertDeleteCells";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonEntireColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioButtonEntireRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel1)).EndInit();
            this.formBackgroundPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
