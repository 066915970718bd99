/*
 * Contracts for owner-drawn list items. An IRichListBoxItem measures and draws itself, keeps
 * sub-items with an open or closed group state and a change event, and handles mouse, key, cursor,
 * context menu, tooltip and drag start. IRichListBoxItemControl describes one drawable part of an
 * item, with its size, enabled and hover state, and a DrawRectangle whose changes raise an event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public interface IRichListBoxItem
	{
		RichListBox ListBox { get; set; }

		IList<IRichListBoxItem> SubItems { get; }

		object Tag { get; set; }

		bool IsGroupOpen { get; set; }
		event EventHandler IsGroupOpenChanged;

		void MeasureItem(MeasureItemEventArgs e);
		void DrawItem(DrawItemEventArgs e);

		bool MouseMove(int x, int y);
		bool MouseLeave();
		bool MouseClick(int x, int y, MouseEventArgs e);
		bool KeyDown(KeyEventArgs e);

		Cursor GetCursor(int x, int y);

		ContextMenuStrip ContextMenu { get; }

		string ToolTipText { get; }

		string ActualToolTipText { get; }

		bool SpecialDoubleClickSupport { get; set; }

		bool InitiateDragDrop();
	}

	public interface IRichListBoxItemControl
	{
		string ToolTipText { get; set; }
		bool Enabled
		{
			get;
			set;
		}
		bool Hovered
		{
			get;
			set;
		}
		int Height { get; set; }
		int Width { get; set; }
		int RelativeWidth { get; set; }

		Rectangle DrawRectangle
		{
			get;
			set;
		}
		event EventHandler DrawRectangleChanged;

		/// <summary>
		/// DrawTo receives the item's x and y, so a control draws at a position relative to its
		/// item.
		/// </summary>
		void DrawTo(Graphics graphics, int itemX, int itemY);
	}
}
