/*
 * Edits a gradient's type and its ordered list of colors inside a modal form. The public
 * constructor fills the type drop-down from the GradientType enum and binds a BindingList of
 * ColorItem to the grid. The Add and Remove buttons and the Delete key change that list, and the
 * Remove button stays enabled only while more than two colors remain. OK copies the colors in list
 * order and the parsed drop-down choice into fields read through GradientType and Colors. Cancel
 * leaves those fields unset, so Colors is null unless OK was clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Mivotor.Common.Controls.PlotGridControls;

namespace Mivotor.Common.Controls
{
    internal partial class GradientBrushTypeSettingsDialog : Office2007Form
    {
        /// <summary>
        /// Written only by buttonOk_Click; until then it holds the enum's default value.
        /// </summary>
        private GradientType m_GradientType;
        private Color[] m_Colors;
        private BindingList<Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem> m_ColorItemList;

        public GradientBrushTypeSettingsDialog(GradientBrushTypeSettings settings)
            : this()
        {
            InitializeGradientTypeCombobox((settings as GradientBrushTypeSettings).GradientType);
            InitializeColorList((settings as GradientBrushTypeSettings).Colors);
        }

        private GradientBrushTypeSettingsDialog()
        {
            InitializeComponent();
            // The designer's only column asks for CellType "ColorCell", so this registers a
            // drop-down color model under that name on the grid's table model.
            this.gridGroupingControl.TableModel.CellModels.Add("ColorCell", new GridDropDownColorUIAdvCellModel(this.gridGroupingControl.TableModel));
        }

        public GradientType GradientType
        {
            get { return m_GradientType; }
        }

        public Color[] Colors
        {
            get { return m_Colors; }
        }

        private void InitializeColorList(Color[] colors)
        {
            // Detaches the handler from a previous list so it no longer updates the button after
            // being replaced.
            if (m_ColorItemList != null)
            {
                m_ColorItemList.ListChanged -= OnColorItemList_ListChanged;
            }
            m_ColorItemList = new BindingList<Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem>();
            foreach (Color color in colors)
            {
                m_ColorItemList.Add(new Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem(color));
            }
            // The list is filled before ListChanged is subscribed, so the initial adds never call
            // UpdateRemoveButtonState.
            this.gridGroupingControl.DataSource = m_ColorItemList;
            m_ColorItemList.ListChanged += OnColorItemList_ListChanged;
        }

        private void InitializeGradientTypeCombobox(GradientType typeToSelect)
        {
            comboBoxAdvGradientType.Items.Clear();
            System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(GradientType));
            foreach (GradientType gradientType in Enum.GetValues(typeof(GradientType)))
            {
                // UnknownEnumValue is never offered. The items are the converter's strings, and
                // buttonOk_Click parses the selection back with the same converter.
                if (gradientType != GradientType.UnknownEnumValue)
                {
                    comboBoxAdvGradientType.Items.Add(converter.ConvertToString(gradientType));
                }
            }
            // Uses the same converter string as the items, so the setting's type is preselected
            // when it is one of them.
            comboBoxAdvGradientType.SelectedItem = converter.ConvertToString(typeToSelect);
        }

        private void RemoveSelectedColors()
        {
            // The dialog never lets the list drop below two colors.
            if (m_ColorItemList.Count > 2)
            {
                GridRangeInfoList outList = null;
                this.gridGroupingControl.TableControl.Selections.GetSelectedRanges(out outList, true);
                GridRangeInfo activeRange = outList.ActiveRange;
                if ((activeRange != null) && activeRange.IsRows)
                {
                    // Walks from the bottom row up, so a deletion does not shift rows still to
                    // visit. With 4 colors and rows 3 to 5 selected, row 5 and row 4 are deleted,
                    // leaving 2, and row 3 is kept.
                    for (int index = activeRange.Bottom; index >= activeRange.Top; index--)
                    {
                        if (m_ColorItemList.Count > 2)
                        {
                            Record record = this.gridGroupingControl.Table.DisplayElements[index].ParentRecord;
                            // Display elements without a parent record are skipped.
                            if (record != null)
                            {
                                this.gridGroupingControl.Table.DeleteRecord(record);
                            }
                        }
                    }
                }
                UpdateRemoveButtonState();
            }
        }

        private void UpdateRemoveButtonState()
        {
            if (m_ColorItemList.Count <= 2)
            {
                buttonRemove.Enabled = false;
            }
            else
            {
                buttonRemove.Enabled = true;
            }
        }

        private void OnTableControlCurrentCellKeyDown(object sender, GridTableControlKeyEventArgs e)
        {
            // Marking the key handled keeps the grid from acting on Delete itself.
            if (e.Inner.KeyData == Keys.Delete)
            {
                RemoveSelectedColors();
                e.Inner.Handled = true;
            }
        }

        private void OnTableControlCurrentCellChanged(object sender, GridTableControlEventArgs e)
        {
            GridCurrentCell currentCell = this.gridGroupingControl.TableControl.CurrentCell;
            Record record = this.gridGroupingControl.Table.DisplayElements[currentCell.RowIndex].ParentRecord;
            // While the color drop-down is open with a value, ending the edit writes the chosen
            // color into its record at once.
            if (record != null && currentCell.Renderer.ControlValue != null && currentCell.IsDroppedDown)
            {
                gridGroupingControl.Table.EndEdit();
            }
        }

        private void OnColorItemList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Deletes made by Table.DeleteRecord on the bound list also arrive here.
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemAdded)
            {
                UpdateRemoveButtonState();
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The parameterless ColorItem starts as white.
            m_ColorItemList.Add(new Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem());
            UpdateRemoveButtonState();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedColors();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // Moves the grid's current record one step up. No item of m_ColorItemList is touched
            // here.
            gridGroupingControl.Table.NavigateCurrentRecordUp(1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            gridGroupingControl.Table.NavigateCurrentRecordDown(1);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            IList<Color> colors = new List<Color>();
            foreach (Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem colorItemValue in m_ColorItemList)
            {
                colors.Add((colorItemValue as Mivotor.Common.Controls.PlotGridControls.BrushDescription.ColorItem).Color);
            }
            // Colors keep the grid's list order.
            m_Colors = colors.ToArray();
            {
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(GradientType));
                string gradientTypeName = comboBoxAdvGradientType.SelectedItem as string;
                // Parses the selected string with the converter that produced the combo items.
                m_GradientType = (GradientType)converter.ConvertFromString(gradientTypeName);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
