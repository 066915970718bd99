using System.Drawing;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
    /// <summary>
    /// Extension methods for the InteropLibrary.ICellRenderer interface.
    /// Contains convenient methods that allow row and column-wise cell access.
    /// </summary>
    public static class ICellRenderer_Extensions
    {
        /// <summary>
        /// Sets the cell border format.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <param name="cellBorder">The cellborder.</param>
        /// <param name="border">The border.</param>
        public static void SetCellBorderFormat(this ICellRenderer renderer, int row, int column, CellBorderFormat cellBorder, CellBorder border)
        {
            // CellRange takes column first, so the row and column arguments are swapped here on
            // purpose; every method in this class does the same.
            renderer.SetCellBorderFormat(new CellRange(column, row), cellBorder, border);
        }

        /// <summary>
        /// Gets the cell border format.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <param name="border">The border.</param>
        /// <returns>The specified border of the cell.</returns>
        public static CellBorders GetCellBorderFormat(this ICellRenderer renderer, int row, int column, CellBorder border)
        {
            // Same column-then-row order as the setter.
            return renderer.GetCellBorderFormat(new CellRange(column, row), border);
        }

        /// <summary>
        /// Sets the font.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <param name="font">The font.</param>
        public static void SetFont(this ICellRenderer renderer, int row, int column, Font font)
        {
            // Applies to the single cell at row, column.
            renderer.SetFont(new CellRange(column, row), font);
        }


        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <returns>Returns the font of the specified cell.</returns>
        public static Font GetFont(this ICellRenderer renderer, int row, int column)
        {
            return renderer.GetFont(new CellRange(column, row));
        }


        /// <summary>
        /// Sets the font color.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <param name="color">The color.</param>
        public static void SetFontColor(this ICellRenderer renderer, int row, int column, Color color)
        {
            renderer.SetFontColor(new CellRange(column, row), color);
        }

        /// <summary>
        /// Gets the color of the font.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <returns>Returns the color of the font.</returns>
        public static Color GetFontColor(this ICellRenderer renderer, int row, int column)
        {
            return renderer.GetFontColor(new CellRange(column, row));
        }

        /// <summary>
        /// Sets the cellBackground.
        /// </summary>
        /// <param name="renderer">The cell renderer.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <param name="background">The <see cref="CellBackground"/>.</param>
        public static void SetCellBackground(this ICellRenderer renderer, int row, int column, CellBackground background)
        {
            renderer.SetCellBackground(new CellRange(column, row), background);
        }

        /// <summary>
        /// Gets the cell background.
        /// </summary>
        /// <param name="renderer">The rendeder.</param>
        /// <param name="row">The row (0-based).</param>
        /// <param name="column">The column (0-based).</param>
        /// <returns>
        /// Returns the CellBackground from a specific cell.
        /// </returns>
        public static CellBackground GetCellBackground(this ICellRenderer renderer, int row, int column)
        {
            return renderer.GetCellBackground(new CellRange(column, row));
        }
    }
}
