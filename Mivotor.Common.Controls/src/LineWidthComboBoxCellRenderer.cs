/*
 * Grid combo-box cell renderer that shows each line width as a black line of that thickness,
 * broken by the width's localized label, in the cell and in every drop-down row. OnInitialize
 * lists every LineWidth except UnknownEnumValue. The cell's OnDraw and the list's DrawItem handler
 * both pass the item text to one DrawItem routine that parses it back into a LineWidth.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
	public class LineWidthComboBoxCellRenderer : GridComboBoxCellRenderer
    {
        public LineWidthComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel)
			: base(grid, cellModel)
		{
			this.DisableTextBox = true;
			GridComboBoxListBoxPart listBox =  ListBoxPart as GridComboBoxListBoxPart;
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
		}

        protected override void OnInitialize(int rowIndex, int colIndex)
        {
            base.OnInitialize(rowIndex, colIndex);

            IList<LineWidth> lineWidths = new List<LineWidth>();
            foreach (LineWidth value in Enum.GetValues(typeof(LineWidth)))
            {
                if (value != LineWidth.UnknownEnumValue)
                {
                    lineWidths.Add(value);
                }
            }

			GridComboBoxListBoxPart listBox = ListBoxPart as GridComboBoxListBoxPart;
			// Showing as many rows as there are widths lets the whole list open without scrolling.
			listBox.DropDownRows = lineWidths.Count;
            listBox.DataSource = lineWidths;
            DisableTextBox = true;
            CurrentStyle.DropDownStyle = GridDropDownStyle.Editable;
        }
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.State == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(203,218,240)), e.Bounds);
            }
            else
            {
                e.DrawBackground();
            }
			// The row's text goes through the same DrawItem as the closed cell, so both look
			// alike.
			String text = ListBoxPart.Items[e.Index].ToString();
			DrawItem(e.Graphics, e.Bounds, text);
		}
		protected override void OnDraw( Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
		{
            String text = Model.GetFormattedOrActiveTextAt(rowIndex, colIndex, style);
			DrawItem(g,clientRectangle,text);

		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				//Disable ability to clear control
				return;
			}
			base.OnKeyDown(e);
		}
		private void DrawItem(Graphics g, Rectangle clientRectangle, String text)
		{
			LineWidth lineWidth;
			try
			{
				// Unparsable text, such as an empty cell, falls back to ThreeQuarterPt.
				lineWidth = (LineWidth)Enum.Parse(typeof(LineWidth), text);
			}
			catch (ArgumentException)
			{
				lineWidth = LineWidth.ThreeQuarterPt;
			}
			
			float lineWidth3 = (float)lineWidth.ConvertToPT();
			String itemText = lineWidth.ToLocalizedString();
			SizeF stringSize = g.MeasureString(itemText, Grid.Font); 
			// The label starts 5 units in from the left, and the line is drawn in two pieces
			// around it. With bounds from 0 to 100 and a label 30 wide, the segments run from 0 to
			// 5 and from 35 to 100.
			Point textLocation = new Point(clientRectangle.Left + 5, clientRectangle.Top);
			RectangleF textRectangle = new RectangleF(textLocation, stringSize);
			Pen lineWidthPen = new Pen(Color.Black,lineWidth3);
			
			Point point1 = new Point(clientRectangle.Left, (clientRectangle.Top + clientRectangle.Bottom) / 2);
			Point point2 = new Point((int)textRectangle.Left, (clientRectangle.Top + clientRectangle.Bottom) / 2);
			Point point3 = new Point((int)textRectangle.Right, (clientRectangle.Top + clientRectangle.Bottom) / 2);
			Point point4 = new Point(clientRectangle.Right, (clientRectangle.Top + clientRectangle.Bottom) / 2);
			g.DrawLine(lineWidthPen, point1, point2);
			g.DrawLine(lineWidthPen, point3, point4);
			g.DrawString( itemText, Grid.Font,  Brushes.Black, textRectangle);
		}
	}
}
