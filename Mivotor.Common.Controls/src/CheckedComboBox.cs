/*
 * Turns a WinForms combo box into a multi-select list by drawing a check box beside each item and
 * keeping each item's CheckState in a dictionary keyed by item index. Selecting a list item flips
 * its check through SetItemCheckState, which lets ItemCheck handlers change the new value, stores
 * it, starts a timer and raises ItemCheckChanged. The timer tick runs ForceRedraw, which clears
 * and restores SelectedIndex while m_RedrawingItems is set, so the selection handlers skip the
 * toggle. The edit area shows Text, built from the checked items rather than from the selection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Mivotor.Common.Utilities;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Mivotor.Common.Controls
{
	public class CheckedComboBox : ComboBox
	{
		/// <summary>
		/// Item height set in the constructor; ItemHeight's DefaultValue attribute repeats the same
		/// 16.
		/// </summary>
		private static readonly int m_DefaultItemHeight = 16;
		/// <summary>
		/// Side length in pixels of the drawn check box; it also sets the measured row height (13 +
		/// 6 = 19) and the text inset (13 + 4 = 17).
		/// </summary>
		private static readonly int m_IdealCheckSize = 13;

		/// <summary>
		/// Holds ItemCheckChanged subscribers; raised once for each stored check state that
		/// actually changes.
		/// </summary>
		internal EventManager m_ItemCheckChanged = new EventManager();
		/// <summary>
		/// Sparse map: a missing key reads as Unchecked. Keys are item positions, so RemoveItemAt
		/// must shift them or states attach to the wrong items.
		/// </summary>
		internal Dictionary<int, CheckState> m_ItemCheckStates = new Dictionary<int, CheckState>();
		internal Dictionary<int, CheckBox> m_ItemCheckBoxes = new Dictionary<int, CheckBox>();
		/// <summary>
		/// Started on a check change and stopped on its first tick, so several changes before the
		/// tick produce one ForceRedraw.
		/// </summary>
		internal Timer m_RedrawItemsTimer = new Timer();
		/// <summary>
		/// Without it, ForceRedraw's two SelectedIndex writes would reach OnSelectedIndexChanged
		/// and toggle the item's check again.
		/// </summary>
		internal bool m_RedrawingItems = false; // prevent the ComboBox from updating itself while we are redrawing items

		/// <summary>
		/// Backing delegate for ItemCheck, called by OnItemCheck before a new state is stored.
		/// </summary>
		private ItemCheckEventHandler m_ItemCheckHandler;

		public event ItemCheckEventHandler ItemCheck
		{
			add { m_ItemCheckHandler += value; }
			remove { m_ItemCheckHandler -= value; }
		}

		public event EventHandler ItemCheckChanged
		{
			add { m_ItemCheckChanged.Add(value); }
			remove { m_ItemCheckChanged.Remove(value); }
		}

		/// <summary>
		/// When true, DrawItemText keeps the full row height for text instead of trimming 2 pixels
		/// off the bottom.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool TextHeightExtended { get; set; }

		[Browsable(false)]
		public ReadOnlyCollection<int> CheckedIndices
		{
			// Built fresh on each read from entries whose state is exactly Checked, so
			// Indeterminate entries are left out even though GetItemChecked counts them; order is
			// the dictionary's enumeration order.
			get
			{
				return m_ItemCheckStates.Keys
					.Where((index) => m_ItemCheckStates[index] == CheckState.Checked)
					.ToList()
					.AsReadOnly();
			}
		}

		[Browsable(false)]
		public ReadOnlyCollection<object> CheckedItems
		{
			get
			{
				List<object> checkedItems = new List<object>();
				foreach (int index in CheckedIndices)
				{
					// Stored indices can exceed Items.Count if items are removed through Items
					// instead of RemoveItemAt or ClearItems, so those are skipped.
					if (index >= 0 && index < Items.Count)
					{
						checkedItems.Add(Items[index]);
					}
				}

				return checkedItems.AsReadOnly();
			}
		}

		/// <summary>
		/// Keeps each state with its item: removing index 1 with states at 0, 2 and 3 drops key 1
		/// and moves 2 and 3 to 1 and 2. The snapshot list is needed because the dictionary changes
		/// while it is walked, and every shifted key is removed before any is written back so that
		/// a later removal can never delete an entry that was just moved.
		/// </summary>
		public void RemoveItemAt(int index)
		{
			this.Items.RemoveAt(index);
			this.m_ItemCheckStates.Remove(index);
			var shiftedStates = this.m_ItemCheckStates.Where(pair => pair.Key > index).ToList();
			foreach (var pair in shiftedStates) { this.m_ItemCheckStates.Remove(pair.Key); }
			foreach (var pair in shiftedStates) { this.m_ItemCheckStates[pair.Key - 1] = pair.Value; }
		}

		/// <summary>
		/// Finds the first item equal to value in a copied list and removes it together with its
		/// state; no match does nothing.
		/// </summary>
		public void RemoveItem(Object value)
		{
			var index = this.Items.Cast<object>().ToList().IndexOf(value);
			if (index >= 0)
			{
				this.RemoveItemAt(index);
			}
		}

		/// <summary>
		/// Clears states with items so that new items at old positions don't inherit checks.
		/// </summary>
		public virtual void ClearItems()
		{
			this.Items.Clear();
			this.m_ItemCheckStates.Clear();
		}

		/// <summary>
		/// The setter discards values so that owner drawing can't be switched off; the constructor
		/// sets base.DrawMode directly.
		/// </summary>
		[DefaultValue(DrawMode.OwnerDrawVariable)]
		public new DrawMode DrawMode
		{
			get { return base.DrawMode; }
			set {	}
		}

		/// <summary>
		/// The setter is discarded in the same way, so the style stays DropDownList with no
		/// editable text box.
		/// </summary>
		[DefaultValue(ComboBoxStyle.DropDownList)]
		public new ComboBoxStyle DropDownStyle
		{
			get { return base.DropDownStyle; }
			set { }
		}

		[DefaultValue(16)]
		public new int ItemHeight
		{
			get { return base.ItemHeight; }
			set { base.ItemHeight = value; }
		}

		/// <summary>
		/// Reads as the checked items passed through ToDelimitedString; assignment has no effect.
		/// DrawItemText paints this in the edit area.
		/// </summary>
		public new virtual string Text
		{
			get { return CheckedItems.ToDelimitedString(); }
            set { }
		}

		/// <summary>
		/// ResizeRedraw repaints the whole control on resize. The base properties are written
		/// directly because the new DrawMode and DropDownStyle setters discard their values.
		/// </summary>
		public CheckedComboBox()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);

			base.DrawMode = DrawMode.OwnerDrawVariable;
			ItemHeight = m_DefaultItemHeight;

			base.DropDownStyle = ComboBoxStyle.DropDownList;

			// initialize the timer that updates the control only once its parameters are done changing
			m_RedrawItemsTimer.Tick += OnRedrawItemsTimerTick;
		}

		/// <summary>
		/// Unhooks and disposes the timer, then nulls it so that a second Dispose call skips this
		/// block.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_RedrawItemsTimer != null)
			{
				m_RedrawItemsTimer.Tick -= OnRedrawItemsTimerTick;
				m_RedrawItemsTimer.Dispose();
				m_RedrawItemsTimer = null;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Check boxes are drawn only for real list rows; the edit-area pass (ComboBoxEdit) and
		/// index -1 get text only.
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index >= 0 && e.Index < Items.Count && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
			{
				DrawItemCheckBox(e);
			}

			DrawItemText(e);
		}

		/// <summary>
		/// List rows get 13 + 6 = 19 pixels whatever the font; other indices keep the height the
		/// event args came with.
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);

			if (e.Index >= 0 && e.Index < Items.Count)
			{
				e.ItemHeight = m_IdealCheckSize + 6; 
			}
		}

		/// <summary>
		/// Selecting a valid item flips its check: Unchecked becomes Checked, while Checked and
		/// Indeterminate both become Unchecked because GetItemChecked counts Indeterminate as
		/// checked. During ForceRedraw the base event is suppressed as well.
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (!m_RedrawingItems)
			{
				base.OnSelectedIndexChanged(e);

				if (this.SelectedIndex >= 0 && this.SelectedIndex < Items.Count)
				{
					var itemChecked = GetItemChecked(this.SelectedIndex);
					SetItemChecked(this.SelectedIndex, !itemChecked);
				}
			}
		}

		/// <summary>
		/// Suppresses SelectedItemChanged during ForceRedraw's temporary SelectedIndex change.
		/// </summary>
		protected override void OnSelectedItemChanged(EventArgs e)
		{
			if (!m_RedrawingItems)
			{
				base.OnSelectedItemChanged(e);
			}
		}

		/// <summary>
		/// One specific message with one specific WParam never reaches base.WndProc; while the list
		/// is open, a fixed series of messages is sent to the control's own handle in its place.
		/// All other messages go to the base handler.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x111 && m.WParam == new IntPtr(0x103E8))
			{
				//click in list or list scrollbar
				if (DroppedDown)
				{
					NativeMethods.SendMessage(this.Handle, 0x2111, new IntPtr(0x907C6), new IntPtr(0x1A0714));
					NativeMethods.SendMessage(this.Handle, 0x2111, new IntPtr(0x107C6), new IntPtr(0x1A0714));
					NativeMethods.SendMessage(this.Handle, 0x147, IntPtr.Zero, IntPtr.Zero);
					NativeMethods.SendMessage(this.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Indeterminate counts as checked here.
		/// </summary>
		public bool GetItemChecked(int index)
		{
			return GetItemCheckState(index) != CheckState.Unchecked;
		}

		/// <summary>
		/// Throws for indices outside Items; a valid index with no stored entry reads as Unchecked.
		/// </summary>
		public CheckState GetItemCheckState(int index)
		{
			if (index < 0 || index >= Items.Count) { throw new ArgumentOutOfRangeException("index"); }
			if (!m_ItemCheckStates.ContainsKey(index)) { return CheckState.Unchecked; }
			return m_ItemCheckStates[index];
		}

		public void SetItemChecked(int index, bool value)
		{
			SetItemCheckState(index, value ? CheckState.Checked : CheckState.Unchecked);
		}

		/// <summary>
		/// An Unchecked entry is added first so that the comparison has a value. ItemCheck handlers
		/// see the old and requested states and may change NewValue. The value is stored, a redraw
		/// is scheduled and ItemCheckChanged is raised only if the final value differs from the
		/// stored one, so setting the current state, or a handler reverting it, raises nothing.
		/// </summary>
		public virtual void SetItemCheckState(int index, CheckState checkState)
		{
			if (index < 0 || index >= Items.Count) { throw new ArgumentOutOfRangeException("index"); }
			if (!m_ItemCheckStates.ContainsKey(index)) { m_ItemCheckStates.Add(index, CheckState.Unchecked); }

			if (m_ItemCheckStates[index] != checkState)
			{
				// check to see if event handler cancels the check state update
				ItemCheckEventArgs args = new ItemCheckEventArgs(index, checkState, m_ItemCheckStates[index]);
				OnItemCheck(args);
				if (args.NewValue != m_ItemCheckStates[index])
				{
					m_ItemCheckStates[index] = args.NewValue;
                    if (!m_RedrawItemsTimer.Enabled) { m_RedrawItemsTimer.Start(); }  // force a redraw, as long as one isn't already in progress
					m_ItemCheckChanged.RaiseEvent(this);
				}
			}
		}

		/// <summary>
		/// Centres the 13-pixel box on the font line: with Font.Height 15 and a 1-pixel border,
		/// ySpacing = (15 + 2 - 13) / 2 = 2. If the box would run past the row, it is pulled up to
		/// end at the row's bottom.
		/// </summary>
		protected virtual void DrawItemCheckBox(DrawItemEventArgs args)
		{
			Rectangle totalBounds = args.Bounds;

			int borderSize = 1;
			int ySpacing = Math.Max((Font.Height + (borderSize * 2) - m_IdealCheckSize) / 2, 0);
            if (ySpacing + m_IdealCheckSize > totalBounds.Height) { ySpacing = totalBounds.Height - m_IdealCheckSize; }

			ButtonState checkBoxState = ButtonState.Normal;
			if (FlatStyle == FlatStyle.Flat) { checkBoxState |= ButtonState.Flat; }

			CheckState checkState = m_ItemCheckStates.ContainsKey(args.Index) ? m_ItemCheckStates[args.Index] : CheckState.Unchecked;

			switch (checkState)
			{
				case System.Windows.Forms.CheckState.Checked:		checkBoxState |= ButtonState.Checked; break;
				// Indeterminate is drawn as Checked plus Inactive; with visual styles,
				// ConvertFromButtonState maps that to CheckedDisabled.
				case System.Windows.Forms.CheckState.Indeterminate:	checkBoxState |= ButtonState.Checked | ButtonState.Inactive; break;
			}

			// calculate checkbox rectangle
			Rectangle checkBoxBounds = new Rectangle(
				totalBounds.X + borderSize, totalBounds.Y + ySpacing,
				m_IdealCheckSize, m_IdealCheckSize);
					
			// In right-to-left layout the box moves to the row's right edge, keeping the 1-pixel
			// border.
			if (RightToLeft == RightToLeft.Yes)
			{
				checkBoxBounds.X = totalBounds.X + totalBounds.Width - m_IdealCheckSize - borderSize;
			}

			// get the visual style renderer
			if (Application.RenderWithVisualStyles)
			{
				// isMixed is passed as false, so this call never yields a Mixed state; HotLight
				// selects the hot variant.
				System.Windows.Forms.VisualStyles.CheckBoxState state = ConvertFromButtonState(
					checkBoxState, false, (args.State & DrawItemState.HotLight) == DrawItemState.HotLight);

				CheckBoxRenderer.DrawCheckBox(args.Graphics,
					new Point(checkBoxBounds.X, checkBoxBounds.Y), state);
			}
			else
			{
				ControlPaint.DrawCheckBox(args.Graphics, checkBoxBounds, checkBoxState);
			}
		}

		/// <summary>
		/// List-row text starts after the check box, 13 + 4 = 17 pixels in; the edit area uses the
		/// full width.
		/// </summary>
		protected virtual void DrawItemText(DrawItemEventArgs args)
		{
			Rectangle itemBounds = args.Bounds;

			bool editControl = (args.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;
			int itemInset = editControl ? 0 : m_IdealCheckSize + 4;

			Rectangle bounds = new Rectangle(
				itemBounds.X + itemInset, itemBounds.Y, itemBounds.Width - itemInset, itemBounds.Height);

			if (RightToLeft == RightToLeft.Yes)
			{
				// Moves the text rectangle back to the left edge with the reduced width, leaving
				// the right-hand check box area unfilled.
				bounds.X = itemBounds.X;
			}

			// The edit area takes the control's own colors; list rows take the colors supplied by
			// the draw event, and a disabled control grays the text.
			Color backColor = editControl ? BackColor : args.BackColor;
			Color foreColor = editControl ? ForeColor : args.ForeColor;
			if (!Enabled) { foreColor = SystemColors.GrayText; }

			Font font = Font;

			// get item text to draw
			string text = string.Empty;
			if (editControl)
			{
				text = Text;
			}
			else if (args.Index >= 0 && args.Index < Items.Count)
			{
				text = GetItemText(Items[args.Index]);
			}

			// draw selected item rectangle
			if (!editControl && (args.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				if (Enabled) 
				{ 
					backColor = SystemColors.Highlight;
					foreColor = SystemColors.HighlightText; 

				}
				else
				{ 
					backColor = SystemColors.InactiveBorder;
					foreColor = SystemColors.GrayText; 
				}
			}

			using (Brush brush = new SolidBrush(backColor))
			{
				args.Graphics.FillRectangle(brush, bounds);
			}

			// calculate text draw bounds
			Rectangle ibounds = new Rectangle(
				bounds.X + 1, bounds.Y, // padding
				bounds.Width - 1, bounds.Height - (TextHeightExtended ? 0 : 2)); // padding

			// draw the text
			TextFormatFlags flags = TextFormatFlags.Default;
			// NoPrefix stops an ampersand in item text from being drawn as a mnemonic underline.
			flags |= TextFormatFlags.NoPrefix;

			if (RightToLeft == RightToLeft.Yes)
			{
				flags |= TextFormatFlags.RightToLeft;
				flags |= TextFormatFlags.Right;
			}

			TextRenderer.DrawText(args.Graphics, text, font, ibounds, foreColor, flags);
		}

		/// <summary>
		/// Setting SelectedIndex to -1 and back makes the control repaint with the new check
		/// states; the flag keeps both writes from toggling checks or raising selection events.
		/// Does nothing on an empty list or while already running.
		/// </summary>
		protected virtual void ForceRedraw()
		{
			if (!m_RedrawingItems && Items.Count > 0)
			{
				m_RedrawingItems = true;
				int selectedIndex = this.SelectedIndex;
				this.SelectedIndex = -1;
				this.SelectedIndex = selectedIndex;
				m_RedrawingItems = false;
			}
		}

		protected virtual void OnItemCheck(ItemCheckEventArgs args)
		{
			if (m_ItemCheckHandler != null) { m_ItemCheckHandler(this, args); }
		}

		/// <summary>
		/// Stopping first makes the timer fire once per batch of changes; a later change starts it
		/// again.
		/// </summary>
		void OnRedrawItemsTimerTick(object sender, EventArgs e)
		{
			m_RedrawItemsTimer.Stop();
			ForceRedraw();
		}

		/// <summary>
		/// Maps ButtonState flags to a visual-style state: Pushed wins over Inactive, Inactive over
		/// hot, and the Checked bit picks the checked or unchecked family.
		/// </summary>
		private static System.Windows.Forms.VisualStyles.CheckBoxState ConvertFromButtonState(ButtonState state, bool isMixed, bool isHot)
		{
			if (isMixed)
			{
				// three state checkbox
				if ((state & ButtonState.Pushed) == ButtonState.Pushed)		{ return System.Windows.Forms.VisualStyles.CheckBoxState.MixedPressed; }
				else if ((state & ButtonState.Inactive) == ButtonState.Inactive) { return System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled; }
				else if (isHot) { return System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot; }
				else { return System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal; }
			}

			if ((state & ButtonState.Checked) == ButtonState.Checked)
			{
				if ((state & ButtonState.Pushed) == ButtonState.Pushed)		{ return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedPressed; }
				else if ((state & ButtonState.Inactive) == ButtonState.Inactive) { return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled; }
				else if (isHot) { return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot; }
				else { return System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal; }
			}
			else
			{
				if ((state & ButtonState.Pushed) == ButtonState.Pushed)		{ return System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedPressed; }
				else if ((state & ButtonState.Inactive) == ButtonState.Inactive) { return System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled; }
				else if (isHot) { return System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot; }
				else { return System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal; }
			}
		}
	}
}
