// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// Renderer of cells with a drop-down list: picking an entry makes it the cell's value.
	/// </summary>
	public class GridComboBoxCellRenderer : GridDropDownCellRenderer
	{
		/// <summary>Creates the renderer.</summary>
		public GridComboBoxCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
		{
			ListBoxPart = new GridComboBoxListBoxPart();
			ListBoxPart.MouseUp += (sender, e) => ListBoxMouseUp(sender, e);
			ListBoxPart.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == Keys.Return)
				{
					ListBoxMouseUp(sender, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
					e.Handled = true;
				}
				else if (e.KeyCode == Keys.Escape)
				{
					CurrentCell.CloseDropDown(PopupCloseType.Canceled);
					e.Handled = true;
				}
			};
		}

		/// <summary>The list shown in the drop-down.</summary>
		public ListBox ListBoxPart { get; }

		/// <summary>Whether typing into the cell is turned off: the edit part stays hidden.</summary>
		public bool DisableTextBox { get; set; }

		/// <summary>Puts the list into the drop-down container.</summary>
		protected override void InitializeDropDownContainer()
		{
			base.InitializeDropDownContainer();
			ListBoxPart.Dock = DockStyle.Fill;
			DropDownContainer.Controls.Add(ListBoxPart);
		}

		/// <summary>Sizes the list to the cell, selects the cell's value in it and shows it.</summary>
		protected override void OnShowDropDown()
		{
			var cell = GetCellBoundsCore(RowIndex, ColIndex);
			int rows = Math.Max(1, Math.Min(ListBoxPart.Items.Count, ((GridComboBoxListBoxPart)ListBoxPart).DropDownRows));
			DropDownContainer.Size = new Size(Math.Max(cell.Width, 60), rows * ListBoxPart.ItemHeight + 4);
			ListBoxPart.SelectedIndex = FindCurrentIndex();
			base.OnShowDropDown();
			ListBoxPart.Focus();
		}

		/// <summary>A click in the list takes the entry and closes the drop-down.</summary>
		protected virtual void ListBoxMouseUp(object sender, MouseEventArgs e)
		{
			int index = ListBoxPart.SelectedIndex;
			if (index >= 0 && NotifyCurrentCellChanging())
			{
				SynchronizeDisplayText(index);
				NotifyCurrentCellChanged();
			}
			CurrentCell.CloseDropDown(PopupCloseType.Done);
		}

		/// <summary>Makes the list entry at <paramref name="index"/> the edited value.</summary>
		protected virtual void SynchronizeDisplayText(int index)
		{
			ControlValue = ListBoxPart.Items[index];
		}

		int FindCurrentIndex()
		{
			var value = ControlValue;
			var text = ControlText;
			for (int i = 0; i < ListBoxPart.Items.Count; i++)
			{
				var item = ListBoxPart.Items[i];
				if (Equals(item, value) || string.Equals(Convert.ToString(item), text, StringComparison.CurrentCulture))
					return i;
			}
			return -1;
		}
	}

	/// <summary>The list of a combo box cell.</summary>
	public class GridComboBoxListBoxPart : ListBox
	{
		/// <summary>Creates the list.</summary>
		public GridComboBoxListBoxPart()
		{
			BindingContext = new BindingContext();
			IntegralHeight = false;
		}

		/// <summary>Number of entries shown without scrolling.</summary>
		public int DropDownRows { get; set; } = 6;
	}
}
