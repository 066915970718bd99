using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System;

namespace Mivotor.Common.Controls.PlotGridControls
{
	/// <summary>
	/// UI component for only displaying data of SectionStyles.
	/// </summary>
	public class StyleGridControl : UserControl
	{
		IContainer components;
		GridGroupingControl gridGroupingControl;

		#region constructor

		/// <summary>
		/// Creates an instance of style grid control.
		/// </summary>
		public StyleGridControl()
		{
			InitializeComponent();

			// Appearance
			this.gridGroupingControl.BackColor = SystemColors.Window;
			this.gridGroupingControl.ChildGroupOptions.CacheValues = false;
			this.gridGroupingControl.ChildGroupOptions.ShowCaption = false;
			this.gridGroupingControl.GridVisualStyles = GridVisualStyles.Office2007Black;
			this.gridGroupingControl.Office2007ScrollBars = true;
			this.gridGroupingControl.Office2007ScrollBarsColorScheme = Office2007ColorScheme.Default;
			this.gridGroupingControl.TableDescriptor.AllowNew = false;
			this.gridGroupingControl.TableDescriptor.AllowRemove = false;
			this.gridGroupingControl.TableModel.Options.ActivateCurrentCellBehavior = GridCellActivateAction.None;
			this.gridGroupingControl.TableOptions.AllowSortColumns = false;
			this.gridGroupingControl.TableOptions.ShowRowHeader = false;
			this.gridGroupingControl.TopLevelGroupOptions.ShowCaption = false;
			this.gridGroupingControl.AutoPopulateRelations = false;
			this.gridGroupingControl.TableControlCurrentCellChanged += new GridTableControlEventHandler(OnTableControlCurrentCellChanged);
			this.gridGroupingControl.TableControlCurrentCellStartEditing += new GridTableControlCancelEventHandler(OnTableControlCurrentCellStartEditing);
			this.gridGroupingControl.SourceListListChanged += new Syncfusion.Grouping.TableListChangedEventHandler(OnSourceListListChanged);
			this.gridGroupingControl.TableControlCurrentCellConfirmChangesFailed += new GridTableControlEventHandler(OnGridGroupingControl_TableControlCurrentCellConfirmChangesFailed);
			this.gridGroupingControl.TableModel.ClipboardCanCopy += new Syncfusion.Windows.Forms.Grid.GridCutPasteEventHandler(OnTableModel_ClipboardCanCopy);
			this.gridGroupingControl.TableModel.ClipboardCanCut += new Syncfusion.Windows.Forms.Grid.GridCutPasteEventHandler(OnTableModel_ClipboardCanCut);
			this.gridGroupingControl.TableModel.ClipboardCanPaste += new Syncfusion.Windows.Forms.Grid.GridCutPasteEventHandler(this.OnTableModel_ClipboardCanPaste);
		}

		#endregion // constructors

		#region event handlers

		void OnTableControlCurrentCellChanged(object sender, GridTableControlEventArgs e)
		{
			Syncfusion.Windows.Forms.Grid.GridCurrentCell current = this.gridGroupingControl.TableControl.CurrentCell;
			Syncfusion.Grouping.Record hostRecord = this.gridGroupingControl.Table.DisplayElements[current.RowIndex].ParentRecord;
			if (hostRecord != null
				&& current.Renderer.ControlValue != null
				&& current.IsDroppedDown)
			{
				// this weird code exists due to a bug in the grid's combobox rendering
				// we need to get out of edit mode when clicking on a combo box cell in a header
				// so we can select records in the grid
				this.gridGroupingControl.Table.EndEdit();
			}
		}

		void OnTableControlCurrentCellStartEditing(object sender, GridTableControlCancelEventArgs e)
		{
			Syncfusion.Windows.Forms.Grid.GridStyleInfo viewStyleInfo = e.TableControl.GetViewStyleInfo(e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
			e.Inner.Cancel = viewStyleInfo.ReadOnly;
		}

		/// <summary>
		/// Occurs when the user changes the contents of the grid.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnSourceListListChanged(object sender, Syncfusion.Grouping.TableListChangedEventArgs e)
		{
			this.gridGroupingControl.TableControl.Invalidate();
		}

		/// <summary>
		/// Occurs when changes could not be written to the underlying datasource
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnGridGroupingControl_TableControlCurrentCellConfirmChangesFailed(object sender, GridTableControlEventArgs e)
		{
			Syncfusion.Windows.Forms.Grid.GridCurrentCell current = this.gridGroupingControl.TableControl.CurrentCell;
			if (!string.IsNullOrEmpty(current.ErrorMessage) || current.Exception != null)
			{
				// instead of showing a message box
				// show the error icon
				current.Invalidate();
			}
		}

		/// <summary>
		/// Occurs when get clipboard can paste flag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnTableModel_ClipboardCanPaste(object sender, Syncfusion.Windows.Forms.Grid.GridCutPasteEventArgs e)
		{
			e.Result = false;
			e.Handled = true;
		}

		/// <summary>
		/// Occurs when get clipboard can cut flag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnTableModel_ClipboardCanCut(object sender, Syncfusion.Windows.Forms.Grid.GridCutPasteEventArgs e)
		{
			e.Result = false;
			e.Handled = true;
		}

		/// <summary>
		/// Occurs when get clipboard can copy flag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnTableModel_ClipboardCanCopy(object sender, Syncfusion.Windows.Forms.Grid.GridCutPasteEventArgs e)
		{
			e.Result = false;
			e.Handled = true;
		}

		#endregion // event handlers

		#region UI properties

		/// <summary>
		/// Gets the GridControl of this StyleGridControl.
		/// </summary>
		protected GridGroupingControl GridControl
		{
			get
			{
				return this.gridGroupingControl;
			}
		}

		/// <summary>
		/// Gets or sets the data source of the GridGroupingControl of this StyleGridControl.
		/// </summary>
		public object DataSource
		{
			get
			{
				return gridGroupingControl.DataSource;
			}
			set
			{
				gridGroupingControl.DataSource = value;
			}
		}

		#endregion // UI properties

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion // IDisposable impl

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleGridControl));
			this.gridGroupingControl = new GridGroupingControl();
			((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).BeginInit();
			this.SuspendLayout();
			// 
			// gridGroupingControl
			// 
			this.gridGroupingControl.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.gridGroupingControl, "gridGroupingControl");
			this.gridGroupingControl.Name = "gridGroupingControl";
			this.gridGroupingControl.TableControl.CurrentCell.ShowErrorIcon = true;
			this.gridGroupingControl.TableControl.CurrentCell.ShowErrorMessageBox = false;
			// 
			// StyleGridControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridGroupingControl);
			this.Name = "StyleGridControl";
			((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}	
}
