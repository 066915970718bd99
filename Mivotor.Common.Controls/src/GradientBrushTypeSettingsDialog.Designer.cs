namespace Mivotor.Common.Controls
{
    internal partial class GradientBrushTypeSettingsDialog
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GradientBrushTypeSettingsDialog));
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor1 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            this.formBackgroundPanel = new FormBackgroundPanel(this.components);
            this.gridGroupingControl = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.separatorLineColors = new SeparatorLine();
            this.labelGradientType = new System.Windows.Forms.Label();
            this.comboBoxAdvGradientType = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel)).BeginInit();
            this.formBackgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvGradientType)).BeginInit();
            this.SuspendLayout();
            // 
            // formBackgroundPanel
            // 
            this.formBackgroundPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo((Syncfusion.Drawing.GradientStyle)4, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(231, 243, 255));
            this.formBackgroundPanel.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.formBackgroundPanel.BorderColor = System.Drawing.Color.Black;
            this.formBackgroundPanel.Controls.Add(this.gridGroupingControl);
            this.formBackgroundPanel.Controls.Add(this.buttonRemove);
            this.formBackgroundPanel.Controls.Add(this.buttonAdd);
            this.formBackgroundPanel.Controls.Add(this.buttonDown);
            this.formBackgroundPanel.Controls.Add(this.buttonUp);
            this.formBackgroundPanel.Controls.Add(this.buttonCancel);
            this.formBackgroundPanel.Controls.Add(this.buttonOk);
            this.formBackgroundPanel.Controls.Add(this.separatorLineColors);
            this.formBackgroundPanel.Controls.Add(this.labelGradientType);
            this.formBackgroundPanel.Controls.Add(this.comboBoxAdvGradientType);
            resources.ApplyResources(this.formBackgroundPanel, "formBackgroundPanel");
            this.formBackgroundPanel.Name = "formBackgroundPanel";
            this.formBackgroundPanel.Office2007ColorSchema = (Syncfusion.Windows.Forms.Office2007Theme)(-1);
            // 
            // gridGroupingControl
            // 
            this.gridGroupingControl.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl.GridVisualStyles = (Syncfusion.Windows.Forms.GridVisualStyles)4;
            resources.ApplyResources(this.gridGroupingControl, "gridGroupingControl");
            this.gridGroupingControl.Name = "gridGroupingControl";
            this.gridGroupingControl.TableDescriptor.Appearance.AddNewRecordFieldCell.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder((Syncfusion.Windows.Forms.Grid.GridBorderStyle)3, System.Drawing.Color.LightBlue, (Syncfusion.Windows.Forms.Grid.GridBorderWeight)3);
            gridColumnDescriptor1.Appearance.AnyRecordFieldCell.CellType = "ColorCell";
            gridColumnDescriptor1.MappingName = "ChromeleonColor";
            gridColumnDescriptor1.Name = "ChromeleonColor";
            gridColumnDescriptor1.Width = 252;
            this.gridGroupingControl.TableDescriptor.Columns.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor[] {
            gridColumnDescriptor1});
            this.gridGroupingControl.TableOptions.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend;
            this.gridGroupingControl.TableOptions.ShowRowHeader = true;
            this.gridGroupingControl.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowCaption = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowColumnHeaders = false;
            this.gridGroupingControl.VersionInfo = "7.303.0.20";
            this.gridGroupingControl.TableControlCurrentCellChanged += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableControlEventHandler(this.OnTableControlCurrentCellChanged);
            this.gridGroupingControl.TableControlCurrentCellKeyDown += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableControlKeyEventHandler(this.OnTableControlCurrentCellKeyDown);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // separatorLineColors
            // 
            this.separatorLineColors.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineColors.Image = null;
            this.separatorLineColors.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineColors, "separatorLineColors");
            this.separatorLineColors.Name = "separatorLineColors";
            this.separatorLineColors.TabStop = false;
            // 
            // labelGradientType
            // 
            resources.ApplyResources(this.labelGradientType, "labelGradientType");
            this.labelGradientType.BackColor = System.Drawing.Color.Transparent;
            this.labelGradientType.Name = "labelGradientType";
            // 
            // comboBoxAdvGradientType
            // 
            this.comboBoxAdvGradientType.BackColor = System.Drawing.Color.FromArgb(234, 242, 251);
            this.comboBoxAdvGradientType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAdvGradientType.IgnoreThemeBackground = true;
            resources.ApplyResources(this.comboBoxAdvGradientType, "comboBoxAdvGradientType");
            this.comboBoxAdvGradientType.Name = "comboBoxAdvGradientType";
            this.comboBoxAdvGradientType.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            // 
            // GradientBrushTypeSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formBackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GradientBrushTypeSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel)).EndInit();
            this.formBackgroundPanel.ResumeLayout(false);
            this.formBackgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvGradientType)).EndInit();
            this.ResumeLayout(false);
        }

        private FormBackgroundPanel formBackgroundPanel;
        private SeparatorLine separatorLineColors;
        private System.Windows.Forms.Label labelGradientType;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxAdvGradientType;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonCancel;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl;
    }
}
