namespace Mivotor.Common.Controls
{
    partial class DisplayColumnsDialog
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayColumnsDialog));
            this.m_ButtonCustomVariables = new System.Windows.Forms.Button();
            this.m_ButtonMoveUp = new System.Windows.Forms.Button();
            this.m_ButtonMoveDown = new System.Windows.Forms.Button();
            this.m_ButtonClose = new System.Windows.Forms.Button();
            this.m_TextBoxFrozen = new System.Windows.Forms.TextBox();
            this.m_LabelFrozen = new System.Windows.Forms.Label();
            this.m_ErrorProviderFrozenColumns = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_ButtonShowProperties = new System.Windows.Forms.Button();
            this.m_ColumnsVisibilityControl = new Mivotor.Common.Controls.ColumnsVisibilityControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProviderFrozenColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ButtonCustomVariables
            // 
            this.m_ButtonCustomVariables.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.m_ButtonCustomVariables, "m_ButtonCustomVariables");
            this.m_ButtonCustomVariables.Name = "m_ButtonCustomVariables";
            this.m_ButtonCustomVariables.UseVisualStyleBackColor = true;
            this.m_ButtonCustomVariables.Click += new System.EventHandler(this.OnCustomVariables);
            // 
            // m_ButtonMoveUp
            // 
            resources.ApplyResources(this.m_ButtonMoveUp, "m_ButtonMoveUp");
            this.m_ButtonMoveUp.Name = "m_ButtonMoveUp";
            this.m_ButtonMoveUp.UseVisualStyleBackColor = true;
            this.m_ButtonMoveUp.Click += new System.EventHandler(this.OnButtonMoveUpClick);
            // 
            // m_ButtonMoveDown
            // 
            resources.ApplyResources(this.m_ButtonMoveDown, "m_ButtonMoveDown");
            this.m_ButtonMoveDown.Name = "m_ButtonMoveDown";
            this.m_ButtonMoveDown.UseVisualStyleBackColor = true;
            this.m_ButtonMoveDown.Click += new System.EventHandler(this.OnButtonMoveDownClick);
            // 
            // m_ButtonClose
            // 
            resources.ApplyResources(this.m_ButtonClose, "m_ButtonClose");
            this.m_ButtonClose.Name = "m_ButtonClose";
            this.m_ButtonClose.UseVisualStyleBackColor = true;
            this.m_ButtonClose.Click += new System.EventHandler(this.OnButtonCloseClick);
            // 
            // m_TextBoxFrozen
            // 
            resources.ApplyResources(this.m_TextBoxFrozen, "m_TextBoxFrozen");
            this.m_TextBoxFrozen.Name = "m_TextBoxFrozen";
            this.m_ToolTip.SetToolTip(this.m_TextBoxFrozen, resources.GetString("m_TextBoxFrozen.ToolTip"));
            this.m_TextBoxFrozen.Validated += new System.EventHandler(this.OnTextBoxFrozenValidated);
            this.m_TextBoxFrozen.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxFrozenValidating);
            // 
            // m_LabelFrozen
            // 
            resources.ApplyResources(this.m_LabelFrozen, "m_LabelFrozen");
            this.m_LabelFrozen.Name = "m_LabelFrozen";
            // 
            // m_ErrorProviderFrozenColumns
            // 
            this.m_ErrorProviderFrozenColumns.ContainerControl = this;
            // 
            // m_PropertyGrid
            // 
            resources.ApplyResources(this.m_PropertyGrid, "m_PropertyGrid");
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            this.m_PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.m_PropertyGrid.ToolbarVisible = false;
            this.m_PropertyGrid.Validated += new System.EventHandler(this.OnPropertyGridValidated);
            // 
            // m_ButtonShowProperties
            // 
            resources.ApplyResources(this.m_ButtonShowProperties, "m_ButtonShowProperties");
            this.m_ButtonShowProperties.Name = "m_ButtonShowProperties";
            this.m_ButtonShowProperties.UseVisualStyleBackColor = true;
            this.m_ButtonShowProperties.Click += new System.EventHandler(this.OnShowPropertiesClick);
            // 
            // m_ColumnsVisibilityControl
            // 
            resources.ApplyResources(this.m_ColumnsVisibilityControl, "m_ColumnsVisibilityControl");
            this.m_ColumnsVisibilityControl.Name = "m_ColumnsVisibilityControl";
            // 
            // DisplayColumnsDialog
            // 
            this.AcceptButton = this.m_ButtonClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CausesValidation = false;
            this.Controls.Add(this.m_ButtonShowProperties);
            this.Controls.Add(this.m_PropertyGrid);
            this.Controls.Add(this.m_ColumnsVisibilityControl);
            this.Controls.Add(this.m_TextBoxFrozen);
            this.Controls.Add(this.m_LabelFrozen);
            this.Controls.Add(this.m_ButtonClose);
            this.Controls.Add(this.m_ButtonMoveDown);
            this.Controls.Add(this.m_ButtonMoveUp);
            this.Controls.Add(this.m_ButtonCustomVariables);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayColumnsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.OnLoad);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProviderFrozenColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button m_ButtonCustomVariables;
        private System.Windows.Forms.Button m_ButtonMoveUp;
        private System.Windows.Forms.Button m_ButtonMoveDown;
        private System.Windows.Forms.Button m_ButtonClose;
        private System.Windows.Forms.TextBox m_TextBoxFrozen;
        private System.Windows.Forms.Label m_LabelFrozen;
        private System.Windows.Forms.ErrorProvider m_ErrorProviderFrozenColumns;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private ColumnsVisibilityControl m_ColumnsVisibilityControl;
        private System.Windows.Forms.PropertyGrid m_PropertyGrid;
        private System.Windows.Forms.Button m_ButtonShowProperties;
    }
}
