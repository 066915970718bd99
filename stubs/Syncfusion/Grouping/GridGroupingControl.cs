// Stand-in for the Syncfusion grouping grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
	/// <summary>
	/// A grid that shows the records of its <see cref="DataSource"/> as rows with the columns of
	/// its <see cref="TableDescriptor"/>, in a <see cref="GridTableControl"/>. Grouping, sorting,
	/// filtering and visual styles are kept as flags.
	/// </summary>
	public class GridGroupingControl : Control, ISupportInitialize
	{
		GridTableDescriptor m_TableDescriptor;
		object m_DataSource;
		bool m_ShowGroupDropArea;

		/// <summary>Creates an empty grid.</summary>
		public GridGroupingControl()
		{
			TableModel = new GridTableModel(this);
			TopLevelGroupOptions = new GridGroupOptions(OnLayoutChanged);
			ChildGroupOptions = new GridGroupOptions(null);
			TableOptions = new GridTableOptions(OnLayoutChanged);
			m_TableDescriptor = new GridTableDescriptor { Owner = this };
			TableControl = new GridTableControl(this) { Dock = DockStyle.Fill };
			Table = new GridTable(this);
			GridGroupDropArea = new GridGroupDropArea { Dock = DockStyle.Top, Height = 30, Visible = false, BackColor = SystemColors.ControlDark };
			Controls.Add(TableControl);
			Controls.Add(GridGroupDropArea);
			Table.Refresh();
		}

		#region Public members
		/// <summary>The records' source: a list, a binding list or a data table.</summary>
		public object DataSource
		{
			get { return m_DataSource; }
			set
			{
				m_DataSource = value;
				Table.Bind(value);
			}
		}

		/// <summary>The columns.</summary>
		public GridTableDescriptor TableDescriptor
		{
			get { return m_TableDescriptor; }
			set
			{
				m_TableDescriptor = value ?? new GridTableDescriptor();
				m_TableDescriptor.Owner = this;
				Table.Refresh();
			}
		}

		/// <summary>The records and rows.</summary>
		public GridTable Table { get; }
		/// <summary>The control showing the table.</summary>
		public GridTableControl TableControl { get; }
		/// <summary>The grid model of the table.</summary>
		public GridTableModel TableModel { get; }
		/// <summary>Options of the table.</summary>
		public GridTableOptions TableOptions { get; }
		/// <summary>Options of the top level.</summary>
		public GridGroupOptions TopLevelGroupOptions { get; }
		/// <summary>Options of nested levels (kept as flags).</summary>
		public GridGroupOptions ChildGroupOptions { get; }
		/// <summary>The group drop area.</summary>
		public GridGroupDropArea GridGroupDropArea { get; }

		/// <summary>Whether the group drop area is shown.</summary>
		public bool ShowGroupDropArea
		{
			get { return m_ShowGroupDropArea; }
			set
			{
				m_ShowGroupDropArea = value;
				GridGroupDropArea.Visible = value;
			}
		}

		/// <summary>Whether relations are added automatically (kept as a flag).</summary>
		public bool AutoPopulateRelations { get; set; } = true;
		/// <summary>The visual style (kept as a flag).</summary>
		public GridVisualStyles GridVisualStyles { get; set; }
		/// <summary>Whether Office 2007 scroll bars are used (kept as a flag).</summary>
		public bool Office2007ScrollBars { get; set; }
		/// <summary>Colour scheme of the scroll bars (kept as a flag).</summary>
		public Office2007ColorScheme Office2007ScrollBarsColorScheme { get; set; }
		/// <summary>Version the designer wrote (kept).</summary>
		public string VersionInfo { get; set; }

		/// <summary>A cell's style is asked for.</summary>
		public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo;
		/// <summary>The data source list changed.</summary>
		public event TableListChangedEventHandler SourceListListChanged;
		/// <summary>A cell was double-clicked.</summary>
		public event GridTableControlCellClickEventHandler TableControlCellDoubleClick;
		/// <summary>The current cell's value changed.</summary>
		public event GridTableControlEventHandler TableControlCurrentCellChanged;
		/// <summary>Saving the current cell's value failed.</summary>
		public event GridTableControlEventHandler TableControlCurrentCellConfirmChangesFailed;
		/// <summary>A key was pressed in the current cell.</summary>
		public event GridTableControlKeyEventHandler TableControlCurrentCellKeyDown;
		/// <summary>Editing of the current cell starts; can be cancelled.</summary>
		public event GridTableControlCancelEventHandler TableControlCurrentCellStartEditing;
		/// <summary>A push button of a cell was clicked.</summary>
		public event GridTableControlCellPushButtonClickEventHandler TableControlPushButtonClick;

		/// <summary>Starts initialization.</summary>
		public void BeginInit()
		{
		}

		/// <summary>Ends initialization.</summary>
		public void EndInit()
		{
			Table.Refresh();
		}
		#endregion

		#region Overridables
		/// <summary>Raises <see cref="QueryCellStyleInfo"/>.</summary>
		protected virtual void OnQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e)
		{
			QueryCellStyleInfo?.Invoke(this, e);
		}

		/// <summary>Raises <see cref="SourceListListChanged"/>.</summary>
		protected virtual void OnSourceListListChanged(TableListChangedEventArgs e)
		{
			SourceListListChanged?.Invoke(this, e);
		}

		/// <summary>Raises <see cref="TableControlCurrentCellChanged"/>.</summary>
		protected virtual void OnTableControlCurrentCellChanged(GridTableControlEventArgs e)
		{
			TableControlCurrentCellChanged?.Invoke(this, e);
		}

		/// <summary>Raises <see cref="TableControlCurrentCellStartEditing"/>.</summary>
		protected virtual void OnTableControlCurrentCellStartEditing(GridTableControlCancelEventArgs e)
		{
			TableControlCurrentCellStartEditing?.Invoke(this, e);
		}

		/// <summary>Raises <see cref="TableControlPushButtonClick"/>.</summary>
		protected virtual void OnTableControlPushButtonClick(GridTableControlCellPushButtonClickEventArgs e)
		{
			TableControlPushButtonClick?.Invoke(this, e);
		}
		#endregion

		#region Internal
		internal void RaiseQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e) { OnQueryCellStyleInfo(e); }
		internal void RaiseSourceListListChanged(TableListChangedEventArgs e) { OnSourceListListChanged(e); }
		internal void RaiseTableControlCurrentCellChanged(GridTableControlEventArgs e) { OnTableControlCurrentCellChanged(e); }
		internal void RaiseTableControlCurrentCellStartEditing(GridTableControlCancelEventArgs e) { OnTableControlCurrentCellStartEditing(e); }
		internal void RaiseTableControlPushButtonClick(GridTableControlCellPushButtonClickEventArgs e) { OnTableControlPushButtonClick(e); }
		internal void RaiseTableControlCellDoubleClick(GridTableControlCellClickEventArgs e) { TableControlCellDoubleClick?.Invoke(this, e); }
		internal void RaiseTableControlCurrentCellConfirmChangesFailed(GridTableControlEventArgs e) { TableControlCurrentCellConfirmChangesFailed?.Invoke(this, e); }
		internal void RaiseTableControlCurrentCellKeyDown(GridTableControlKeyEventArgs e) { TableControlCurrentCellKeyDown?.Invoke(this, e); }

		internal void OnTableDescriptorChanged()
		{
			TableControl?.RefreshLayout();
		}

		void OnLayoutChanged()
		{
			Table?.Refresh();
		}
		#endregion
	}
}
