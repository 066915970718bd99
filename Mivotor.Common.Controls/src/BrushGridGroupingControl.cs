using System;
using System.ComponentModel;
using Mivotor.Common.Controls.Properties;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;


namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A built-in grid used to easily configure named brushes.
	/// </summary>
	public class BrushGridGroupingControl : GridGroupingControl
	{
		/// <summary>
		/// Create a new instance of BrushGridGroupingControl
		/// </summary>
		public BrushGridGroupingControl()
		{
			InitializeDefaultSettings();
		}

		/// <summary>
		/// Initializes default settings for the grid.
		/// </summary>
		protected virtual void InitializeDefaultSettings()
		{
			// The names registered here must match the CellType strings assigned in the column
			// setup and in OnQueryCellStyleInfo.
			TableModel.CellModels.Add("SolidColorCell", new SolidBrushCellModel(TableModel));
			TableModel.CellModels.Add("BrushTypeSettingsCell", new BrushTypeSettingsCellModel(TableModel));
			TableModel.CellModels.Add("EnumCell", new EnumCellTypeModel(TableModel));

			BackColor = System.Drawing.SystemColors.Window;
			ChildGroupOptions.CacheValues = false;
			ChildGroupOptions.ShowCaption = false;
			GridVisualStyles = GridVisualStyles.Office2007Blue;
			Name = "BrushGridGroupingControl";
			Office2007ScrollBars = true;
			Office2007ScrollBarsColorScheme = Office2007ColorScheme.Default;
			TableDescriptor.AllowNew = false;
			TableDescriptor.AllowRemove = false;
			// With no activation on click, editing starts only through the grid's own flow, which
			// OnTableControlCurrentCellStartEditing can cancel.
			TableModel.Options.ActivateCurrentCellBehavior = GridCellActivateAction.None;

			GridColumnDescriptor nameColumn = new GridColumnDescriptor();
			nameColumn.AllowSort = false;
			nameColumn.HeaderText = Resources.FillObject;
			nameColumn.MappingName = "Name";
			nameColumn.Name = "Name";
			nameColumn.ReadOnly = true;
			// The name column is display-only: it cannot be entered or edited.
			nameColumn.Appearance.AnyRecordFieldCell.AllowEnter = false;
			nameColumn.Appearance.AnyRecordFieldCell.Enabled = false;

			GridColumnDescriptor brushTypeColumn = new GridColumnDescriptor();
			brushTypeColumn.AllowSort = false;
			brushTypeColumn.HeaderText = Resources.BrushType;
			brushTypeColumn.MappingName = "BrushType";
			brushTypeColumn.Name = "BrushType";
			brushTypeColumn.AllowBlink = false;
			// Uses the "EnumCell" model registered above; the drop-down is exclusive, so only
			// listed values can be chosen.
			brushTypeColumn.Appearance.AnyRecordFieldCell.CellType = "EnumCell";
			brushTypeColumn.Appearance.AnyCell.DropDownStyle = GridDropDownStyle.Exclusive;

			GridColumnDescriptor brushTypeSettingsColumn = new GridColumnDescriptor();
			brushTypeSettingsColumn.AllowSort = false;
			brushTypeSettingsColumn.HeaderText = Resources.BrushType_Settings;
			brushTypeSettingsColumn.MappingName = "BrushTypeSettings";
			brushTypeSettingsColumn.Name = "BrushTypeSettings";
			// Marked read-only by default; OnQueryCellStyleInfo overrides this per row depending
			// on the brush type.
			brushTypeSettingsColumn.ReadOnly = true;

			TableDescriptor.Columns.AddRange(new GridColumnDescriptor[]{
				nameColumn, brushTypeColumn, brushTypeSettingsColumn
			});
			TableOptions.AllowSortColumns = false;
			TableOptions.ShowRowHeader = false;
			TopLevelGroupOptions.ShowCaption = false;
			AutoPopulateRelations = false;
		}

		/// <summary>
		/// Gets/sets the grid's table descriptor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new GridTableDescriptor TableDescriptor
		{
			get { return base.TableDescriptor; }
			set { base.TableDescriptor = value; }
		}

		/// <summary>
		/// Performs custom actions when along with the base Resize event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Widths are set by index, so this assumes the name, type and settings columns stay in
			// that order.
			if (TableDescriptor.Columns.Count >= 3)
			{
				int width = ClientRectangle.Width;
				if (this.TableControl.ViewLayout.HasPartialVisibleRows)
				{
					// Reserves room for the vertical scroll bar so the columns fit without
					// horizontal scrolling.
					width -= (int)System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
				}
				// Shares are 35/25/35 percent, leaving 5 percent spare; for a 400 pixel width that
				// gives 140, 100 and 140.
				TableDescriptor.Columns[0].Width = (int)(width * 0.35);
				TableDescriptor.Columns[1].Width = (int)(width * 0.25);
				TableDescriptor.Columns[2].Width = (int)(width * 0.35);
			}
		}

		/// <summary>
		/// Performs custom actions when along with the base QueryCellStyleInfo event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnQueryCellStyleInfo(GridTableCellStyleInfoEventArgs e)
		{
			base.OnQueryCellStyleInfo(e);
			if (e.TableCellIdentity.Column != null)
			{
				if (e.TableCellIdentity.Column.Name == "BrushTypeSettings")
				{
					Record rec = e.TableCellIdentity.DisplayElement.ParentRecord;
					if (rec != null)
					{
						NamedBrushDescription namedBrushDescription = rec.GetData() as NamedBrushDescription;
						if (namedBrushDescription != null)
						{
							// The settings cell is chosen per row: solid brushes edit the colour
							// in place, gradients use a button that opens a dialog, and any other
							// type shows a disabled static cell.
							if (namedBrushDescription.BrushType == BrushType.Solid)
							{
								e.Style.CellType = "SolidColorCell";
								e.Style.ReadOnly = false;
							}
							else if (namedBrushDescription.BrushType == BrushType.Gradient)
							{
								e.Style.CellType = "BrushTypeSettingsCell";
								e.Style.ReadOnly=true;
							}
							else
							{
								e.Style.CellType = "Static";
								e.Style.Enabled = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs custom actions along with the base OnTableControlCurrentCellChanged event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnTableControlCurrentCellChanged(GridTableControlEventArgs e)
		{
			base.OnTableControlCurrentCellChanged(e);
			var cell = TableControl.CurrentCell;
			Record parent = Table.DisplayElements[cell.RowIndex].ParentRecord;
			// Ending the edit here commits a value picked from an open drop-down straight away, so
			// a change of brush type takes effect and the settings cell restyles.
			if ((parent != null) && (cell.Renderer.ControlValue != null) && cell.IsDroppedDown)
			{
				Table.EndEdit();
			}
		}

		/// <summary>
		/// Performs custom actions along with the base OnTableControlCurrentCellStartEditing event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnTableControlCurrentCellStartEditing(GridTableControlCancelEventArgs e)
		{
			GridStyleInfo style = e.TableControl.GetViewStyleInfo(e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
			// Editing is cancelled for read-only cells, including the gradient settings cells made
			// read-only per row above.
			e.Inner.Cancel = style.ReadOnly;
			base.OnTableControlCurrentCellStartEditing(e);
		}

		/// <summary>
		/// Performs custom actions along with the base OnTableControlPushButtonClick event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnTableControlPushButtonClick(GridTableControlCellPushButtonClickEventArgs e)
		{
			base.OnTableControlPushButtonClick(e);
			GridStyleInfo style = e.TableControl.GetTableViewStyleInfo(e.Inner.RowIndex, e.Inner.ColIndex);
			Record rec = e.TableControl.Table.DisplayElements[e.Inner.RowIndex].ParentRecord;
			if (rec != null)
			{
				NamedBrushDescription namedBrushDescription = rec.GetData() as NamedBrushDescription;
				if (namedBrushDescription != null && namedBrushDescription.BrushType == BrushType.Gradient)
				{
					GradientBrushTypeSettings settings = namedBrushDescription.BrushTypeSettings as GradientBrushTypeSettings;
					// The settings object is changed only when the dialog returns OK; on cancel
					// the stored gradient stays as it was.
					using (GradientBrushTypeSettingsDialog dialog = new GradientBrushTypeSettingsDialog(settings))
					{
						if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
						{
							settings.Update(dialog.GradientType, dialog.Colors);
							// Repaint so the updated gradient shows at once.
							e.TableControl.Invalidate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Performs custom actions along with the base OnSourceListListChanged event
		/// </summary>
		/// <param name="e">Data associated with the event.</param>
		protected override void OnSourceListListChanged(TableListChangedEventArgs e)
		{
			base.OnSourceListListChanged(e);
			// Repaint on every source list change so the settings cells reflect brush type changes
			// made outside the grid.
			this.TableControl.Invalidate();
		}
	}
}
