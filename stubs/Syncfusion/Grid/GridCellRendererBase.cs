// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// Draws the cells of one cell type in a grid and edits the current cell when it is of that
	/// type. One renderer serves all cells of its type; while a cell is current the renderer holds
	/// its edited value (<see cref="ControlValue"/>, <see cref="ControlText"/>).
	/// </summary>
	public abstract class GridCellRendererBase
	{
		readonly List<GridCellButton> m_Buttons = new List<GridCellButton>();
		object m_ControlValue;
		string m_ControlText = string.Empty;
		bool m_TextIsSource;
		GridStyleInfo m_DrawStyle;

		/// <summary>Creates the renderer of a cell model for a grid.</summary>
		protected GridCellRendererBase(GridControlBase grid, GridCellModelBase cellModel)
		{
			Grid = grid;
			Model = cellModel;
		}

		#region Public members
		/// <summary>The grid the renderer draws in.</summary>
		public GridControlBase Grid { get; }
		/// <summary>The cell model of the renderer.</summary>
		public GridCellModelBase Model { get; }
		/// <summary>Row of the cell the renderer edits.</summary>
		public int RowIndex { get; private set; } = -1;
		/// <summary>Column of the cell the renderer edits.</summary>
		public int ColIndex { get; private set; } = -1;
		/// <summary>Style of the cell the renderer edits.</summary>
		public GridStyleInfo CurrentStyle { get; private set; }
		/// <summary>The grid's current cell.</summary>
		public GridCurrentCell CurrentCell => Grid.CurrentCell;
		/// <summary>Whether a click on the cell is always reported (kept as a flag).</summary>
		public bool AlwaysRaiseCellClick { get; set; }
		/// <summary>Whether the cell can be edited.</summary>
		public bool SupportsEditing { get; set; } = true;
		/// <summary>Whether the renderer takes the focus (kept as a flag).</summary>
		public bool SupportsFocusControl { get; set; }
		/// <summary>The control shown in the drop-down, once created.</summary>
		public GridDropDownContainer DropDownContainer { get; internal set; }

		/// <summary>The edited text of the current cell.</summary>
		public string ControlText
		{
			get { return EditText; }
			set
			{
				if (value == EditText)
					return;
				EditText = value;
				m_TextIsSource = true;
				IsModified = true;
			}
		}

		/// <summary>
		/// The edited value of the current cell, in the cell's value type; after text was typed it
		/// is that text converted.
		/// </summary>
		public object ControlValue
		{
			get { return m_TextIsSource ? ParseText(EditText) : m_ControlValue; }
			set
			{
				m_ControlValue = value;
				m_TextIsSource = false;
				SetEditTextQuietly(Model.GetFormattedText(CurrentStyle ?? new GridStyleInfo(), value, 0));
				IsModified = true;
			}
		}

		/// <summary>Whether the cell being drawn or edited is read-only or disabled.</summary>
		public bool IsReadOnly()
		{
			var style = m_DrawStyle ?? CurrentStyle;
			return style != null && (style.ReadOnly || !style.Enabled);
		}

		/// <summary>Bounds of a cell in grid coordinates.</summary>
		public Rectangle GetCellBoundsCore(int rowIndex, int colIndex)
		{
			return Grid.GetCellRectangle(rowIndex, colIndex);
		}

		/// <summary>Adds a button to the cell's button bar.</summary>
		public void AddButton(GridCellButton button)
		{
			if (button != null && !m_Buttons.Contains(button))
				m_Buttons.Add(button);
		}

		/// <summary>Removes a button from the cell's button bar.</summary>
		public void RemoveButton(GridCellButton button)
		{
			m_Buttons.Remove(button);
		}

		/// <summary>Asks whether the current cell may change (starts editing).</summary>
		public bool NotifyCurrentCellChanging()
		{
			return CurrentCell.NotifyChanging();
		}

		/// <summary>Tells the grid the current cell's value changed.</summary>
		public void NotifyCurrentCellChanged()
		{
			CurrentCell.NotifyChanged();
		}

		/// <summary>Handles the mouse wheel; true when used.</summary>
		public virtual bool ProcessMouseWheel(MouseEventArgs e)
		{
			return false;
		}
		#endregion

		#region Overridables
		/// <summary>Called when the renderer takes a cell as current.</summary>
		protected virtual void OnInitialize(int rowIndex, int colIndex)
		{
		}

		/// <summary>Draws the cell's content in its client rectangle (without buttons).</summary>
		protected virtual void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
		{
			var text = Model.GetFormattedOrActiveTextAt(rowIndex, colIndex, style);
			var textRectangle = clientRectangle;
			if (style.ImageList != null && style.ImageIndex >= 0 && style.ImageIndex < style.ImageList.Images.Count)
			{
				var image = style.ImageList.Images[style.ImageIndex];
				g.DrawImage(image, textRectangle.Left + 1, textRectangle.Top + (textRectangle.Height - image.Height) / 2, image.Width, image.Height);
				textRectangle = new Rectangle(textRectangle.Left + image.Width + 2, textRectangle.Top, Math.Max(0, textRectangle.Width - image.Width - 2), textRectangle.Height);
			}
			if (string.IsNullOrEmpty(text))
				return;
			Grid.RaiseDrawCellDisplayText(new GridDrawCellDisplayTextEventArgs(g, text, textRectangle, style, rowIndex, colIndex));
			DrawCellText(g, text, style.GdipFont, textRectangle, style, style.Enabled ? style.TextColor : SystemColors.GrayText);
		}

		/// <summary>Draws one button of the cell.</summary>
		protected virtual void OnDrawCellButton(GridCellButton button, Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
		{
			button.Draw(g, rowIndex, colIndex, bActive, style);
		}

		/// <summary>Whether the cell shows its buttons.</summary>
		protected virtual bool OnQueryShowButtons(int rowIndex, int colIndex, GridStyleInfo style)
		{
			return true;
		}

		/// <summary>Called when a button of the cell was clicked.</summary>
		protected virtual void OnButtonClicked(int rowIndex, int colIndex, int button)
		{
		}

		/// <summary>A key was pressed while the cell is current.</summary>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
		}

		/// <summary>Editing starts; false refuses it.</summary>
		protected virtual bool OnStartEditing()
		{
			return SupportsEditing;
		}

		/// <summary>Checks the edited value before it is saved.</summary>
		protected virtual bool OnValidate()
		{
			return true;
		}

		/// <summary>Writes the edited value to the cell (and so to the record).</summary>
		protected virtual bool OnSaveChanges()
		{
			var style = Grid.Model[RowIndex, ColIndex];
			style.CellValue = ControlValue;
			return true;
		}
		#endregion

		#region Internal
		internal bool IsModified { get; set; }

		/// <summary>Storage of the edited text; drop-down renderers keep it in their text box.</summary>
		internal virtual string EditText
		{
			get { return m_ControlText; }
			set { m_ControlText = value ?? string.Empty; }
		}

		internal virtual void SetEditTextQuietly(string text)
		{
			m_ControlText = text ?? string.Empty;
		}

		object ParseText(string text)
		{
			var type = CurrentStyle?.CellValueType ?? m_ControlValue?.GetType();
			if (type == null || type == typeof(string) || type == typeof(object))
				return text;
			try
			{
				return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text);
			}
			catch (Exception)
			{
				return text;
			}
		}

		internal void Initialize(int rowIndex, int colIndex, GridStyleInfo style)
		{
			RowIndex = rowIndex;
			ColIndex = colIndex;
			CurrentStyle = style;
			m_ControlValue = style.CellValue;
			m_TextIsSource = false;
			SetEditTextQuietly(Model.GetFormattedText(style, m_ControlValue, 0));
			IsModified = false;
			Model.m_ActiveRenderer = this;
			OnInitialize(rowIndex, colIndex);
		}

		/// <summary>After a save the saved value is the unmodified one.</summary>
		internal void AcceptSavedValue(GridStyleInfo style)
		{
			m_ControlValue = style.CellValue;
			m_TextIsSource = false;
			SetEditTextQuietly(Model.GetFormattedText(style, m_ControlValue, 0));
			IsModified = false;
		}

		internal virtual void Deactivate()
		{
			if (Model.m_ActiveRenderer == this)
				Model.m_ActiveRenderer = null;
			IsModified = false;
		}

		internal void MarkTextEdited()
		{
			m_TextIsSource = true;
			IsModified = true;
		}

		internal bool StartEditing() { return OnStartEditing(); }
		internal bool Validate() { return OnValidate(); }
		internal bool SaveChanges() { return OnSaveChanges(); }
		internal void KeyDown(KeyEventArgs e) { OnKeyDown(e); }
		internal void ButtonClicked(int rowIndex, int colIndex, GridCellButton button) { OnButtonClicked(rowIndex, colIndex, m_Buttons.IndexOf(button)); }

		/// <summary>The buttons of a cell with their bounds, right-aligned in the cell.</summary>
		internal List<KeyValuePair<GridCellButton, Rectangle>> LayoutButtons(Rectangle cell, int rowIndex, int colIndex, GridStyleInfo style)
		{
			var result = new List<KeyValuePair<GridCellButton, Rectangle>>();
			m_DrawStyle = style;
			try
			{
				if (m_Buttons.Count == 0 || !OnQueryShowButtons(rowIndex, colIndex, style))
					return result;
			}
			finally
			{
				m_DrawStyle = null;
			}
			int right = cell.Right - 1;
			for (int i = m_Buttons.Count - 1; i >= 0; i--)
			{
				var button = m_Buttons[i];
				int width = button.Bounds.Width > 0 ? button.Bounds.Width : Model.ButtonBarSize.Width > 0 ? Model.ButtonBarSize.Width : 17;
				width = Math.Min(width, Math.Max(0, right - cell.Left));
				right -= width;
				result.Insert(0, new KeyValuePair<GridCellButton, Rectangle>(button, new Rectangle(right, cell.Top + 1, width, Math.Max(0, cell.Height - 2))));
			}
			return result;
		}

		internal void Draw(Graphics g, Rectangle cell, int rowIndex, int colIndex, GridStyleInfo style)
		{
			var buttons = LayoutButtons(cell, rowIndex, colIndex, style);
			m_DrawStyle = style;
			try
			{
				using (var back = new SolidBrush(style.BackColor))
					g.FillRectangle(back, cell);
				int buttonsLeft = buttons.Count > 0 ? buttons[0].Value.Left : cell.Right;
				var client = new Rectangle(cell.Left + 1, cell.Top + 1, Math.Max(0, buttonsLeft - cell.Left - 2), Math.Max(0, cell.Height - 2));
				bool active = CurrentCell.RowIndex == rowIndex && CurrentCell.ColIndex == colIndex;
				// A shown edit part stands for the content of the cell it edits.
				if (!active || !((this as GridDropDownCellRenderer)?.TextBox.Visible ?? false))
					OnDraw(g, client, rowIndex, colIndex, style);
				foreach (var pair in buttons)
				{
					pair.Key.DrawBounds = pair.Value;
					OnDrawCellButton(pair.Key, g, rowIndex, colIndex, active, style);
				}
			}
			finally
			{
				m_DrawStyle = null;
			}
		}

		internal static void DrawCellText(Graphics g, string text, Font font, Rectangle bounds, GridStyleInfo style, Color color)
		{
			using (var format = new StringFormat())
			using (var brush = new SolidBrush(color))
			{
				format.Alignment = GridUtil.ConvertToStringAlignment(style.HorizontalAlignment);
				format.LineAlignment = GridUtil.ConvertToStringAlignment(style.VerticalAlignment);
				format.HotkeyPrefix = style.HotkeyPrefix;
				format.Trimming = style.Trimming;
				if (!style.WrapText)
					format.FormatFlags |= StringFormatFlags.NoWrap;
				if (style.RightToLeft == RightToLeft.Yes)
					format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				g.DrawString(text ?? string.Empty, font, brush, bounds, format);
			}
		}
		#endregion
	}
}
