// Stand-in for the Formula One spreadsheet ActiveX (AxCM7RE.AxF1Book), written from this library's calls.
// Drawing (a plain grid of cell texts) and the user's operations, which raise the control's events.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CM7RE;

namespace AxCM7RE
{
	public partial class AxF1Book
	{
		#region Layout

		/// <summary>
		/// Draws the current sheet as a grid and turns mouse and keyboard input into selection
		/// changes, drags, in-cell edits and the control's events. Screen positions come from
		/// twips, scaled by ViewScale percent at 15 twips per pixel and offset by TopRow and
		/// LeftCol. Painting goes in this order: cells, page breaks, objects, watermark, selection
		/// marks, headings, then tabs. A left press on the single selected block's border or fill
		/// handle sets m_DragMode, and each move updates m_DragTarget. Release applies the drag,
		/// and the sheet is restored from a clone if a handler cancels. Typing, F2 or a
		/// double-click opens a TextBox over the active cell, which is committed through EndEdit.
		/// </summary>
		private const int TabHeight = 20;
		private TextBox m_Editor;
		private int m_DragMode, m_DragRow, m_DragCol;
		private int[] m_DragTarget;

		private float PixelsPerTwip
		{
			get { return Cur.ViewScale / 100f / 15f; }
		}

		private int HeadWidth
		{
			get { return Cur.ShowRowHeading ? 40 : 0; }
		}

		private int HeadHeight
		{
			get { return Cur.ShowColHeading ? 20 : 0; }
		}

		private int GridBottom
		{
			get { return ClientSize.Height - (m_ShowTabs != F1ShowTabsConstants.F1ShowTabsOff ? TabHeight : 0); }
		}

		private int VisibleRows()
		{
			int n = 0;
			for (float y = HeadHeight; y < GridBottom && Cur.TopRow + n <= RowCount; n++) y += Cur.RowHeight(Cur.TopRow + n) * PixelsPerTwip;
			return Math.Max(1, n);
		}

		private int VisibleCols()
		{
			int n = 0;
			for (float x = HeadWidth; x < ClientSize.Width && Cur.LeftCol + n <= ColCount; n++) x += Cur.ColWidth(Cur.LeftCol + n) * PixelsPerTwip;
			return Math.Max(1, n);
		}

		/// <summary>Screen rectangle of a cell range (relative to TopRow/LeftCol).</summary>
		private RectangleF CellBounds(int top, int left, int bottom, int right)
		{
			float x = HeadWidth + (ColTwips(left) - ColTwips(Cur.LeftCol)) * PixelsPerTwip, y = HeadHeight + (RowTwips(top) - RowTwips(Cur.TopRow)) * PixelsPerTwip;
			return new RectangleF(x, y, (ColTwips(right + 1) - ColTwips(left)) * PixelsPerTwip, (RowTwips(bottom + 1) - RowTwips(top)) * PixelsPerTwip);
		}

		private bool CellAt(Point p, out int row, out int col)
		{
			row = col = 0;
			if (p.X < HeadWidth || p.Y < HeadHeight || p.Y >= GridBottom) return false;
			TwipsToRC((int)((p.X - HeadWidth) / PixelsPerTwip) + ColTwips(Cur.LeftCol), (int)((p.Y - HeadHeight) / PixelsPerTwip) + RowTwips(Cur.TopRow), out row, out col);
			row++;
			col++;
			return row <= RowCount && col <= ColCount;
		}

		private RectangleF ObjectBounds(GraphicObject o)
		{
			F1Rect r = ObjPosToTwipsEx(o.X1, o.Y1, o.X2, o.Y2);
			return new RectangleF(HeadWidth + (r.Left - ColTwips(Cur.LeftCol)) * PixelsPerTwip, HeadHeight + (r.Top - RowTwips(Cur.TopRow)) * PixelsPerTwip, r.Width * PixelsPerTwip, r.Height * PixelsPerTwip);
		}

		private int ObjectAt(Point p)
		{
			GraphicObject hit = ObjectsInZOrder().LastOrDefault(o => ObjectBounds(o).Contains(p));
			return hit != null ? hit.Id : 0;
		}

		private Rectangle TabBounds(int sheet)
		{
			return new Rectangle(4 + (sheet - 1) * 80, GridBottom, 78, TabHeight);
		}

		/// <summary>1 on the border of the only selected block (dragging it moves the block), 2 on its fill handle at the bottom-right corner, else 0.</summary>
		private int DragZone(Point p)
		{
			if (Cur.Selection.Count != 1 || Cur.ObjSelection.Count != 0) return 0;
			int[] b = Cur.Selection[0];
			RectangleF r = CellBounds(b[0], b[1], b[2], b[3]);
			if (AllowFillRange && Math.Abs(p.X - r.Right) <= 3 && Math.Abs(p.Y - r.Bottom) <= 3) return 2;
			return AllowMoveRange && RectangleF.Inflate(r, 2, 2).Contains(p) && !RectangleF.Inflate(r, -2, -2).Contains(p) ? 1 : 0;
		}

		#endregion

		#region Drawing

		/// <inheritdoc/>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(Color.White);
			SheetData s = Cur;
			int rows = VisibleRows(), cols = VisibleCols();
			DrawCells(g, s.TopRow, s.LeftCol, s.TopRow + rows - 1, s.LeftCol + cols - 1, HeadWidth, HeadHeight, PixelsPerTwip, PixelsPerTwip, s.ShowGridLines);
			using (Pen breakPen = new Pen(Color.Blue) { DashStyle = DashStyle.Dash })
			{
				foreach (int r in s.RowBreaks) { float y = CellBounds(r, 1, r, 1).Top; g.DrawLine(breakPen, HeadWidth, y, ClientSize.Width, y); }
				foreach (int c in s.ColBreaks) { float x = CellBounds(1, c, 1, c).Left; g.DrawLine(breakPen, x, HeadHeight, x, GridBottom); }
			}
			foreach (GraphicObject o in ObjectsInZOrder()) DrawObject(g, o);
			if (m_DrawWatermark && !string.IsNullOrEmpty(m_WatermarkText)) DrawWatermarkText(g);
			using (Pen pen = new Pen(Color.Black, 2))
			{
				if (s.ObjSelection.Count == 0 && ShowSelections != F1ShowOffOnAutoConstants.F1ShowOff)
				{
					foreach (int[] b in s.Selection) { RectangleF r = CellBounds(b[0], b[1], b[2], b[3]); g.DrawRectangle(Pens.DimGray, r.X, r.Y, r.Width, r.Height); }
					RectangleF a = CellBounds(s.ActiveRow, s.ActiveCol, s.ActiveRow, s.ActiveCol);
					g.DrawRectangle(pen, a.X, a.Y, a.Width, a.Height);
					if (s.Selection.Count == 1 && AllowFillRange) { RectangleF b = CellBounds(s.Selection[0][0], s.Selection[0][1], s.Selection[0][2], s.Selection[0][3]); g.FillRectangle(Brushes.Black, b.Right - 3, b.Bottom - 3, 6, 6); }
					if (m_DragTarget != null) { RectangleF t = CellBounds(m_DragTarget[0], m_DragTarget[1], m_DragTarget[2], m_DragTarget[3]); g.DrawRectangle(Pens.Gray, t.X + 1, t.Y + 1, t.Width - 2, t.Height - 2); }
				}
				foreach (int id in s.ObjSelection)
				{
					GraphicObject o = s.Objects.Find(x => x.Id == id);
					if (o != null) { RectangleF r = ObjectBounds(o); g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height); }
				}
			}
			DrawHeadings(g, rows, cols);
			if (m_ShowTabs != F1ShowTabsConstants.F1ShowTabsOff)
			{
				g.FillRectangle(SystemBrushes.Control, 0, GridBottom, ClientSize.Width, TabHeight);
				for (int i = 1; i <= m_Book.Sheets.Count; i++)
				{
					Rectangle t = TabBounds(i);
					g.FillRectangle(i == m_Book.Current ? Brushes.White : SystemBrushes.Control, t);
					g.DrawRectangle(Pens.Gray, t);
					TextRenderer.DrawText(g, Sh(i).Name, Font, t, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
			}
		}

		private void DrawHeadings(Graphics g, int rows, int cols)
		{
			SheetData s = Cur;
			if (s.ShowColHeading)
			{
				g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, HeadHeight);
				for (int c = s.LeftCol; c < s.LeftCol + cols; c++)
				{
					if (s.HiddenCols.Contains(c)) continue;
					RectangleF r = CellBounds(1, c, 1, c);
					Rectangle h = Rectangle.Round(new RectangleF(r.X, 0, r.Width, HeadHeight));
					g.DrawRectangle(Pens.Gray, h);
					TextRenderer.DrawText(g, ColumnName(c), Font, h, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
			}
			if (s.ShowRowHeading)
			{
				g.FillRectangle(SystemBrushes.Control, 0, HeadHeight, HeadWidth, GridBottom - HeadHeight);
				for (int r = s.TopRow; r < s.TopRow + rows; r++)
				{
					if (s.HiddenRows.Contains(r)) continue;
					RectangleF b = CellBounds(r, 1, r, 1);
					Rectangle h = Rectangle.Round(new RectangleF(0, b.Y, HeadWidth, b.Height));
					g.DrawRectangle(Pens.Gray, h);
					TextRenderer.DrawText(g, r.ToString(), Font, h, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				}
			}
		}

		private static string ColumnName(int col)
		{
			string name = "";
			for (int c = col; c > 0; c = (c - 1) / 26) name = (char)('A' + (c - 1) % 26) + name;
			return name;
		}

		/// <summary>Draws cells r1..r2, c1..c2 with their fills, borders and texts, starting at (x0, y0), at sx/sy pixels per twip.</summary>
		private void DrawCells(Graphics g, int r1, int c1, int r2, int c2, float x0, float y0, float sx, float sy, bool grid)
		{
			SheetData s = Cur;
			float y = y0;
			// Borders go on after all cells, so that no neighbour's fill or grid line covers them.
			List<Action> borders = new List<Action>();
			for (int r = r1; r <= r2; r++)
			{
				if (s.HiddenRows.Contains(r)) continue;
				float h = s.RowHeight(r) * sy, x = x0;
				for (int c = c1; c <= c2; c++)
				{
					if (s.HiddenCols.Contains(c)) continue;
					float w = s.ColWidth(c) * sx;
					RectangleF cell = new RectangleF(x, y, w, h);
					CellFmt f = s.FmtOf(r, c);
					if (f.Pattern != 0)
					{
						using (Brush b = new SolidBrush(FromBgr(f.PatternFG))) g.FillRectangle(b, cell);
					}
					if (grid) g.DrawRectangle(Pens.LightGray, x, y, w, h);
					borders.Add(() => DrawBorders(g, f, cell));
					Cell content = s.Get(r, c);
					if (content != null)
					{
						string text = s.ShowFormulas && content.Formula != null ? "=" + content.Formula : FormatCell(content, f);
						TextFormatFlags flags = TextFormatFlags.NoPrefix | (f.Wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
						int ha = f.HAlign == 0 ? (content.Kind == 1 ? 3 : content.Kind == 3 || content.Kind == 4 ? 2 : 1) : f.HAlign;
						flags |= ha == 2 || ha == 6 ? TextFormatFlags.HorizontalCenter : ha == 3 ? TextFormatFlags.Right : TextFormatFlags.Left;
						flags |= f.VAlign == 1 ? TextFormatFlags.Top : f.VAlign == 2 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
						using (Font font = FontOf(f, sy * 15))
						{
							TextRenderer.DrawText(g, text, font, Rectangle.Round(cell), FromBgr(f.FontColor), flags);
						}
					}
					x += w;
				}
				y += h;
			}
			borders.ForEach(draw => draw());
		}

		private static void DrawBorders(Graphics g, CellFmt f, RectangleF r)
		{
			PointF[][] edges =
			{
				new[] { new PointF(r.Left, r.Top), new PointF(r.Left, r.Bottom) }, new[] { new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom) },
				new[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top) }, new[] { new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) }
			};
			for (int i = 0; i < 4; i++)
			{
				short style = f.Border[i];
				if (style <= 0) continue;
				F1BorderStyleConstants st = (F1BorderStyleConstants)style;
				float width = st == F1BorderStyleConstants.F1BorderMedium ? 2 : st == F1BorderStyleConstants.F1BorderThick || st == F1BorderStyleConstants.F1BorderDouble ? 3 : 1;
				using (Pen pen = new Pen(FromBgr(f.BorderColor[i]), width))
				{
					if (st == F1BorderStyleConstants.F1BorderDash) pen.DashStyle = DashStyle.Dash;
					if (st == F1BorderStyleConstants.F1BorderDot || st == F1BorderStyleConstants.F1BorderHair) pen.DashStyle = DashStyle.Dot;
					g.DrawLine(pen, edges[i][0], edges[i][1]);
				}
			}
		}

		private void DrawObject(Graphics g, GraphicObject o)
		{
			RectangleF r = ObjectBounds(o);
			F1ObjTypeConstants type = (F1ObjTypeConstants)o.Type;
			if (o.PatternStyle != 0 && type != F1ObjTypeConstants.F1ObjTypeLine)
			{
				using (Brush b = new SolidBrush(FromBgr(o.PatternFG)))
				{
					if (type == F1ObjTypeConstants.F1ObjTypeEllipse) g.FillEllipse(b, r);
					else g.FillRectangle(b, r);
				}
			}
			if (o.LineStyle != 0xFF)
			{
				using (Pen pen = new Pen(FromBgr(o.LineColor), Math.Max(1, (int)o.LineWeight)))
				{
					if (o.LineStyle == (short)F1LineStyleConstants.F1LineStyleDash) pen.DashStyle = DashStyle.Dash;
					if (o.LineStyle == (short)F1LineStyleConstants.F1LineStyleDot) pen.DashStyle = DashStyle.Dot;
					if (type == F1ObjTypeConstants.F1ObjTypeLine) g.DrawLine(pen, ObjPoint(o.X1, o.Y1, o), ObjPoint(o.X2, o.Y2, o));
					else if (type == F1ObjTypeConstants.F1ObjTypeEllipse) g.DrawEllipse(pen, r.X, r.Y, r.Width, r.Height);
					else g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				}
			}
			if (type != F1ObjTypeConstants.F1ObjTypeLine && type != F1ObjTypeConstants.F1ObjTypeRectangle && type != F1ObjTypeConstants.F1ObjTypeEllipse)
			{
				TextRenderer.DrawText(g, o.Name, Font, Rectangle.Round(r), Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		/// <summary>Draws the watermark text faintly across the cell area, horizontally or along its diagonal.</summary>
		private void DrawWatermarkText(Graphics g)
		{
			float width = ClientSize.Width - HeadWidth, height = GridBottom - HeadHeight;
			float length = m_WatermarkOrientation == 1 ? (float)Math.Sqrt(width * width + height * height) : width;
			GraphicsState state = g.Save();
			g.TranslateTransform(HeadWidth + width / 2, HeadHeight + height / 2);
			if (m_WatermarkOrientation == 1) g.RotateTransform((float)(-Math.Atan2(height, width) * 180 / Math.PI));
			using (Font font = new Font(Font.FontFamily, Math.Max(1f, Math.Min(height / 3, 1.2f * length / m_WatermarkText.Length)), FontStyle.Bold, GraphicsUnit.Pixel))
			using (Brush brush = new SolidBrush(Color.FromArgb(40, Color.Black)))
			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			{
				g.DrawString(m_WatermarkText, font, brush, PointF.Empty, format);
			}
			g.Restore(state);
		}

		private PointF ObjPoint(float x, float y, GraphicObject o)
		{
			F1Rect r = ObjPosToTwipsEx(x, y, x, y);
			return new PointF(HeadWidth + (r.Left - ColTwips(Cur.LeftCol)) * PixelsPerTwip, HeadHeight + (r.Top - RowTwips(Cur.TopRow)) * PixelsPerTwip);
		}

		#endregion

		#region Mouse and keyboard

		private static int ButtonCode(MouseButtons b)
		{
			return b == MouseButtons.Left ? 1 : b == MouseButtons.Right ? 2 : b == MouseButtons.Middle ? 4 : 0;
		}

		private void RaiseSelChange()
		{
			Invalidate();
			if (SelChange != null) SelChange(this, EventArgs.Empty);
		}

		/// <inheritdoc/>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			CommitOrCloseEditor(true);
			for (int i = 1; m_ShowTabs != F1ShowTabsConstants.F1ShowTabsOff && i <= m_Book.Sheets.Count; i++)
			{
				if (TabBounds(i).Contains(e.Location))
				{
					if (AllowTabs)
					{
						foreach (SheetData s in m_Book.Sheets) s.Selected = false;
						Sheet = i;
						Cur.Selected = true;
						RaiseSelChange();
					}
					return;
				}
			}
			int id = AllowObjSelections ? ObjectAt(e.Location) : 0;
			int row, col;
			if (id != 0)
			{
				if ((ModifierKeys & (Keys.Shift | Keys.Control)) != 0) ObjAddSelection(id);
				else ObjSetSelection(id);
				if (MouseDownEvent != null) MouseDownEvent(this, new DF1Events_MouseDownEvent(ButtonCode(e.Button), e.X, e.Y));
				if (ObjClick != null) ObjClick(this, new DF1Events_ObjClickEvent(id));
			}
			else if (CellAt(e.Location, out row, out col))
			{
				m_DragMode = e.Button == MouseButtons.Left ? DragZone(e.Location) : 0;
				m_DragRow = row;
				m_DragCol = col;
				m_DragTarget = null;
				if (m_DragMode == 0 && AllowSelections)
				{
					if ((ModifierKeys & Keys.Shift) != 0) ExtendSelection(row, col);
					else if ((ModifierKeys & Keys.Control) != 0) AddSelection(row, col, row, col);
					else SetSelection(row, col, row, col);
					RaiseSelChange();
				}
				if (MouseDownEvent != null) MouseDownEvent(this, new DF1Events_MouseDownEvent(ButtonCode(e.Button), e.X, e.Y));
				if (e.Button == MouseButtons.Left && ClickEvent != null) ClickEvent(this, new DF1Events_ClickEvent(row, col));
				if (e.Button == MouseButtons.Right && RClick != null) RClick(this, new DF1Events_RClickEvent(row, col));
			}
		}

		private void ExtendSelection(int row, int col)
		{
			SheetData s = Cur;
			int[] b = Block(s.ActiveRow, s.ActiveCol, row, col);
			if (s.Selection.Count > 0 && s.Selection[s.Selection.Count - 1].SequenceEqual(b)) return;
			if (s.Selection.Count > 0) s.Selection.RemoveAt(s.Selection.Count - 1);
			s.Selection.Add(b);
			s.ObjSelection.Clear();
		}

		/// <inheritdoc/>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int row, col;
			if (e.Button == MouseButtons.None) Cursor = DragZone(e.Location) == 1 ? Cursors.SizeAll : DragZone(e.Location) == 2 ? Cursors.Cross : Cursors.Default;
			if (m_DragMode != 0)
			{
				if (CellAt(e.Location, out row, out col)) DragTo(row, col);
			}
			else if (e.Button == MouseButtons.Left && AllowSelections && Cur.ObjSelection.Count == 0 && CellAt(e.Location, out row, out col))
			{
				int[] before = Cur.Selection.LastOrDefault();
				ExtendSelection(row, col);
				if (before == null || !before.SequenceEqual(Cur.Selection.Last())) RaiseSelChange();
			}
		}

		/// <inheritdoc/>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (MouseUpEvent != null) MouseUpEvent(this, new DF1Events_MouseUpEvent(ButtonCode(e.Button), e.X, e.Y));
			int[] target = m_DragTarget;
			bool fill = m_DragMode == 2;
			m_DragMode = 0;
			m_DragTarget = null;
			if (target != null) DropRange(target, fill, (ModifierKeys & Keys.Control) != 0);
		}

		/// <summary>Follows a drag of the selected block's border (a move by the pointer's offset) or fill handle (down or right, whichever
		/// the pointer is further past the block); raises StartRangeMove or StartFillRange once the target first differs from the block.</summary>
		private void DragTo(int row, int col)
		{
			int[] b = Cur.Selection[0], t;
			if (m_DragMode == 1)
			{
				int dr = Clamp(row - m_DragRow, 1 - b[0], RowCount - b[2]), dc = Clamp(col - m_DragCol, 1 - b[1], ColCount - b[3]);
				t = new[] { b[0] + dr, b[1] + dc, b[2] + dr, b[3] + dc };
			}
			else t = row - b[2] >= col - b[3] ? new[] { b[0], b[1], Math.Max(b[2], row), b[3] } : new[] { b[0], b[1], b[2], Math.Max(b[3], col) };
			if (m_DragTarget == null && t.SequenceEqual(b)) return;
			if (m_DragTarget == null && m_DragMode == 1 && StartRangeMove != null) StartRangeMove(this, EventArgs.Empty);
			if (m_DragTarget == null && m_DragMode == 2 && StartFillRange != null) StartFillRange(this, EventArgs.Empty);
			m_DragTarget = t;
			Invalidate();
		}

		/// <summary>Applies a dropped drag to the selected block: fills target from it, or moves it there (copies it with copy);
		/// selects target and raises EndFillRange or EndRangeMove; a non-zero cancel undoes it.</summary>
		private void DropRange(int[] target, bool fill, bool copy)
		{
			int[] b = (int[])Cur.Selection[0].Clone();
			SheetData before = Cur.Clone();
			if (fill || copy) CopyRange(target[0], target[1], target[2], target[3], m_BookId, b[0], b[1], b[2], b[3]);
			else MoveRange(b[0], b[1], b[2], b[3], target[0] - b[0], target[1] - b[1]);
			SetSelection(target[0], target[1], target[2], target[3]);
			DF1Events_EndFillRangeEvent filled = new DF1Events_EndFillRangeEvent();
			DF1Events_EndRangeMoveEvent moved = new DF1Events_EndRangeMoveEvent(copy ? 1 : 0);
			if (fill && EndFillRange != null) EndFillRange(this, filled);
			if (!fill && EndRangeMove != null) EndRangeMove(this, moved);
			if ((fill ? filled.cancel : moved.cancel) == 0) return;
			m_Book.Sheets[m_Book.Current - 1] = before;
			Invalidate();
		}

		/// <inheritdoc/>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			int id = ObjectAt(e.Location), row, col;
			for (int i = 1; m_ShowTabs != F1ShowTabsConstants.F1ShowTabsOff && i <= m_Book.Sheets.Count; i++)
			{
				if (TabBounds(i).Contains(e.Location))
				{
					if (SheetTabDblClick != null) SheetTabDblClick(this, EventArgs.Empty);
					return;
				}
			}
			if (id != 0)
			{
				if (ObjDblClick != null) ObjDblClick(this, new DF1Events_ObjDblClickEvent(id));
			}
			else if (CellAt(e.Location, out row, out col))
			{
				if (e.Button == MouseButtons.Right)
				{
					if (RDblClick != null) RDblClick(this, new DF1Events_RDblClickEvent(row, col));
					return;
				}
				if (DblClick != null) DblClick(this, new DF1Events_DblClickEvent(row, col));
				if (AllowInCellEditing) BeginEdit(Entry);
			}
		}

		/// <inheritdoc/>
		protected override bool IsInputKey(Keys keyData)
		{
			return (keyData & Keys.KeyCode) >= Keys.Left && (keyData & Keys.KeyCode) <= Keys.Down || base.IsInputKey(keyData);
		}

		/// <inheritdoc/>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			int shift = (e.Shift ? 1 : 0) | (e.Control ? 2 : 0) | (e.Alt ? 4 : 0);
			if (KeyDownEvent != null) KeyDownEvent(this, new DF1Events_KeyDownEvent((int)e.KeyCode, shift));
			SheetData s = Cur;
			int dr = e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0, dc = e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : 0;
			if ((dr != 0 || dc != 0) && AllowArrows)
			{
				SetActiveCell(Clamp(s.ActiveRow + dr, 1, RowCount), Clamp(s.ActiveCol + dc, 1, ColCount));
				ShowActiveCell();
				RaiseSelChange();
			}
			else if (e.KeyCode == Keys.F2 && AllowInCellEditing)
			{
				BeginEdit(Entry);
			}
		}

		/// <inheritdoc/>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!char.IsControl(e.KeyChar) && AllowInCellEditing && Cur.ObjSelection.Count == 0) BeginEdit(e.KeyChar.ToString());
		}

		/// <inheritdoc/>
		protected override void WndProc(ref Message m)
		{
			const int WM_VSCROLL = 0x115;
			if (m.Msg == WM_VSCROLL)
			{
				int code = m.WParam.ToInt32() & 0xFFFF;
				if (code == 0) TopRow = Cur.TopRow - 1;
				else if (code == 1) TopRow = Cur.TopRow + 1;
				return;
			}
			base.WndProc(ref m);
		}

		#endregion

		#region In-cell editing

		/// <summary>Raises StartEdit; true if the handlers let the edit start.</summary>
		private bool RaiseStartEdit()
		{
			DF1Events_StartEditEvent e = new DF1Events_StartEditEvent();
			if (StartEditEvent != null) StartEditEvent(this, e);
			return e.cancel == 0;
		}

		/// <summary>Raises EndEdit and commits the text to the active cell when cancel stays 0; returns the cancel code.</summary>
		private int RaiseEndEdit(string text)
		{
			DF1Events_EndEditEvent e = new DF1Events_EndEditEvent(text);
			if (EndEditEvent != null) EndEditEvent(this, e);
			if (e.cancel == 0) SetEntry(Cur, Cur.ActiveRow, Cur.ActiveCol, text);
			return e.cancel;
		}

		private void BeginEdit(string initial)
		{
			if (m_Editor != null || IsProtected(Cur.ActiveRow, Cur.ActiveCol, Cur.ActiveRow, Cur.ActiveCol) || !RaiseStartEdit()) return;
			RectangleF r = CellBounds(Cur.ActiveRow, Cur.ActiveCol, Cur.ActiveRow, Cur.ActiveCol);
			m_Editor = new TextBox { Bounds = Rectangle.Round(r), Text = initial, BorderStyle = BorderStyle.FixedSingle };
			m_Editor.KeyDown += (sender, ke) =>
			{
				if (ke.KeyCode == Keys.Enter) { ke.SuppressKeyPress = true; CommitOrCloseEditor(true); }
				else if (ke.KeyCode == Keys.Escape) { ke.SuppressKeyPress = true; CommitOrCloseEditor(false); }
			};
			Controls.Add(m_Editor);
			m_Editor.Focus();
			m_Editor.SelectionStart = m_Editor.Text.Length;
		}

		/// <summary>Ends an open in-cell edit, committing it through EndEdit or discarding it.</summary>
		private void CommitOrCloseEditor(bool commit)
		{
			if (m_Editor == null) return;
			if (commit)
			{
				int cancel = RaiseEndEdit(m_Editor.Text);
				if (cancel == (int)F1CancelConstants.F1CancelContinueEdit) return;
				if (cancel == 0 && EnterMovesDown) SetActiveCell(Math.Min(RowCount, Cur.ActiveRow + 1), Cur.ActiveCol);
			}
			TextBox editor = m_Editor;
			m_Editor = null;
			Controls.Remove(editor);
			editor.Dispose();
			Focus();
			Invalidate();
		}

		#endregion
	}
}
