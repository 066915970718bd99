// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A combo box made of a text box part and a list box part shown in a drop-down. It keeps its
	/// items, selected index and text; a change of the selection raises SelectedIndexChanged, a
	/// choice by the user also SelectionChangeCommitted. Drawn plainly.
	/// </summary>
	public class ComboBoxAdv : ComboBoxBaseDataBound, ISupportInitialize
	{
		private readonly TextBox m_TextBox = new TextBox();
		private readonly ImageIndexItemCollection m_ItemsImageIndexes = new ImageIndexItemCollection();
		private ToolStripDropDown m_DropDown;
		private int m_SelectedIndex = -1;
		private int m_MaxDropDownItems = 8;
		private ComboBoxStyle m_DropDownStyle = ComboBoxStyle.DropDown;
		private bool m_NeedLayout = true;
		private bool m_AutoComplete;
		private bool m_IgnoreThemeBackground;
		private Color m_MetroColor;
		private Office2007Theme m_Office2007ColorTheme = Office2007Theme.Default;
		private VisualStyle m_Style;
		private Rectangle m_ButtonBounds;

		/// <summary>
		/// Occurs when the selected index changes.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Occurs when the user chooses an item.
		/// </summary>
		public event EventHandler SelectionChangeCommitted;

		/// <summary>
		/// Creates an empty combo box.
		/// </summary>
		public ComboBoxAdv()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			m_TextBox.BorderStyle = BorderStyle.None;
			m_TextBox.TextChanged += (sender, e) => OnTextChanged(e);
			m_TextBox.KeyDown += (sender, e) => OnKeyDown(e);
			m_TextBox.KeyPress += (sender, e) => OnKeyPress(e);
			m_TextBox.KeyUp += (sender, e) => OnKeyUp(e);
			Controls.Add(m_TextBox);
			ListBox.MouseClick += OnListBoxMouseClick;
			ListBox.KeyDown += OnListBoxKeyDown;
			Size = new Size(121, 21);
		}

		#region Properties

		/// <summary>Gets the list box part shown in the drop-down.</summary>
		public ListBox ListBox
		{
			get { return ListBoxPart; }
		}

		/// <summary>Gets the text box part.</summary>
		public TextBox TextBox
		{
			get { return m_TextBox; }
		}

		/// <summary>Gets or sets the text shown in the text box part.</summary>
		public override string Text
		{
			get { return m_TextBox.Text; }
			set { m_TextBox.Text = value ?? string.Empty; Invalidate(); }
		}

		/// <summary>Gets or sets the index of the selected item (-1: none).</summary>
		public int SelectedIndex
		{
			get { return m_SelectedIndex; }
			set
			{
				if (value < -1 || value >= Items.Count)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				if (value == m_SelectedIndex)
				{
					return;
				}
				m_SelectedIndex = value;
				m_TextBox.Text = value >= 0 ? Convert.ToString(Items[value]) : string.Empty;
				if (ListBox.Items.Count > 0)
				{
					ListBox.SelectedIndex = value;
				}
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the selected item (null: none).</summary>
		public object SelectedItem
		{
			get { return m_SelectedIndex >= 0 ? Items[m_SelectedIndex] : null; }
			set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
		}

		/// <summary>Sets the start of the selection in the text box part.</summary>
		public int SelectionStart
		{
			set { m_TextBox.SelectionStart = value; }
		}

		/// <summary>Gets or sets how many items the drop-down shows at most.</summary>
		public int MaxDropDownItems
		{
			get { return m_MaxDropDownItems; }
			set { m_MaxDropDownItems = Math.Max(1, value); }
		}

		/// <summary>Sets whether the text can be edited (DropDownList: only chosen).</summary>
		public ComboBoxStyle DropDownStyle
		{
			set
			{
				m_DropDownStyle = value;
				m_TextBox.Visible = value != ComboBoxStyle.DropDownList;
				m_NeedLayout = true;
				Invalidate();
			}
		}

		/// <summary>Sets whether typing completes to an item.</summary>
		public bool AutoComplete
		{
			set { m_AutoComplete = value; }
		}

		/// <summary>Sets whether the theme background is ignored.</summary>
		public bool IgnoreThemeBackground
		{
			set { m_IgnoreThemeBackground = value; Invalidate(); }
		}

		/// <summary>Sets the Metro colour.</summary>
		public Color MetroColor
		{
			set { m_MetroColor = value; Invalidate(); }
		}

		/// <summary>Sets the Office 2007 colour theme.</summary>
		public Office2007Theme Office2007ColorTheme
		{
			set { m_Office2007ColorTheme = value; Invalidate(); }
		}

		/// <summary>Sets the visual style.</summary>
		public VisualStyle Style
		{
			set { m_Style = value; Invalidate(); }
		}

		/// <summary>Gets the image indices of the items.</summary>
		public ImageIndexItemCollection ItemsImageIndexes
		{
			get { return m_ItemsImageIndexes; }
		}

		/// <summary>Gets whether Layout must run before drawing.</summary>
		public bool NeedLayout
		{
			get { return m_NeedLayout; }
		}

		#endregion

		#region Selection

		/// <summary>Raises SelectedIndexChanged.</summary>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = SelectedIndexChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>Raises SelectionChangeCommitted.</summary>
		protected virtual void OnSelectionChangeCommitted(EventArgs e)
		{
			EventHandler handler = SelectionChangeCommitted;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>Clears a selection the items no longer hold.</summary>
		internal override void OnItemsChanged()
		{
			if (m_SelectedIndex >= Items.Count)
			{
				m_SelectedIndex = -1;
				Invalidate();
				OnSelectedIndexChanged(EventArgs.Empty);
			}
			else if (m_SelectedIndex >= 0 && ListBox.SelectedIndex != m_SelectedIndex)
			{
				ListBox.SelectedIndex = m_SelectedIndex;
			}
		}

		private void Commit(int index)
		{
			if (index < 0 || index >= Items.Count)
			{
				return;
			}
			SelectedIndex = index;
			m_TextBox.Text = Convert.ToString(Items[index]);
			OnSelectionChangeCommitted(EventArgs.Empty);
			if (m_TextBox.Visible)
			{
				m_TextBox.Focus();
				m_TextBox.SelectAll();
			}
		}

		#endregion

		#region Drop-down

		private void ShowDropDown()
		{
			if (Items.Count == 0)
			{
				return;
			}
			if (m_DropDown == null)
			{
				ToolStripControlHost host = new ToolStripControlHost(ListBox);
				host.Margin = Padding.Empty;
				host.Padding = Padding.Empty;
				host.AutoSize = false;
				host.ControlAlign = ContentAlignment.TopLeft;
				m_DropDown = new ToolStripDropDown();
				m_DropDown.Padding = Padding.Empty;
				m_DropDown.Items.Add(host);
			}
			// The drop-down passes its own font to the list: the box's font is given back first, so
			// the rows are measured as they are drawn.
			m_DropDown.Items[0].Font = Font;
			int rows = Math.Min(Items.Count, m_MaxDropDownItems);
			Size size = new Size(Math.Max(Width, ListBox.ClientSize.Width), ListBox.ItemHeight * rows + 2);
			ListBox.Size = size;
			m_DropDown.Items[0].Size = size;
			ListBox.SelectedIndex = m_SelectedIndex;
			m_DropDown.Show(this, new Point(0, Height));
			ListBox.Focus();
		}

		private void CloseDropDown()
		{
			if (m_DropDown != null && m_DropDown.Visible)
			{
				m_DropDown.Close();
			}
		}

		private void OnListBoxMouseClick(object sender, MouseEventArgs e)
		{
			int index = ListBox.IndexFromPoint(e.Location);
			CloseDropDown();
			Commit(index);
		}

		private void OnListBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				int index = ListBox.SelectedIndex;
				CloseDropDown();
				Commit(index);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				CloseDropDown();
				e.Handled = true;
			}
		}

		/// <summary>Opens the drop-down on F4 or Alt+Down; Up and Down choose the neighbour item.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
			{
				ShowDropDown();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Down && m_SelectedIndex < Items.Count - 1)
			{
				Commit(m_SelectedIndex + 1);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Up && m_SelectedIndex > 0)
			{
				Commit(m_SelectedIndex - 1);
				e.Handled = true;
			}
		}

		/// <summary>Up, Down and F4 are handled by the combo box.</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Up || key == Keys.Down || key == Keys.F4 || base.IsInputKey(keyData);
		}

		/// <summary>Opens the drop-down on a click on the button (or anywhere in DropDownList style).</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && (m_ButtonBounds.Contains(e.Location) || m_DropDownStyle == ComboBoxStyle.DropDownList))
			{
				Focus();
				ShowDropDown();
			}
		}

		/// <summary>Moves the focus into the text box part when it is editable.</summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (m_TextBox.Visible)
			{
				m_TextBox.Focus();
			}
			Invalidate();
		}

		/// <summary>Repaints the focus cue.</summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		#endregion

		#region Layout and drawing

		/// <summary>
		/// Places the text box part and the button.
		/// </summary>
		public new void Layout(Graphics g)
		{
			int buttonWidth = SystemInformation.VerticalScrollBarWidth;
			m_ButtonBounds = new Rectangle(Width - buttonWidth - 1, 1, buttonWidth, Math.Max(0, Height - 2));
			int textHeight = m_TextBox.PreferredHeight;
			m_TextBox.Bounds = new Rectangle(3, Math.Max(1, (Height - textHeight) / 2), Math.Max(0, m_ButtonBounds.Left - 4), Math.Min(textHeight, Math.Max(0, Height - 2)));
			m_NeedLayout = false;
		}

		/// <summary>Draws the background and the border of the edit portion.</summary>
		public void DrawEditPortionBorderAndBackground(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(Enabled ? BackColor : SystemColors.Control))
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		/// <summary>Draws the drop-down button.</summary>
		public void DrawDropDownPortion(PaintEventArgs e)
		{
			if (m_ButtonBounds.Width > 0 && m_ButtonBounds.Height > 0)
			{
				ControlPaint.DrawComboButton(e.Graphics, m_ButtonBounds, Enabled ? ButtonState.Flat : ButtonState.Inactive);
			}
		}

		/// <summary>Draws the focus cue of a DropDownList combo box.</summary>
		public void DrawListPortion(PaintEventArgs e)
		{
			if (m_DropDownStyle == ComboBoxStyle.DropDownList && Focused && ShowFocusCues)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, m_TextBox.Bounds);
			}
		}

		/// <summary>Draws the combo box and, in DropDownList style, its text.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_NeedLayout)
			{
				Layout(e.Graphics);
			}
			DrawEditPortionBorderAndBackground(e);
			DrawDropDownPortion(e);
			DrawListPortion(e);
			if (m_DropDownStyle == ComboBoxStyle.DropDownList)
			{
				TextRenderer.DrawText(e.Graphics, Text, Font, m_TextBox.Bounds, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			}
		}

		/// <summary>Lays out again at the new size.</summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Layout(null);
			Invalidate();
		}

		/// <summary>Passes the font to the parts.</summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			m_TextBox.Font = Font;
			ListBox.Font = Font;
			m_NeedLayout = true;
			Invalidate();
		}

		/// <summary>Passes the back colour to the text box part.</summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			m_TextBox.BackColor = BackColor;
		}

		/// <summary>Releases the drop-down.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_DropDown != null)
			{
				m_DropDown.Dispose();
				m_DropDown = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
