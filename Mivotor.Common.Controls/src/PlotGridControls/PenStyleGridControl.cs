/*
 * Shows pen settings in a four-column grid (read-only name, line width, dash type, colour) inside
 * the grid hosted by StyleGridControl, with each column's width kept as a share of the available
 * width. The constructor registers the custom cell models, adds the columns in that order and
 * subscribes to the hosted grid's Resize event. The three public width properties store shares for
 * the first three columns, and the colour column gets whatever is left of 1.0. Any change to a
 * share or to the grid's size recomputes all four pixel widths through SetColumnWidths.
 */
#region Using directives

using System;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Mivotor.Common.Controls.Properties;
using Mivotor.Common.Plotting.Model;
using Mivotor.Common.Plotting;
#endregion

namespace Mivotor.Common.Controls.PlotGridControls
{
	public class PenStyleGridControl : StyleGridControl
	{
		#region Constants

		/// <summary>
		/// The defaults add up to 1.0, and SetColumnWidths falls back to all four of them together
		/// when the configured shares leave nothing for the colour column.
		/// </summary>
		private const double DefaultNameColumnWidth = .20;
		private const double DefaultLineWidthColumnWidth = .25;
		private const double DefaultDashTypeColumnWidth = .25;
		private const double DefaultColorColumnWidth = 0.3;

		#endregion

		#region Private variables

		/// <summary>
		/// The shares are stored as given; the only adjustment is the fallback in SetColumnWidths
		/// when their sum reaches 1.0 or more.
		/// </summary>
		private double m_NameColumnWidth = DefaultNameColumnWidth;
		private double m_LineWidthColumnWidth = DefaultLineWidthColumnWidth;
        private double m_DashTypeColumnWidth = DefaultDashTypeColumnWidth;

        #endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PenStyleGridControl"/> class.
		/// </summary>
		public PenStyleGridControl()
			: base()
		{
            // The keys registered here are the CellType names that the column descriptors below
            // refer to.
            GridControl.TableModel.CellModels.Add("ColorCell", new GridDropDownColorUIAdvCellModel(GridControl.TableModel));
            GridControl.TableModel.CellModels.Add("LineStyleComboBox", new DashTypeComboBoxCellModel(GridControl.TableModel));
			GridControl.TableModel.CellModels.Add("LineWidthComboBox", new LineWidthComboBoxCellModel(GridControl.TableModel));
            // The name cannot be edited or even entered: ReadOnly is set on the column, and
            // AllowEnter and Enabled are false on every record cell.
            GridColumnDescriptor nameColumnDescriptor = new GridColumnDescriptor()
            {
                AllowSort = false,
                HeaderText = Mivotor.Common.Controls.Properties.Resources.LineObject,
                MappingName = "Name",
                Name = "Name",
                ReadOnly = true,
                Appearance =
                {
                    AnyRecordFieldCell =
                        {
                            AllowEnter = false,
                            Enabled = false
                        }
                }
            };
            GridColumnDescriptor widthColumnDescriptor = new GridColumnDescriptor()
                                                             {
                                                                 Appearance =
                                                                     {
                                                                         AnyRecordFieldCell = { CacheValues = false, CellType = "LineWidthComboBox" }
                                                                     },
                                                                 HeaderText = Mivotor.Common.Controls.Properties.Resources.Width,
                                                                 MappingName = "LineWidth",
                                                                 Name = "LineWidth"
                                                             };
            GridColumnDescriptor lineStyleComboColumnDescriptor = new GridColumnDescriptor()
                                                                      {
                                                                          Appearance =
                                                                              {
                                                                                  AnyRecordFieldCell = { CacheValues = false, CellType = "LineStyleComboBox" }
                                                                              },
                                                                          HeaderText = Mivotor.Common.Controls.Properties.Resources.DashStyle,
                                                                          MappingName = "DashType",
                                                                          Name = "DashType"
                                                                      };
		    GridColumnDescriptor colorColumnDescriptor = new GridColumnDescriptor()
		                                                     {
		                                                         Appearance = {AnyRecordFieldCell = {CacheValues = false, CellType = "ColorCell"}},
		                                                         HeaderText = Mivotor.Common.Controls.Properties.Resources.Color,
		                                                         MappingName = "ChromeleonColor"
		                                                         , Name = "ChromeleonColor"
		                                                     };
		    // This order fixes the indices SetColumnWidths writes to: 0 name, 1 line width, 2 dash
		    // type, 3 colour.
		    GridControl.TableDescriptor.Columns.AddRange(new GridColumnDescriptor[] {nameColumnDescriptor, widthColumnDescriptor,
				lineStyleComboColumnDescriptor, colorColumnDescriptor});

		    // Layout is redone whenever the hosted grid resizes, although SetColumnWidths measures
		    // this control's own client area.
		    GridControl.Resize += OnGridControl_Resize;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// DefaultValue lets the designer skip serializing the share while it equals the constant.
		/// </summary>
		[DefaultValue(DefaultNameColumnWidth)]
		[Localizable(true)]
		[Description("The relative width of the name column")]
		[Category("Layout")]
		public double NameColumnWidth
		{
			get { return m_NameColumnWidth; }
			set
			{
				// Setting a share lays the columns out again at once and repaints; the colour
				// column changes too, since it takes the remainder.
				m_NameColumnWidth = value;
				SetColumnWidths();
				Invalidate();
			}
		}

		[DefaultValue(DefaultLineWidthColumnWidth)]
		[Localizable(true)]
		[Description("The relative width of the line width column")]
		[Category("Layout")]
		public double LineWidthColumnWidth
		{
			get { return m_LineWidthColumnWidth; }
			set
			{
				// Same relayout as NameColumnWidth, so the colour column shrinks or grows by the
				// amount this share changes.
				m_LineWidthColumnWidth = value;
				SetColumnWidths();
				Invalidate();
			}
		}

		[DefaultValue(DefaultDashTypeColumnWidth)]
		[Localizable(true)]
		[Description("The relative width of the dash type column")]
		[Category("Layout")]
		public double DashTypeColumnWidth
		{
			get { return m_DashTypeColumnWidth; }
			set
			{
                // Same relayout as the other shares; the colour column absorbs the difference.
                m_DashTypeColumnWidth = value;
                SetColumnWidths();
                Invalidate();
			}
		}

		#endregion

		#region Event Handling

        /// <summary>
        /// Handles the Resize event of the GridControl.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnGridControl_Resize(object sender, EventArgs e)
		{
			// Reapplies the stored shares to the new width.
			SetColumnWidths();
		}

		#endregion

		#region Control layout

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PenStyleGridControl));
            this.SuspendLayout();
            // 
            // PenStyleGridControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "PenStyleGridControl";
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Sets the column widths.
		/// </summary>
		private void SetColumnWidths()
		{
            if (GridControl.TableDescriptor.Columns.Count >= 2) //hold up on loading so TableDescriptor has time to intialize (null ref error)
            {
                // Three pixels are held back from the client width, and the scroll bar width as
                // well when some rows are only partly visible.
                int columnWidth = this.ClientRectangle.Width - 3;

                if (GridControl.TableControl.ViewLayout.HasPartialVisibleRows)
                {
                    columnWidth -= SystemInformation.VerticalScrollBarWidth;
                }

                double nameColumnRelativeWidth = NameColumnWidth;
                double lineWidthColumnRelativeWidth = this.LineWidthColumnWidth;
                double dashTypeColumnRelativeWidth = this.DashTypeColumnWidth;

                // The colour column takes the remainder. For example, shares of 0.2, 0.25 and 0.25
                // leave 0.3, and a 503 px client width with no scroll bar gives 500 px split into
                // 100, 125, 125 and 150.
                double colorColumnWidth = 1.0d - (NameColumnWidth + LineWidthColumnWidth + DashTypeColumnWidth);
                // If the three shares sum to 1.0 or more (0.5 + 0.3 + 0.3 = 1.1 leaves -0.1), all
                // four columns revert to the defaults, not only the colour column; the stored
                // properties keep their values.
                if (colorColumnWidth <= 0)
                {
                    nameColumnRelativeWidth = DefaultNameColumnWidth;
                    lineWidthColumnRelativeWidth = DefaultLineWidthColumnWidth;
                    dashTypeColumnRelativeWidth = DefaultDashTypeColumnWidth;
                    colorColumnWidth = DefaultColorColumnWidth;
                }
                
                // Each width is truncated by the int cast, so the columns can total a few pixels
                // less than the usable width.
                GridControl.TableDescriptor.Columns[0].Width = (int)(columnWidth * nameColumnRelativeWidth);
                GridControl.TableDescriptor.Columns[1].Width = (int)(columnWidth * lineWidthColumnRelativeWidth);
                GridControl.TableDescriptor.Columns[2].Width = (int)(columnWidth * dashTypeColumnRelativeWidth);
                GridControl.TableDescriptor.Columns[3].Width = (int)(columnWidth * colorColumnWidth);
            }
		}

		#endregion
	}
}
