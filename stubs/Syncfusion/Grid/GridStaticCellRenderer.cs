// Stand-in for the Syncfusion grid, written from this library's calls only.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>Renderer of cells that show their value as text and are not edited.</summary>
	public class GridStaticCellRenderer : GridCellRendererBase
	{
		/// <summary>Creates the renderer.</summary>
		public GridStaticCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel)
		{
			SupportsEditing = false;
		}

		/// <summary>Draws text in a rectangle with the style's alignment.</summary>
		public static void DrawText(Graphics g, string text, Font font, Rectangle bounds, GridStyleInfo style, Color color)
		{
			DrawCellText(g, text, font, bounds, style, color);
		}

		/// <summary>Draws text in a rectangle with the style's alignment.</summary>
		public static void DrawText(Graphics g, string text, Font font, Rectangle bounds, GridStyleInfo style, Color color, bool drawEnabled)
		{
			DrawCellText(g, text, font, bounds, style, color);
		}
	}
}
