// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// Renderer of cells with a drop-down button: the button (or Alt+Down, F4) opens a popup that
	/// holds <see cref="GridCellRendererBase.DropDownContainer"/>; the edited text is kept in
	/// <see cref="TextBox"/>.
	/// </summary>
	public class GridDropDownCellRenderer : GridCellRendererBase
	{
		GridCellButton m_DropDownButton;
		ToolStripDropDown m_Popup;
		ToolStripControlHost m_Host;
		bool m_Quiet;

		/// <summary>Creates the renderer.</summary>
		public GridDropDownCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
		{
			TextBox = new TextBox { BorderStyle = BorderStyle.None };
			TextBox.TextChanged += (sender, e) =>
			{
				if (!m_Quiet)
					MarkTextEdited();
			};
			DropDownButton = new GridCellComboBoxButton(this);
			// The edit part lives in the grid, shown over the current cell while it is edited; keys
			// typed there go the grid's way. The popup goes with the grid.
			TextBox.Visible = false;
			TextBox.KeyDown += (sender, e) => Grid.EditPartKeyDown(e);
			Grid.Controls.Add(TextBox);
			Grid.Disposed += (sender, e) => m_Popup?.Dispose();
		}

		/// <summary>The button that opens the drop-down.</summary>
		public GridCellButton DropDownButton
		{
			get { return m_DropDownButton; }
			set
			{
				RemoveButton(m_DropDownButton);
				m_DropDownButton = value;
				AddButton(value);
			}
		}

		/// <summary>Drop-down behaviour settings.</summary>
		public GridDropDownImp DropDownImp { get; } = new GridDropDownImp();

		/// <summary>The edit part holding the cell's text.</summary>
		public TextBox TextBox { get; }

		/// <summary>Whether the drop-down is open.</summary>
		public bool IsDroppedDown { get; private set; }

		/// <summary>Creates <see cref="GridCellRendererBase.DropDownContainer"/>.</summary>
		protected virtual void InitializeDropDownContainer()
		{
			DropDownContainer = new GridDropDownContainer();
		}

		/// <summary>The drop-down is about to show; set Cancel to keep it closed.</summary>
		public virtual void DropDownContainerShowingDropDown(object sender, CancelEventArgs e)
		{
		}

		/// <summary>Shows the drop-down below the cell.</summary>
		protected virtual void OnShowDropDown()
		{
			if (m_Popup == null)
			{
				m_Host = new ToolStripControlHost(DropDownContainer) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
				m_Popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
				m_Popup.Items.Add(m_Host);
				m_Popup.Closed += OnPopupClosed;
			}
			m_Host.Size = DropDownContainer.Size;
			m_Popup.Size = new Size(DropDownContainer.Width + 2, DropDownContainer.Height + 2);
			var cell = GetCellBoundsCore(RowIndex, ColIndex);
			IsDroppedDown = true;
			m_Popup.Show(Grid, new Point(cell.Left, cell.Bottom));
		}

		/// <summary>Called after the drop-down closed.</summary>
		protected virtual void OnCloseDropDown(PopupCloseType reason)
		{
		}

		/// <summary>The popup child closes: hides the drop-down and, when done, saves the value.</summary>
		public virtual void ChildClosing(IPopupChild childUI, PopupCloseType popupCloseType)
		{
			HideDropDown(popupCloseType);
			if (popupCloseType == PopupCloseType.Done)
				CurrentCell.ConfirmChanges(false);
		}

		/// <summary>The drop-down button toggles the drop-down.</summary>
		protected override void OnButtonClicked(int rowIndex, int colIndex, int button)
		{
			if (IsDroppedDown)
				CurrentCell.CloseDropDown(PopupCloseType.Canceled);
			else
				CurrentCell.ShowDropDown();
		}

		/// <summary>Alt+Down and F4 open the drop-down, Escape closes it.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Handled)
				return;
			if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
			{
				OnButtonClicked(RowIndex, ColIndex, 0);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape && IsDroppedDown)
			{
				CurrentCell.CloseDropDown(PopupCloseType.Canceled);
				e.Handled = true;
			}
		}

		internal override string EditText
		{
			get { return TextBox.Text; }
			set { TextBox.Text = value ?? string.Empty; }
		}

		internal override void SetEditTextQuietly(string text)
		{
			m_Quiet = true;
			try
			{
				TextBox.Text = text ?? string.Empty;
			}
			finally
			{
				m_Quiet = false;
			}
		}

		internal void ShowDropDown()
		{
			if (IsDroppedDown)
				return;
			if (DropDownContainer == null)
				InitializeDropDownContainer();
			var e = new CancelEventArgs();
			DropDownContainerShowingDropDown(DropDownContainer, e);
			if (!e.Cancel)
				OnShowDropDown();
		}

		internal void HideDropDown(PopupCloseType reason)
		{
			if (!IsDroppedDown)
				return;
			IsDroppedDown = false;
			m_Popup?.Close();
			OnCloseDropDown(reason);
		}

		/// <summary>Shows the edit part over the current cell, left of its buttons (unless typing is turned off), or hides it.</summary>
		internal void ShowEditPart(bool show)
		{
			show &= !((this as GridComboBoxCellRenderer)?.DisableTextBox ?? false);
			if (show)
			{
				var cell = GetCellBoundsCore(RowIndex, ColIndex);
				var buttons = LayoutButtons(cell, RowIndex, ColIndex, CurrentStyle);
				int right = buttons.Count > 0 ? buttons[0].Value.Left : cell.Right;
				TextBox.Bounds = new Rectangle(cell.Left + 3, cell.Top + (cell.Height - TextBox.Height) / 2, Math.Max(0, right - cell.Left - 4), TextBox.Height);
			}
			TextBox.Visible = show;
			if (show)
				TextBox.Focus();
		}

		internal override void Deactivate()
		{
			ShowEditPart(false);
			HideDropDown(PopupCloseType.Canceled);
			base.Deactivate();
		}

		void OnPopupClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			if (IsDroppedDown)
				ChildClosing(DropDownContainer, PopupCloseType.Canceled);
		}
	}

	/// <summary>Drop-down behaviour settings of a drop-down renderer.</summary>
	public class GridDropDownImp
	{
		/// <summary>Whether the edit part gets the focus when the drop-down opens (kept as a flag).</summary>
		public bool InitFocusEditPart { get; set; }
	}

	/// <summary>The control a drop-down cell shows in its popup.</summary>
	public class GridDropDownContainer : Control, IPopupChild
	{
		/// <summary>Creates an empty container.</summary>
		public GridDropDownContainer()
		{
			Size = new Size(150, 100);
		}
	}
}
