/*
 * Configures a Syncfusion grouping grid for editing pen settings per record: a read-only name
 * column, then colour, line width and dash type columns, each bound by mapping name to a record
 * field and drawn by a custom cell model registered under the name its CellType uses. The
 * constructor applies these settings and then hooks the table control's current-cell change, where
 * a value picked in an editor cell is written straight into the record and the edit is ended.
 * Resizing splits the client width over the four columns by fixed shares, and editing is refused
 * for any cell whose style is read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Mivotor.Common.Controls;
using Mivotor.Common.Controls.PlotControls;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls
{
	public class PenGridGroupingControl : GridGroupingControl
	{
		public PenGridGroupingControl()
			: base()
		{
			InitializeDefaultSettings();
			// The handler copies each editor value into its record as soon as the current cell
			// changes, so edits are committed without leaving the row.
			base.TableControl.CurrentCellChanged += new EventHandler(TableControl_CurrentCellChanged);
		}


		#region Protected Methods

		/// <summary>
		/// The key strings passed to CellModels.Add must match the CellType values set on the
		/// column descriptors below for those columns to use these models.
		/// </summary>
		protected virtual void InitializeDefaultSettings()
		{
			// Add utility cellmodel's to  the grids cellmodel
			TableModel.CellModels.Add("ColorAdvDropDown", new GridDropDownColorUIAdvCellModel(base.TableModel));
			TableModel.CellModels.Add("LineStyleComboBox", new DashTypeComboBoxCellModel(base.TableModel));
			TableModel.CellModels.Add("LineWidthComboBox", new LineWidthComboBoxCellModel(base.TableModel));

			// Setup the properties for the PenGridGroupingControl
			this.BackColor = System.Drawing.SystemColors.Window;
			ChildGroupOptions.CacheValues = false;
			ChildGroupOptions.ShowCaption = false;
			GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
			this.Name = "PenGridGroupingControl";
			this.Office2007ScrollBars = true;
			this.Office2007ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2007ColorScheme.Default;
			TableDescriptor.AllowNew = false;
			TableDescriptor.AllowRemove = false;
			// The Name column's ReadOnly flag is what OnTableControlCurrentCellStartEditing checks
			// to cancel editing there.
			GridColumnDescriptor nameColumnDescriptor = new GridColumnDescriptor() {AllowSort = false, HeaderText = Common.Controls.Properties.Resources.LineObject,
			    	MappingName = "Name", Name = "Name", ReadOnly = true};
			GridColumnDescriptor lineColorColumnDescriptor = new GridColumnDescriptor() { AllowSort = false, 
				Appearance = { AnyRecordFieldCell = { CellType = "ColorAdvDropDown"}}, HeaderText = Mivotor.Common.Controls.Properties.Resources.Color,
			    MappingName = "ChromeleonColor", Name = "ChromeleonColor"};
			GridColumnDescriptor widthColumnDescriptor = new GridColumnDescriptor() {
			    Appearance = {AnyRecordFieldCell = {CacheValues = false, CellType = "LineWidthComboBox"}}, HeaderText = Mivotor.Common.Controls.Properties.Resources.Width,
			    MappingName = "LineWidth", Name = "LineWidth"};
			GridColumnDescriptor lineStyleComboColumnDescriptor = new GridColumnDescriptor(){
			    Appearance = {AnyRecordFieldCell = {CacheValues = false, CellType = "LineStyleComboBox"}}, HeaderText = Mivotor.Common.Controls.Properties.Resources.DashStyle,
			    MappingName = "DashType", Name = "DashType"};

			// This order fixes the column indices OnResize writes to: 0 name, 1 colour, 2 width, 3
			// dash type.
			TableDescriptor.Columns.AddRange(new GridColumnDescriptor[] {nameColumnDescriptor, lineColorColumnDescriptor,
			                                 							 widthColumnDescriptor, lineStyleComboColumnDescriptor});
			TableOptions.AllowSortColumns = false;
			TableOptions.CacheValues = false;
			TableOptions.ShowRowHeader = false;
			TopLevelGroupOptions.CacheValues = false;
			TopLevelGroupOptions.ShowCaption = false;
		}

        /// <summary>
        /// Gets the underlying <see cref="GridTableDescriptor"/>. The owner of this GridControl is responsible to implementing the <see cref="GridTableDescriptor"/>
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new GridTableDescriptor TableDescriptor
		{
			// The attributes on this redeclaration keep it out of the property grid and out of
			// designer-generated code; get and set only forward to the base.
			get
			{
				return base.TableDescriptor;
			}
			set
			{
				base.TableDescriptor = value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

		    // The count check also guarantees that indices 0 to 3 used below exist.
		    if (TableDescriptor.Columns.Count >= 4) //hold up on loading so TableDescriptor has time to intialize (null ref error)
		    {
		        int columnWidth = ClientRectangle.Width;

		        // When some rows are only partly visible a vertical scroll bar takes part of the
		        // client area, so its width is left out of the split.
		        if (this.TableControl.ViewLayout.HasPartialVisibleRows)
		        {
		            columnWidth -= SystemInformation.VerticalScrollBarWidth;
		        }
		        // The shares 35, 25, 20 and 20 percent add up to the full width; for example 400
		        // px with no scroll bar gives 140, 100, 80 and 80 px, each truncated by the int
		        // cast.
		        TableDescriptor.Columns[0].Width = (int)(columnWidth * (0.35));
		        TableDescriptor.Columns[1].Width = (int)(columnWidth * (0.25));
		        TableDescriptor.Columns[2].Width = (int)(columnWidth * 0.2);
		        TableDescriptor.Columns[3].Width = (int)(columnWidth * 0.2);
		    }
		}

		protected override void OnTableControlCurrentCellStartEditing(GridTableControlCancelEventArgs e)
		{
			// Uses the resolved view style of the current cell, so a column-level ReadOnly such as
			// the Name column's cancels editing before it starts.
			GridStyleInfo gridStyleInfo = e.TableControl.GetViewStyleInfo(e.TableControl.CurrentCell.RowIndex, e.TableControl.CurrentCell.ColIndex);
			e.Inner.Cancel = gridStyleInfo.ReadOnly;
			base.OnTableControlCurrentCellStartEditing(e);
		}

		#endregion

        /// <summary>
        /// Handles the CurrentCellChanged event of the table control.
        /// </summary>
        private void TableControl_CurrentCellChanged(object sender, EventArgs e)
        {
            var cell = TableControl.CurrentCell;

            // Maps the grid row back to its record; if the display element has no parent record,
            // or the renderer holds no value, nothing is written.
            Record rec = Table.DisplayElements[cell.RowIndex].ParentRecord;
            if (null != rec && null != cell.Renderer.ControlValue)
            {
            	// The colour value is committed only while its drop-down is open, whereas width
            	// and dash type are committed on any change. Each branch casts the renderer's
            	// control value to the field's type, so a value of another type throws here, and
            	// EndEdit then closes the edit on the table.
            	if (cell.ColIndex == 2 && cell.IsDroppedDown)
            	{
            		rec.SetValue("ChromeleonColor", (ChromeleonColor)cell.Renderer.ControlValue);
            		Table.EndEdit();
            	}
            	else if (cell.ColIndex == 3)
            	{
		    		rec.SetValue("LineWidth", (LineWidth)cell.Renderer.ControlValue);
		    		Table.EndEdit();
            	}
            	else if (cell.ColIndex == 4)
            	{
		    		rec.SetValue("DashType", (DashType)cell.Renderer.ControlValue);
		    		Table.EndEdit();
            	}
            }
        }

    }
}
