/*
 * Hosts a three-column grouping grid that lists fill objects by name, their brush type (picked
 * from an enum drop-down) and their brush settings. The constructor registers custom cell models
 * under string keys. OnQueryCellStyleInfo then assigns one of those keys to each settings cell by
 * brush type: an editable color cell, a button cell or a disabled static cell. A button press in a
 * gradient cell reaches OnTableControlPushButtonClick, which edits the settings in a dialog.
 * Column widths are relative fractions, turned into pixels whenever the control resizes or either
 * fraction changes.
 */
using System;
using System.Collections.Generic;
using Mivotor.Common.Plotting.Geometry;
using Mivotor.Common.Plotting.Views.Gdi;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Syncfusion.Grouping;
using Mivotor.Common.Controls.Properties;
using System.Windows.Forms;

namespace Mivotor.Common.Controls.PlotGridControls
{
    public class BrushStyleGridControl : StyleGridControl
    {
        /// <summary>
        /// Fraction of the usable width given to the name column; the settings column gets whatever
        /// the name and brush type fractions leave over.
        /// </summary>
        const double DefaultNameColumnWidth = 0.2;
        [System.ComponentModel.DefaultValue(DefaultNameColumnWidth)]
        [System.ComponentModel.Description("The relative width of the name column")]
        [System.ComponentModel.Category("Layout"), System.ComponentModel.Localizable(true)]
        public double NameColumnWidth
        {
            get { return m_NameColumnWidth; }
            // No range check here; SetColumnWidths falls back to all three defaults when the two
            // fractions add up to more than 1.
            set
            {
                m_NameColumnWidth = value;
                SetColumnWidths();
                Invalidate();
            }
        }
        double m_NameColumnWidth = DefaultNameColumnWidth;

        const double DefaultBrushTypeColumnWidth = 0.25;
        [System.ComponentModel.Category("Layout"), System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Description("The relative width of the brush type column")]
        [System.ComponentModel.DefaultValue(DefaultBrushTypeColumnWidth)]
        public double BrushTypeColumnWidth
        {
            get { return m_BrushTypeColumnWidth; }
            set
            {
                m_BrushTypeColumnWidth = value;
                SetColumnWidths();
                Invalidate();
            }
        }
        double m_BrushTypeColumnWidth = DefaultBrushTypeColumnWidth;
        /// <summary>
        /// Read only by the SetColumnWidths fallback; together with the other two defaults it sums
        /// to exactly 1 (0.2 + 0.25 + 0.55).
        /// </summary>
        const double DefaultBrushTypeSettingColumnWidth = 0.55;

        public BrushStyleGridControl()
        {
            // These keys must match the CellType strings set on the brush type column and in
            // OnQueryCellStyleInfo.
            GridControl.TableModel.CellModels.Add("SolidColorCell", new SolidBrushStyleSettingsCellModel(GridControl.TableModel));
            GridControl.TableModel.CellModels.Add("BrushStyleSettingsCell", new BrushStyleSettingsCellModel(GridControl.TableModel));
            GridControl.TableModel.CellModels.Add("EnumCell", new EnumCellTypeModel(GridControl.TableModel));

            GridColumnDescriptor Name = new GridColumnDescriptor();
            Name.AllowSort = false;
            Name.HeaderText = Resources.FillObject;
            Name.MappingName = "Name";
            Name.Name = "Name";
            Name.ReadOnly = true;
            Name.Appearance.AnyRecordFieldCell.AllowEnter = false;
            // Name cells are read-only and disabled, so the current cell cannot enter them.
            Name.Appearance.AnyRecordFieldCell.Enabled = false;

            GridColumnDescriptor brushType = new GridColumnDescriptor();
            brushType.AllowSort = false;
            brushType.HeaderText = Resources.BrushType;
            brushType.MappingName = "BrushType";
            brushType.Name = "BrushType";
            brushType.AllowBlink = false;
            // Brush type is edited through the enum cell registered above; the Exclusive drop-down
            // style limits input to the list entries.
            brushType.Appearance.AnyRecordFieldCell.CellType = "EnumCell";
            brushType.Appearance.AnyCell.DropDownStyle = GridDropDownStyle.Exclusive;

            GridColumnDescriptor fillDescription = new GridColumnDescriptor();
            fillDescription.AllowSort = false;
            fillDescription.HeaderText = Resources.BrushType_Settings;
            fillDescription.MappingName = "BrushStyleSettings";
            fillDescription.Name = "BrushStyleSettings";
            // OnQueryCellStyleInfo overrides this per cell and clears ReadOnly only for solid
            // brushes.
            fillDescription.ReadOnly = true;

            // SetColumnWidths addresses these columns by index 0, 1 and 2, so this order fixes
            // which fraction applies to which column.
            GridControl.TableDescriptor.Columns.AddRange(new GridColumnDescriptor[] { Name, brushType, fillDescription });
            GridControl.Resize += new EventHandler(OnGridControl_Resize);
            GridControl.QueryCellStyleInfo += new GridTableCellStyleInfoEventHandler(OnQueryCellStyleInfo);
            GridControl.TableControlPushButtonClick += new GridTableControlCellPushButtonClickEventHandler(OnTableControlPushButtonClick);
        }

        private void OnGridControl_Resize(object sender, EventArgs e)
        {
            SetColumnWidths();
        }

        private void OnQueryCellStyleInfo(object sender, GridTableCellStyleInfoEventArgs e)
        {
            // Only settings-column cells are restyled; all other cells keep their column
            // descriptor style.
            if (e.TableCellIdentity.Column != null &&
                e.TableCellIdentity.Column.Name == "BrushStyleSettings")
            {
                Record record = e.TableCellIdentity.DisplayElement.ParentRecord;
                if (record != null)
                {
                    BrushStyleDescription description = record.GetData() as BrushStyleDescription;
                    if (description != null)
                    {
                        // Solid gets an inline color editor, so the cell must be writable;
                        // Gradient stays read-only and changes only through the button dialog; any
                        // other brush type becomes a disabled static cell.
                        if (description.BrushType == BrushType.Solid)
                        {
                            e.Style.CellType = "SolidColorCell";
                            e.Style.ReadOnly = false;
                        }
                        else if (description.BrushType == BrushType.Gradient)
                        {
                            e.Style.CellType = "BrushStyleSettingsCell";
                            e.Style.ReadOnly = true;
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

        private void OnTableControlPushButtonClick(object sender, GridTableControlCellPushButtonClickEventArgs e)
        {
            GridTableViewStyleInfo tableViewStyleInfo = e.TableControl.GetTableViewStyleInfo(e.Inner.RowIndex, e.Inner.ColIndex);
            // The pressed row index is mapped through the table's display elements to the record
            // behind it.
            Record record = e.TableControl.Table.DisplayElements[e.Inner.RowIndex].ParentRecord;

            if (record != null)
            {
                BrushStyleDescription description = record.GetData() as BrushStyleDescription;
                if (description != null)
                {
                    if (description.BrushType == BrushType.Gradient)
                    {
                        LinearGradientBrushStyleSettings settings = description.BrushStyleSettings as LinearGradientBrushStyleSettings;
                        using (LinearGradientBrushStyleSettingsDialog dlg = new LinearGradientBrushStyleSettingsDialog(settings))
                        {
                            // Settings change only when the dialog returns OK; Invalidate then
                            // repaints the cell so the swatch shows the new gradient.
                            if (dlg.ShowDialog(this) == DialogResult.OK)
                            {
                                settings.Update(dlg.GradientDirection, dlg.Colors);
                                e.TableControl.Invalidate();
                            }
                        }
                    }
                }
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrushStyleGridControl));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            Name = "BrushStyleGridControl";
            ResumeLayout(false);

        }

        private void SetColumnWidths()
        {
            if (this.GridControl.TableDescriptor.Columns.Count >= 2)
            {
                // Three pixels are held back from the client width, and the vertical scroll bar
                // width is also removed when the view has partially visible rows.
                int clntWidth = this.ClientRectangle.Width - 3;
                if (GridControl.TableControl.ViewLayout.HasPartialVisibleRows == true)
                {
                    clntWidth -= SystemInformation.VerticalScrollBarWidth;
                }

                double nameColWidth = this.NameColumnWidth;
                double brushTypeColWidth = this.BrushTypeColumnWidth;
                double brushTypeSettingWidth = 1.0 - (this.NameColumnWidth + this.BrushTypeColumnWidth);
                // Example: fractions 0.6 and 0.5 leave -0.1, so all columns revert to 0.2, 0.25
                // and 0.55.
                if (brushTypeSettingWidth < 0.0)
                {
                    nameColWidth = DefaultNameColumnWidth;
                    brushTypeColWidth = DefaultBrushTypeColumnWidth;
                    brushTypeSettingWidth = DefaultBrushTypeSettingColumnWidth;
                }

                // Widths are truncated to whole pixels: with 500 usable pixels and the defaults,
                // the columns get 100, 125 and 275.
                this.GridControl.TableDescriptor.Columns[0].Width = (int)(clntWidth * nameColWidth);
                this.GridControl.TableDescriptor.Columns[1].Width = (int)(clntWidth * brushTypeColWidth);
                this.GridControl.TableDescriptor.Columns[2].Width = (int)(clntWidth * brushTypeSettingWidth);
            }
        }
    }
}
