/*
 * Edits a linear gradient's direction and its ordered colours in a modal dialog. The direction
 * combo box holds the enum's converter strings. The grid is bound to a BindingList of ColorItem,
 * one row per colour, and each row shows a colour drop-down cell. The Add, Remove, Up and Down
 * buttons and the Delete key change that list, and grid record moves and list changes keep the
 * buttons' enabled state in step. Nothing is written back while editing: the OK handler copies the
 * list in order into a Color array, parses the selected combo string into the direction and closes
 * with OK, so the caller reads GradientDirection and Colors after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls.PlotGridControls
{
	/// <summary>
	/// Modal editor for a linear gradient's direction and ordered colour list. GradientDirection
	/// and Colors are only assigned when OK is clicked.
	/// </summary>
	internal class LinearGradientBrushStyleSettingsDialog : Syncfusion.Windows.Forms.Office2007Form
	{
		#region Headers
        #region Constructor
        /// <summary>
        /// The private constructor runs first, so the grid and its "ColorCell" model exist before
        /// the list is bound.
        /// </summary>
        public LinearGradientBrushStyleSettingsDialog(LinearGradientBrushStyleSettings style) : this()
        {
            // Both style and style.Colors are dereferenced with no null check, so neither may be
            // null.
            InitializeGradientDirectionCombobox(style.GradientDirection);
            InitializeColorList(style.Colors);
        }

        LinearGradientBrushStyleSettingsDialog()
		{
			InitializeComponent();

            // This event alone drives Up and Down enablement as the current record moves in the
            // grid.
            gridGroupingControl.TableModel.CurrentRecordContextChange += OnTable_CurrentRecordContextChange;
            // This key must match the CellType given to the colour column in InitializeComponent,
            // or that column will not use this cell model.
            gridGroupingControl.TableModel.CellModels.Add("ColorCell", new GridDropDownColorUIAdvCellModel(gridGroupingControl.TableModel));
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Not preloaded from the style given to the constructor, because that style only sets the
        /// combo selection. It keeps the field's default until OK parses a selected combo item.
        /// </summary>
        public LinearGradientDirection GradientDirection 
        {
            get { return m_GradientDirection;} 
        }

        /// <summary>
        /// Stays null unless the dialog was closed with OK.
        /// </summary>
        public Color[] Colors
        {
            get { return m_Colors;} 
        }
        #endregion Properties
        #endregion Headers
        #region PrivateHelpers
        /// <summary>
        /// Wraps each colour in a ColorItem in input order. An empty array gives an empty list. The
        /// grid edits this list directly, and buttonOk_Click later reads the colours back from it
        /// in the same order.
        /// </summary>
        void InitializeColorList(Color[] colors)
        {
            // Detach from the previous list so a discarded list no longer updates the buttons.
            if (m_ColorItemList != null)
            {
                m_ColorItemList.ListChanged -= OnColorItemList_ListChanged;
            }

            m_ColorItemList = new BindingList<BrushDescription.ColorItem>();
            foreach (Color color in colors)
            {
                m_ColorItemList.Add(new BrushDescription.ColorItem(color));
            }

            gridGroupingControl.DataSource = m_ColorItemList;

            // Subscribed only after filling, so the initial adds do not raise ListChanged here.
            m_ColorItemList.ListChanged += OnColorItemList_ListChanged;
        }

        void InitializeGradientDirectionCombobox(LinearGradientDirection itemToSelect)
        {
            // Clearing first stops repeated calls from duplicating the entries.
            comboBoxAdvLinearGradientDirection.Items.Clear();

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(LinearGradientDirection));
            // Enum.GetValues returns the values sorted by underlying value, which is the order the
            // combo box shows.
            foreach (LinearGradientDirection enumItem in Enum.GetValues(typeof(LinearGradientDirection)))
            {
                // NotSpecified is never offered as a choice.
                if (enumItem != LinearGradientDirection.NotSpecified)
                {
                    comboBoxAdvLinearGradientDirection.Items.Add(converter.ConvertToString(enumItem));
                }
            }
            // Items are the converter's strings, and buttonOk_Click parses them back with the same
            // converter, so the two must round-trip.
            comboBoxAdvLinearGradientDirection.SelectedItem = converter.ConvertToString(itemToSelect);
        }

        void RemoveSelectedColors()
        {
            // At least two colours always remain. Count is checked again inside the loop because
            // each deletion lowers it. With four colours and all four rows selected, deleting
            // stops once two remain.
            if (m_ColorItemList.Count > 2)
            {
                GridRangeInfoList selectedRanges;	   // a collection
                gridGroupingControl.TableControl.Selections.GetSelectedRanges(out selectedRanges, true);
                GridRangeInfo activeRange = selectedRanges.ActiveRange;
                if (activeRange != null && activeRange.IsRows)
                {
                    // Walks from Bottom to Top, so deleting a row never shifts the rows still to
                    // visit. With rows 1 to 3 selected, row 3 goes first, then 2, then 1.
                    for (int i = activeRange.Bottom; i >= activeRange.Top; --i)
                    {
                        // don't delete all colors
                        if (m_ColorItemList.Count > 2 && i >= 0 && i < gridGroupingControl.Table.DisplayElements.Count)
                        {
                            // Display elements with no parent record are skipped by the null check
                            // below.
                            Record record = gridGroupingControl.Table.DisplayElements[i].ParentRecord;
                            if (record != null)
                            {
                                gridGroupingControl.Table.DeleteRecord(record);
                            }
                        }
                    }
                }
                // Refreshes Remove after the loop, whatever ListChanged has already reported.
                UpdateRemoveButtonState();
            }
        }

        /// <summary>
        /// Enables Remove only while more than two colours exist, matching the minimum in
        /// RemoveSelectedColors. When a record move enables the button at a lower count, the count
        /// check in RemoveSelectedColors still blocks the deletion.
        /// </summary>
        void UpdateRemoveButtonState()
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
        #endregion PrivateHelpers
        #region Private Event Methods
        void OnTableControlCurrentCellKeyDown(object sender, GridTableControlKeyEventArgs e)
		{
			// Marked handled so the grid does not act on the Delete key itself and skip the
			// two-colour minimum.
			if (e.Inner.KeyData == Keys.Delete)
			{
                RemoveSelectedColors();
				e.Inner.Handled = true;
			}
		}

		void OnTableControlCurrentCellChanged(object sender, GridTableControlEventArgs e)
		{
			GridCurrentCell c = gridGroupingControl.TableControl.CurrentCell;
			// The current cell's row index is used directly as a DisplayElements index, the same
			// mapping the remove and move code use for selected ranges.
			Record r = gridGroupingControl.Table.DisplayElements[c.RowIndex].ParentRecord;
			// If the current cell moves while the colour drop-down is open, end the edit so the
			// chosen value is written to the record.
			if (r != null && c.Renderer.ControlValue != null && c.IsDroppedDown)
				gridGroupingControl.Table.EndEdit();
		}

        /// <summary>
        /// Keeps the Up, Down and Remove buttons in step with the current record's position in
        /// Table.Records.
        /// </summary>
        void OnTable_CurrentRecordContextChange(object sender, CurrentRecordContextChangeEventArgs e)
        {
            if (e.Action == CurrentRecordAction.MovedToRecord)
            {
                Record record = e.Record as Record;
                if (record != null)
                {
                    // IndexOf gives -1 for a record not in the table, which disables Up and
                    // Remove.
                    int position = gridGroupingControl.Table.Records.IndexOf(record);
                    // Up is enabled for any record after the first. With three records, position 0
                    // disables Up, while positions 1 and 2 enable it.
                    if (position > 0)
                    {
                        buttonUp.Enabled = true;
                    }
                    else
                    {
                        buttonUp.Enabled = false;
                    }

                    // Down is disabled on the last record. With three records, position 2 meets 2
                    // >= 2, and a single record at position 0 meets 0 >= 0, so both disable Down.
                    if (position >= gridGroupingControl.Table.Records.Count - 1)
                    {
                        buttonDown.Enabled = false;
                    }
                    else
                    {
                        buttonDown.Enabled = true;
                    }

                    // remove if row selected
                    buttonRemove.Enabled = (position >= 0);
                }
                else
                {
                    buttonUp.Enabled = false;
                    buttonDown.Enabled = false;
                    buttonRemove.Enabled = false;
                }
            }
            else if (e.Action == CurrentRecordAction.LeaveRecord)
            {
                // Leaving a record turns all three off until another record is entered.
                buttonUp.Enabled = false;
                buttonRemove.Enabled = false;
                buttonDown.Enabled = false;
            }
        }

        void OnColorItemList_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only adds and deletes change the count. Editing a colour does not affect the remove
            // rule.
            if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemAdded)
            {
                UpdateRemoveButtonState();
            }
        }

        /// <summary>
        /// The new item is appended, so it becomes the last colour of the gradient once OK is
        /// pressed.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            m_ColorItemList.Add(new BrushDescription.ColorItem());
            UpdateRemoveButtonState();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedColors();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveSelectedRecord(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveSelectedRecord(1);
        }

        /// <summary>
        /// A negative value moves up and a positive value moves down. It only acts when a single
        /// row is selected as cells. Moves that fall outside the list are ignored: with four
        /// colours, moving index 3 by +1 gives 4, so nothing happens.
        /// </summary>
        void MoveSelectedRecord(int positions)
        {
            if (positions == 0)
            {
                return;
            }
            GridRangeInfoList selectedRanges;	   // a collection
            gridGroupingControl.TableControl.Selections.GetSelectedRanges(out selectedRanges, true);
            GridRangeInfo activeRange = selectedRanges.ActiveRange;
            // Requires a cell range of one row, unlike RemoveSelectedColors, which requires a row
            // range.
            if (activeRange != null && activeRange.IsCells && activeRange.Height == 1)
            {
                Record record = gridGroupingControl.Table.DisplayElements[activeRange.Top].ParentRecord;
                BrushDescription.ColorItem colorItem = record.GetData() as BrushDescription.ColorItem;
                // The index in the bound list is the order the grid shows and the order OK writes
                // out.
                var pos = m_ColorItemList.IndexOf(colorItem);

                // The reinserted item is a new ColorItem built from Color alone.
                var copy = new BrushDescription.ColorItem(colorItem.Color);

                int newPos = pos + positions;
                if (newPos >= 0 && newPos < m_ColorItemList.Count)
                {
                    // Removal comes before insertion, so newPos indexes the shortened list. Moving
                    // index 1 by +1 removes the item, then inserts its copy at 2.
                    m_ColorItemList.Remove(colorItem);

                    m_ColorItemList.Insert(newPos, copy);
                    // Make the grid refresh its display after the bound list was rearranged.
                    gridGroupingControl.Table.TableDirty = true;
                }
            }
        }

        /// <summary>
        /// Handles OK: reads the bound list and the combo selection back into the properties the
        /// caller reads, then closes the dialog.
        /// </summary>
        void buttonOk_Click(object sender, EventArgs e)
        {
            // List order is the gradient's colour order.
            IList<Color> colorList = new List<Color>();
            foreach (BrushDescription.ColorItem colorItem in this.m_ColorItemList)
            {
                colorList.Add(colorItem.Color);
            }
            // ToArray builds a new array, so Colors does not share storage with the bound list.
            m_Colors = colorList.ToArray();

            var converter = TypeDescriptor.GetConverter(typeof(LinearGradientDirection));
            // With no direction chosen, the direction stays NotSpecified.
            if (comboBoxAdvLinearGradientDirection.SelectedItem != null)
            {
                m_GradientDirection = (LinearGradientDirection)converter.ConvertFromString(comboBoxAdvLinearGradientDirection.SelectedItem as string);
            }

            // Set before Close so the caller reads OK.
            this.DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Leaves GradientDirection and Colors untouched, so the caller must check DialogResult
        /// before reading them.
        /// </summary>
        void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

		/// <summary>
		/// Child controls are disposed along with the form by base.Dispose. The components
		/// container covers what was registered with it, such as formBackgroundPanel, which is
		/// constructed with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion Private Event Methods

		#region Windows Forms Designer generated code
		/// <summary>
		/// Builds the layout, one colour column using the "ColorCell" type, and the event wiring
		/// for the grid and buttons. The column's MappingName must name a property of
		/// BrushDescription.ColorItem, or the grid has no value to show in that column. Text and
		/// positions come from the resource file.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearGradientBrushStyleSettingsDialog));
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor1 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            this.formBackgroundPanel = new Mivotor.Common.Controls.FormBackgroundPanel(this.components);
            this.gridGroupingControl = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.separatorLineColors = new Mivotor.Common.Controls.SeparatorLine();
            this.labelGradientType = new System.Windows.Forms.Label();
            this.comboBoxAdvLinearGradientDirection = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel)).BeginInit();
            this.formBackgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvLinearGradientDirection)).BeginInit();
            this.SuspendLayout();
            // 
            // formBackgroundPanel
            // 
            this.formBackgroundPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.WhiteSmoke, System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(243)))), ((int)(((byte)(255))))));
            this.formBackgroundPanel.Border3DStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.formBackgroundPanel.Controls.Add(this.gridGroupingControl);
            this.formBackgroundPanel.Controls.Add(this.buttonRemove);
            this.formBackgroundPanel.Controls.Add(this.buttonAdd);
            this.formBackgroundPanel.Controls.Add(this.buttonDown);
            this.formBackgroundPanel.Controls.Add(this.buttonUp);
            this.formBackgroundPanel.Controls.Add(this.buttonCancel);
            this.formBackgroundPanel.Controls.Add(this.buttonOk);
            this.formBackgroundPanel.Controls.Add(this.separatorLineColors);
            this.formBackgroundPanel.Controls.Add(this.labelGradientType);
            this.formBackgroundPanel.Controls.Add(this.comboBoxAdvLinearGradientDirection);
            resources.ApplyResources(this.formBackgroundPanel, "formBackgroundPanel");
            this.formBackgroundPanel.Name = "formBackgroundPanel";
            this.formBackgroundPanel.Office2007ColorSchema = Syncfusion.Windows.Forms.Office2007Theme.Default;
            // 
            // gridGroupingControl
            // 
            this.gridGroupingControl.BackColor = System.Drawing.SystemColors.Window;
            this.gridGroupingControl.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
            resources.ApplyResources(this.gridGroupingControl, "gridGroupingControl");
            this.gridGroupingControl.Name = "gridGroupingControl";
            // 
            // 
            // 
            this.gridGroupingControl.TableDescriptor.Appearance.AddNewRecordFieldCell.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Double, System.Drawing.Color.LightBlue, Syncfusion.Windows.Forms.Grid.GridBorderWeight.Thick);
            gridColumnDescriptor1.Appearance.AnyRecordFieldCell.CellType = "ColorCell";
            gridColumnDescriptor1.MappingName = "ChromeleonColor";
            gridColumnDescriptor1.Name = "ChromeleonColor";
            gridColumnDescriptor1.Width = 252;
            this.gridGroupingControl.TableDescriptor.Columns.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor[] {
            gridColumnDescriptor1});
            this.gridGroupingControl.TableOptions.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.gridGroupingControl.TableOptions.ShowRowHeader = true;
            this.gridGroupingControl.TopLevelGroupOptions.ShowAddNewRecordAfterDetails = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowCaption = false;
            this.gridGroupingControl.TopLevelGroupOptions.ShowColumnHeaders = false;
            this.gridGroupingControl.VersionInfo = "7.303.0.20";
            this.gridGroupingControl.TableControlCurrentCellChanged += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableControlEventHandler(this.OnTableControlCurrentCellChanged);
            this.gridGroupingControl.TableControlCurrentCellKeyDown += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableControlKeyEventHandler(this.OnTableControlCurrentCellKeyDown);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Image = global::Mivotor.Common.Controls.Properties.Resources.MoveDown_16x16;
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Image = global::Mivotor.Common.Controls.Properties.Resources.MoveUp_16x16;
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // separatorLineColors
            // 
            this.separatorLineColors.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineColors.Image = null;
            this.separatorLineColors.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineColors, "separatorLineColors");
            this.separatorLineColors.Name = "separatorLineColors";
            this.separatorLineColors.TabStop = false;
            // 
            // labelGradientType
            // 
            resources.ApplyResources(this.labelGradientType, "labelGradientType");
            this.labelGradientType.BackColor = System.Drawing.Color.Transparent;
            this.labelGradientType.Name = "labelGradientType";
            // 
            // comboBoxAdvLinearGradientDirection
            // 
            this.comboBoxAdvLinearGradientDirection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.comboBoxAdvLinearGradientDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAdvLinearGradientDirection, "comboBoxAdvLinearGradientDirection");
            this.comboBoxAdvLinearGradientDirection.Name = "comboBoxAdvLinearGradientDirection";
            this.comboBoxAdvLinearGradientDirection.Style = Syncfusion.Windows.Forms.VisualStyle.Office2007;
            // 
            // LinearGradientBrushStyleSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.formBackgroundPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LinearGradientBrushStyleSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.formBackgroundPanel)).EndInit();
            this.formBackgroundPanel.ResumeLayout(false);
            this.formBackgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroupingControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAdvLinearGradientDirection)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion Windows Forms Designer generated code

		#region Private Variables
		/// <summary>
		/// Created in InitializeComponent and released in Dispose.
		/// </summary>
		IContainer components;
        private FormBackgroundPanel formBackgroundPanel;
        private SeparatorLine separatorLineColors;
        private Label labelGradientType;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv comboBoxAdvLinearGradientDirection;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl gridGroupingControl;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Written only by buttonOk_Click, and only when a combo item is selected.
        /// </summary>
        private LinearGradientDirection m_GradientDirection;
        private Color[] m_Colors;
        /// <summary>
        /// The grid's data source. Each InitializeColorList call replaces it with a new list.
        /// </summary>
        private BindingList<BrushDescription.ColorItem> m_ColorItemList;
		#endregion Private Variables

	}
}
