/*
 * Grid combo-box cell that shows dash styles as drawn lines instead of text, both in the closed
 * cell and in each drop-down row. OnInitialize fills the list from the standard values of the
 * current cell value's type converter. OnDraw and the list's DrawItem handler both pass text to
 * one shared DrawItem routine. That routine parses the text back into a DashType to pick the pen's
 * dash style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syncfusion.Windows.Forms.Grid;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls
{
	public class DashTypeComboBoxCellRenderer : GridComboBoxCellRenderer
    {
        public DashTypeComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
            : base(grid, cellModel)
		{
			// The drop-down shows one row fewer than the number of DashType values. Owner drawing
			// lets listBox_DrawItem replace each item's text with a line sample.
			this.DisableTextBox = true;
            GridComboBoxListBoxPart listBox = ListBoxPart as GridComboBoxListBoxPart;
            listBox.DropDownRows = Enum.GetValues(typeof(DashType)).Length - 1;
            listBox.DrawMode = DrawMode.OwnerDrawFixed;
            listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
		}
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.State == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(203, 218, 240)), e.Bounds);
            }
            else
            {
                e.DrawBackground();
            }
            // The item's text goes through the same DrawItem as the cell itself, so list rows and
            // the closed cell look alike.
            String text = ListBoxPart.Items[e.Index].ToString();
            DrawItem(e.Graphics, e.Bounds, text);
        }
        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            base.OnInitialize(rowIndex, colIndex);

            // Create a list of items we will be using to populate out combobox
            IList<Object> dashTypes = new List<Object>();

            // Get the attributes we need
            TypeConverter enumConverter = TypeDescriptor.GetConverter(ControlValue);
            ICollection standardValues = enumConverter.GetStandardValues();

            foreach (object value in standardValues)
            {
                if (value.ToString() != "UnknownEnumValue")
                {
                    dashTypes.Add(value);
                }
            }

            ListBoxPart.DataSource = dashTypes;
            DisableTextBox = true;
            CurrentStyle.DropDownStyle = Syncfusion.Windows.Forms.Grid.GridDropDownStyle.Editable;
        }
        protected override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            String text = Model.GetFormattedOrActiveTextAt(rowIndex,colIndex, style);
            DrawItem(g, clientRectangle, text);
        }
        private void DrawItem(Graphics g, Rectangle clientRectangle, String text)
        {
            Pen pen = new Pen(Color.Black,2);
            DashType dashType;
            // Text that is not a DashType name, such as an empty cell, falls back to Solid instead
            // of throwing.
            try
            {
                dashType = (DashType)Enum.Parse(typeof(DashType), text);
            }
            catch (ArgumentException)
            {
                dashType = DashType.Solid;
            }
            
            pen.DashStyle = dashType.ConvertToDashStyle();
            // The line runs the full width at the vertical middle; for bounds with Top 10 and
            // Bottom 30 it is drawn at y = 20.
            Point point1 = new Point(clientRectangle.Left, (clientRectangle.Top + clientRectangle.Bottom) / 2);
            Point point2 = new Point(clientRectangle.Right, (clientRectangle.Top + clientRectangle.Bottom) / 2);
            g.DrawLine(pen, point1, point2);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Disable ability to clear control
                return;
            }
            base.OnKeyDown(e);
        }

    }
}
