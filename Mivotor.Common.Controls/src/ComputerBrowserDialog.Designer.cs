namespace Mivotor.Common.Controls
{
  using System;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Resources;
  using System.Net;
  using System.Net.Sockets;
  using System.DirectoryServices.ActiveDirectory;
  using System.Collections.Generic;

  using Syncfusion.Windows.Forms;

  public class ComputerBrowserDialog : Form
  {
    private String m_ComputerName;
    private String m_DomainName;
    private bool m_ShowDomains;

    private System.ComponentModel.IContainer components;

    private ListBox m_ListBox;
    private FormBackgroundPanel m_BackgroundPanel;
    private ButtonAdv m_ButtonCancel;
    private ButtonAdv m_ButtonOK;
    private System.Windows.Forms.ComboBox m_ComboBoxDomain;
    private System.Windows.Forms.Label m_LabelDomain;
    private System.Windows.Forms.Label m_LabelComputer;
    private Panel m_BottomPanel;
    private Panel m_TopPanel;
    private ContextMenuStrip m_ContextMenu;
    private ToolStripMenuItem m_ShowDomainsMenuItem;

    public String ComputerName
    {
      get
      {
        // lazily initialize with local computer name
        if (m_ComputerName == null)
        {
          try
          {
            m_ComputerName = Dns.GetHostName().ToUpperInvariant();
          }
          catch (System.InvalidOperationException)
          {
            m_ComputerName = String.Empty;
          }
          catch (SocketException)
          {
            m_ComputerName = String.Empty;
          }
        }
        return m_ComputerName;
      }
      set
      {
        m_ComputerName = value;
      }
    }

    public String DomainName
    {
      get
      {
        // lazily initialize with default domain name
        if (m_DomainName == null)
        {
          try
          {
            Domain domain = Domain.GetComputerDomain();
            if (domain != null)
            {
              m_DomainName = domain.Name.Split('.')[0];
            }
          }

          catch (ActiveDirectoryServerDownException)
          {
            m_DomainName = String.Empty;
          }
          catch (ActiveDirectoryObjectNotFoundException)
          {
            m_DomainName = String.Empty;
          }
          catch (System.Security.Authentication.AuthenticationException)
          {
            m_DomainName = String.Empty;
          }
        }
        return m_DomainName;
      }
      set
      {
        if (value != m_DomainName)
        {
          m_DomainName = value;
          FillComputerList();
        }
      }
    }

    public bool ShowDomains
    {
      get
      {
        return m_ShowDomains;
      }
      set
      {
        m_ShowDomains = value;
        m_TopPanel.Visible = m_ShowDomains;
      }
    }

    public bool FoundDomainComputers
    {
      get
      {
        return m_ListBox.Items.Count > 0;
      }
    }

    public ComputerBrowserDialog()
    {
      this.InitializeComponent();

      FillDomainList();
      FillComputerList();
    }

    private void OnComputerChanged(object sender, EventArgs e)
    {
      // set computer name from user input
      int index = m_ListBox.SelectedIndex;
      if (index != -1)
      {
        this.ComputerName = m_ListBox.SelectedItem.ToString();
      }
    }

    private void OnDomainChanged(object sender, EventArgs e)
    {
      // set domain name from user input
      int index = m_ComboBoxDomain.SelectedIndex;
      if (index != -1)
      {
        this.DomainName = m_ComboBoxDomain.SelectedItem.ToString();
      }
    }

    private DomainCollection GetActiveDirectoryDomains()
    {
      try
      {
        Forest forest = Forest.GetCurrentForest();
        if (forest != null)
        {
          return forest.Domains;
        }
      }
      catch (ActiveDirectoryObjectNotFoundException)
      {
        // ignore error
      }
      catch (ActiveDirectoryOperationException)
      {
        // ignore error
      }
      catch (ActiveDirectoryServerDownException)
      {
        // ignore error
      }

      return null;
    }

    private void FillDomainList()
    {
      // clear items from drop-down list
      m_ComboBoxDomain.Items.Clear();

      // use AD to get list of domains user has access to (if any)
      DomainCollection domains = this.GetActiveDirectoryDomains();
      if (domains != null)
      {
        foreach (Domain domain in domains)
        {
          // faster to store trimmed SLD portion of domain name
          try
          {
            domain.GetDirectoryEntry();

            // adding the domain to the list should be the last operation, since it indicates
            // that domain object is valid and can be accessed
            m_ComboBoxDomain.Items.Add(domain.Name.Split('.')[0]);
          }

          catch (ActiveDirectoryObjectNotFoundException)
          {
            // ignore error
          }
          catch (ActiveDirectoryOperationException)
          {
            // ignore error
          }
          catch (ActiveDirectoryServerDownException)
          {
            // ignore error
          }

        }
      }

      // select default domain name
      {
        int index = m_ComboBoxDomain.FindStringExact(this.DomainName);
        if (index != -1)
        {
          m_ComboBoxDomain.SelectedIndex = index;
        }
      }
    }

    private void FillComputerList()
    {
      // clear existing computer list
      m_ListBox.Items.Clear();

      // change cursor to hour-glass during potential network latency
      Cursor.Current = Cursors.WaitCursor;

      // include WORKSTATION and SERVER types in query
      NativeMethods.SV_101_TYPES level = NativeMethods.SV_101_TYPES.SV_TYPE_WORKSTATION | NativeMethods.SV_101_TYPES.SV_TYPE_SERVER;

      // query network for all workstations and servers
      List<NativeMethods.SERVER_INFO_101> serverInfoList = new List<NativeMethods.SERVER_INFO_101>(NativeMethods.GetServerList(level, this.DomainName));

      serverInfoList.ForEach(computer => m_ListBox.Items.Add(computer.sv101_name));

      // set cursor back to default
      Cursor.Current = Cursors.Default;

      int index = m_ListBox.FindStringExact(this.ComputerName);

      // select current computer name
      if (index != -1)
      {
        m_ListBox.SelectedIndex = index;
      }
    }

    private void OnToggleShowDomains(object sender, EventArgs e)
    {
      ShowDomains = !ShowDomains;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComputerBrowserDialog));
        this.m_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.m_ShowDomainsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.m_ButtonOK = new Syncfusion.Windows.Forms.ButtonAdv();
        this.m_ButtonCancel = new Syncfusion.Windows.Forms.ButtonAdv();
        this.m_BackgroundPanel = new Mivotor.Common.Controls.FormBackgroundPanel(this.components);
        this.m_BottomPanel = new System.Windows.Forms.Panel();
        this.m_ListBox = new System.Windows.Forms.ListBox();
        this.m_TopPanel = new System.Windows.Forms.Panel();
        this.m_LabelDomain = new System.Windows.Forms.Label();
        this.m_LabelComputer = new System.Windows.Forms.Label();
        this.m_ComboBoxDomain = new System.Windows.Forms.ComboBox();
        this.m_ContextMenu.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.m_BackgroundPanel)).BeginInit();
        this.m_BackgroundPanel.SuspendLayout();
        this.m_BottomPanel.SuspendLayout();
        this.m_TopPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_ContextMenu
        // 
        this.m_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ShowDomainsMenuItem});
        this.m_ContextMenu.Name = "contextMenuStrip1";
        resources.ApplyResources(this.m_ContextMenu, "m_ContextMenu");
        // 
        // m_ShowDomainsMenuItem
        // 
        this.m_ShowDomainsMenuItem.CheckOnClick = true;
        this.m_ShowDomainsMenuItem.Name = "m_ShowDomainsMenuItem";
        resources.ApplyResources(this.m_ShowDomainsMenuItem, "m_ShowDomainsMenuItem");
        this.m_ShowDomainsMenuItem.Click += new System.EventHandler(this.OnToggleShowDomains);
        // 
        // m_ButtonOK
        // 
        resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
        this.m_ButtonOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
        this.m_ButtonOK.DialogResult = DialogResult.OK;
        this.m_ButtonOK.Name = "m_ButtonOK";
        this.m_ButtonOK.Office2007ColorScheme = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
        this.m_ButtonOK.UseVisualStyle = true;
        // 
        // m_ButtonCancel
        // 
        resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
        this.m_ButtonCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
        this.m_ButtonCancel.DialogResult = DialogResult.Cancel;
        this.m_ButtonCancel.Name = "m_ButtonCancel";
        this.m_ButtonCancel.Office2007ColorScheme = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
        this.m_ButtonCancel.UseVisualStyle = true;
        // 
        // m_BackgroundPanel
        // 
        this.m_BackgroundPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.ForwardDiagonal, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255))))));
        this.m_BackgroundPanel.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
        this.m_BackgroundPanel.Controls.Add(this.m_BottomPanel);
        this.m_BackgroundPanel.Controls.Add(this.m_TopPanel);
        resources.ApplyResources(this.m_BackgroundPanel, "m_BackgroundPanel");
        this.m_BackgroundPanel.Name = "m_BackgroundPanel";
        this.m_BackgroundPanel.Office2007ColorSchema = ((Syncfusion.Windows.Forms.Office2007Theme)(-1));
        // 
        // m_BottomPanel
        // 
        this.m_BottomPanel.BackColor = System.Drawing.Color.Transparent;
        this.m_BottomPanel.Controls.Add(this.m_ListBox);
        this.m_BottomPanel.Controls.Add(this.m_ButtonOK);
        this.m_BottomPanel.Controls.Add(this.m_ButtonCancel);
        resources.ApplyResources(this.m_BottomPanel, "m_BottomPanel");
        this.m_BottomPanel.Name = "m_BottomPanel";
        // 
        // m_ListBox
        // 
        resources.ApplyResources(this.m_ListBox, "m_ListBox");
        this.m_ListBox.FormattingEnabled = true;
        this.m_ListBox.Name = "m_ListBox";
        this.m_ListBox.SelectedIndexChanged += new System.EventHandler(this.OnComputerChanged);
        // 
        // m_TopPanel
        // 
        this.m_TopPanel.BackColor = System.Drawing.Color.Transparent;
        this.m_TopPanel.Controls.Add(this.m_LabelDomain);
        this.m_TopPanel.Controls.Add(this.m_LabelComputer);
        this.m_TopPanel.Controls.Add(this.m_ComboBoxDomain);
        resources.ApplyResources(this.m_TopPanel, "m_TopPanel");
        this.m_TopPanel.Name = "m_TopPanel";
        // 
        // m_LabelDomain
        // 
        resources.ApplyResources(this.m_LabelDomain, "m_LabelDomain");
        this.m_LabelDomain.BackColor = System.Drawing.Color.Transparent;
        this.m_LabelDomain.Name = "m_LabelDomain";
        // 
        // m_LabelComputer
        // 
        resources.ApplyResources(this.m_LabelComputer, "m_LabelComputer");
        this.m_LabelComputer.BackColor = System.Drawing.Color.Transparent;
        this.m_LabelComputer.Name = "m_LabelComputer";
        // 
        // m_ComboBoxDomain
        // 
        resources.ApplyResources(this.m_ComboBoxDomain, "m_ComboBoxDomain");
        this.m_ComboBoxDomain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.m_ComboBoxDomain.FormattingEnabled = true;
        this.m_ComboBoxDomain.Name = "m_ComboBoxDomain";
        this.m_ComboBoxDomain.SelectedIndexChanged += new System.EventHandler(this.OnDomainChanged);
        // 
        // ComputerBrowserDialog
        // 
        this.AcceptButton = this.m_ButtonOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.m_ButtonCancel;
        this.ContextMenuStrip = this.m_ContextMenu;
        this.Controls.Add(this.m_BackgroundPanel);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ComputerBrowserDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.m_ContextMenu.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.m_BackgroundPanel)).EndInit();
        this.m_BackgroundPanel.ResumeLayout(false);
        this.m_BottomPanel.ResumeLayout(false);
        this.m_TopPanel.ResumeLayout(false);
        this.m_TopPanel.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion
  }
}
