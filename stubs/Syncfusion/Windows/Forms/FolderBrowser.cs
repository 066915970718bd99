// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// A dialog that asks for a location (with BrowseForComputer: a computer name). Plain: a text
	/// box that starts with SelectLocation.
	/// </summary>
	public class FolderBrowser : CommonDialog
	{
		private string m_Description = string.Empty;
		private string m_SelectLocation = string.Empty;
		private string m_DirectoryPath = string.Empty;
		private FolderBrowserFolder m_StartLocation;
		private FolderBrowserStyles m_Style;

		/// <summary>Sets the text shown above the location.</summary>
		public string Description
		{
			set { m_Description = value ?? string.Empty; }
		}

		/// <summary>Sets the location selected when the dialog opens.</summary>
		public string SelectLocation
		{
			set { m_SelectLocation = value ?? string.Empty; }
		}

		/// <summary>Sets the folder the dialog starts at.</summary>
		public FolderBrowserFolder StartLocation
		{
			set { m_StartLocation = value; }
		}

		/// <summary>Sets what the user picks.</summary>
		public FolderBrowserStyles Style
		{
			set { m_Style = value; }
		}

		/// <summary>Gets the location the user chose.</summary>
		public string DirectoryPath
		{
			get { return m_DirectoryPath; }
		}

		/// <summary>
		/// Shows the dialog owned by <paramref name="owner"/>.
		/// </summary>
		public new DialogResult ShowDialog(IWin32Window owner)
		{
			using (Form form = new Form())
			{
				form.Text = m_Description;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;
				form.ClientSize = new Size(320, 100);
				Label label = new Label { Text = m_Description, Location = new Point(8, 8), Size = new Size(304, 20) };
				TextBox textBox = new TextBox { Text = m_SelectLocation, Location = new Point(8, 32), Size = new Size(304, 20) };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 66) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 66) };
				form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				DialogResult result = owner != null ? form.ShowDialog(owner) : form.ShowDialog();
				if (result == DialogResult.OK)
				{
					m_DirectoryPath = textBox.Text.Trim();
				}
				return result;
			}
		}

		/// <summary>Clears the chosen location.</summary>
		public override void Reset()
		{
			m_DirectoryPath = string.Empty;
		}

		/// <summary>Shows the dialog.</summary>
		protected override bool RunDialog(IntPtr hwndOwner)
		{
			return ShowDialog(null) == DialogResult.OK;
		}
	}
}
