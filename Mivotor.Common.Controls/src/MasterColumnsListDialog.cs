using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Lists the custom columns of a table (header and description). Its edit button runs the
	/// given action that edits the custom columns, then the action that rebuilds the column list,
	/// and shows the list again; the custom columns are enumerated anew each time.
	/// </summary>
	public class MasterColumnsListDialog : Form
	{
		private readonly IEnumerable<IColumnVisibilityManagement> m_Customs;
		private readonly Action m_InvokeCustom;
		private readonly Action m_UpdateColumns;
		private readonly IChromeleonHelpProvider m_HelpProvider;
		private readonly ListView m_ListView = new ListView();
		private readonly Button m_ButtonEdit = new Button();
		private readonly Button m_ButtonOk = new Button();
		private readonly Button m_ButtonCancel = new Button();

		/// <summary>
		/// Creates the dialog.
		/// </summary>
		/// <param name="customs">The custom columns; enumerated each time the list is filled.</param>
		/// <param name="invokeCustom">Edits the custom columns, or null (the edit button is disabled).</param>
		/// <param name="updateColumns">Rebuilds the columns after an edit, or null.</param>
		/// <param name="helpProvider">Shows the help on custom variables, or null (no help button).</param>
		public MasterColumnsListDialog(IEnumerable<IColumnVisibilityManagement> customs, Action invokeCustom, Action updateColumns, IChromeleonHelpProvider helpProvider)
		{
			m_Customs = customs;
			m_InvokeCustom = invokeCustom;
			m_UpdateColumns = updateColumns;
			m_HelpProvider = helpProvider;
			InitializeComponent();
			FillList();
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			m_ListView.View = View.Details;
			m_ListView.FullRowSelect = true;
			m_ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			m_ListView.Columns.Add("Name", 150);
			m_ListView.Columns.Add("Description", 230);
			m_ListView.Location = new Point(12, 12);
			m_ListView.Size = new Size(400, 220);
			m_ListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_ListView.Name = "m_ListView";

			m_ButtonEdit.Text = "&Edit Custom Columns...";
			m_ButtonEdit.Location = new Point(12, 244);
			m_ButtonEdit.Size = new Size(160, 23);
			m_ButtonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_ButtonEdit.Enabled = m_InvokeCustom != null;
			m_ButtonEdit.Name = "m_ButtonEdit";
			m_ButtonEdit.Click += OnButtonEditClick;

			m_ButtonOk.Text = Properties.Resources.OK;
			m_ButtonOk.DialogResult = DialogResult.OK;
			m_ButtonOk.Location = new Point(256, 244);
			m_ButtonOk.Size = new Size(75, 23);
			m_ButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_ButtonOk.Name = "m_ButtonOk";

			m_ButtonCancel.Text = "Cancel";
			m_ButtonCancel.DialogResult = DialogResult.Cancel;
			m_ButtonCancel.Location = new Point(337, 244);
			m_ButtonCancel.Size = new Size(75, 23);
			m_ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_ButtonCancel.Name = "m_ButtonCancel";

			AcceptButton = m_ButtonOk;
			CancelButton = m_ButtonCancel;
			ClientSize = new Size(424, 279);
			Controls.Add(m_ListView);
			Controls.Add(m_ButtonEdit);
			Controls.Add(m_ButtonOk);
			Controls.Add(m_ButtonCancel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			HelpButton = m_HelpProvider != null;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(300, 200);
			Name = "MasterColumnsListDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Custom Columns";
			HelpButtonClicked += OnHelpButtonClicked;
			HelpRequested += OnHelpRequested;
			ResumeLayout(false);
		}

		/// <summary>
		/// Shows the current custom columns.
		/// </summary>
		private void FillList()
		{
			m_ListView.BeginUpdate();
			m_ListView.Items.Clear();
			if (m_Customs != null)
			{
				foreach (IColumnVisibilityManagement column in m_Customs)
				{
					ListViewItem item = new ListViewItem(column.HeaderText ?? column.OriginalName);
					item.SubItems.Add(column.Description ?? string.Empty);
					item.Tag = column;
					m_ListView.Items.Add(item);
				}
			}
			m_ListView.EndUpdate();
		}

		private void OnButtonEditClick(object sender, EventArgs e)
		{
			m_InvokeCustom();
			if (m_UpdateColumns != null)
			{
				m_UpdateColumns();
			}
			FillList();
		}

		private void OnHelpButtonClicked(object sender, CancelEventArgs e)
		{
			e.Cancel = true;
			m_HelpProvider.InvokeHelp(HelpTopic.CustomVariables);
		}

		private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			hlpevent.Handled = true;
			if (m_HelpProvider != null)
			{
				m_HelpProvider.InvokeHelp(HelpTopic.CustomVariables);
			}
		}
	}
}
