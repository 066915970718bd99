// Stand-in for the Syncfusion grid, written from this library's calls only.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>A button drawn in a cell's button bar.</summary>
	public class GridCellButton
	{
		/// <summary>Creates a button of a renderer.</summary>
		public GridCellButton(GridCellRendererBase control)
		{
			Renderer = control;
		}

		internal GridCellRendererBase Renderer { get; }

		/// <summary>Where the button was last drawn.</summary>
		internal Rectangle DrawBounds { get; set; }

		/// <summary>The bounds of the button; its width is the button's width in the bar.</summary>
		public Rectangle Bounds { get; set; }

		/// <summary>The caption.</summary>
		public string Text { get; set; }

		/// <summary>Whether the click fires on mouse up rather than mouse down.</summary>
		public bool FireClickOnMouseUp { get; set; }

		/// <summary>The grid of the button's renderer.</summary>
		public GridControlBase Grid => Renderer.Grid;

		/// <summary>Draws the button.</summary>
		public virtual void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
		{
			var bounds = DrawBounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			ControlPaint.DrawButton(g, bounds, ButtonState.Normal);
			if (!string.IsNullOrEmpty(Text))
				TextRenderer.DrawText(g, Text, style.GdipFont, bounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		/// <summary>The button was clicked in a cell; tells the renderer.</summary>
		protected virtual void OnClicked(GridCellEventArgs e)
		{
			Renderer.ButtonClicked(e.RowIndex, e.ColIndex, this);
		}

		internal void PerformClick(int rowIndex, int colIndex)
		{
			OnClicked(new GridCellEventArgs(rowIndex, colIndex));
		}
	}

	/// <summary>The drop-down button of a drop-down cell.</summary>
	public class GridCellComboBoxButton : GridCellButton
	{
		/// <summary>Creates the button of a drop-down renderer.</summary>
		public GridCellComboBoxButton(GridDropDownCellRenderer control) : base(control)
		{
		}

		/// <summary>Draws a combo box arrow button.</summary>
		public override void Draw(Graphics g, int rowIndex, int colIndex, bool bActive, GridStyleInfo style)
		{
			if (DrawBounds.Width > 0 && DrawBounds.Height > 0)
				ControlPaint.DrawComboButton(g, DrawBounds, ButtonState.Normal);
		}
	}
}
