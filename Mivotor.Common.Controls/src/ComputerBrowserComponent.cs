using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Controls
{
  /// <summary>
  ///   Exposes a dialog to browse for and select a remote (or local) computer accessible by UNC paths and return the
  ///   results.
  ///   The returned string can be suitable to reference files using full UNC paths. For example, "\\COMPUTERNAME\temp\".
  /// </summary>
  /// <remarks>
  ///   This class encapsulates chained appearance of a <see cref="ComputerBrowserDialog" /> if an appropriate (domain)
  ///   local area network is present and a <see cref="FolderBrowserDialog" /> if the default approach fails.
  /// </remarks>
  public class ComputerBrowserComponent : Component
  {
    /// <summary>
    ///   Gets the full UNC path of the selected computer (network or local machine) in upper case.
    /// </summary>
    /// <value>The full UNC path of the selected computer so that other applications can use it to reference files as
    /// needed. For example, "\\COMPUTERNAME\temp\".</value>
    public string ComputerName
    {
      get
      {
        if (m_ComputerName == null)
        {
          try
          {
            // The local host name is the default, in upper case; it stays null if the lookup fails
            // and is tried again on the next read.
            m_ComputerName = Dns.GetHostName().ToUpperInvariant();
          }
          catch (InvalidOperationException)
          {
          }
          catch (SocketException)
          {
          }
        }
        return m_ComputerName;
      }
      // A value set here is kept as given and is not converted to upper case.
      set { m_ComputerName = value; }
    }

    public ComputerBrowserComponent()
    {
      InitializeComponent();
    }

    public ComputerBrowserComponent(IContainer container)
    {
      // Adding to the container lets the container dispose this component.
      container.Add(this);
      InitializeComponent();
    }

    /// <summary>
    ///   Shows a <see cref="ComputerBrowserDialog" /> allowing the user to select a network computer by browsing
    ///   "Microsoft Network" if available or failing over to a <see cref="FolderBrowserDialog" /> to browse the local file
    ///   system for the desired machine.
    /// </summary>
    /// <param name="owner">
    ///   The owner of the dialog that should modally block further interaction until the dialog is
    ///   dismissed.
    /// </param>
    /// <param name="caption">The optional text to display in the dialogs title bar or empty string.</param>
    /// <returns>A value indicating whether the operation was successful or aborted by the user.</returns>
    /// <exception cref="ObjectDisposedException">Thrown when the PC-Browser has been disposed.</exception>
    public DialogResult Show(IWin32Window owner, string caption)
    {
      var result = DialogResult.Cancel;
      bool computerFound = false;

      //  prefer nice-to-have Windows network computer browser
      using (var browser = new ComputerBrowserDialog()) //  try/finally to ensure disposal
      {
        // The network browser is used only when it found domain computers; the property is checked
        // before showing anything.
        if (browser.FoundDomainComputers) //  check that WinSock domain computer browser successfully initialized
        {
          computerFound = true;
          //  show dialog only if network is available
          if (!string.IsNullOrEmpty(caption))
          {
            browser.Text = caption;
          }
          result = browser.ShowDialog(owner);
          // On cancel the previous ComputerName is kept.
          if (DialogResult.OK == result)
          {
            //  extract selected computer's UNC path in upper-case for easier comparison and recognition
            ComputerName = browser.ComputerName;
          }
        }
      }

      //  fall back to primitive variant browser that can resolve computer names without a network
      if (!computerFound)
      {
        // When no domain browser is available the folder browser decides the result instead.
        result = ShowBrowser(owner, caption);
      }

      return result;
    }

    /// <summary>
    ///   Shows a <see cref="FolderBrowserDialog" /> allowing the user to select a computer different from the last machine
    ///   chosen (if any).
    /// </summary>
    /// <param name="owner">
    ///   The owner of the dialog that should modally block further interaction until the dialog is
    ///   dismissed.
    /// </param>
    /// <param name="caption">The optional text to display in the dialogs title bar or empty string.</param>
    /// <returns>A value indicating whether the operation was successful or aborted by the user.</returns>
    public DialogResult ShowBrowser(IWin32Window owner, string caption)
    {
      DialogResult result = DialogResult.Cancel;
      using (var browser = new FolderBrowser())
      {
        browser.StartLocation = FolderBrowserFolder.NetworkNeighborhood;
        // The browser opens on the last chosen computer, or on the local host when none was
        // chosen.
        browser.SelectLocation = ComputerName;
        browser.Description = caption;
        browser.Style = FolderBrowserStyles.BrowseForComputer;
        if (DialogResult.OK == browser.ShowDialog(owner))
        {
          // The folder browser's path is stored as returned, without conversion to upper case.
          this.ComputerName = browser.DirectoryPath;
          result = DialogResult.OK;
        }
      }
      return result;
    }

    #region Dispose

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Dispose

    #region Member Declarations

    private string m_ComputerName;

    #endregion Member Declarations

    #region Component Designer generated code

    private void InitializeComponent()
    {
      components = new Container();
    }

    #endregion Component Designer generated code

    private IContainer components;
  }
}
