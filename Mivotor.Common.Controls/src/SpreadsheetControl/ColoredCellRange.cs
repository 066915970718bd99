using System.Collections.Generic;
using System.Drawing;

namespace Mivotor.Common.Controls.SpreadsheetControl {
	/// <summary>
	/// CellRange, with associated color. Only used for the C6 printing the spreadsheet.
	/// </summary>
	public class ColoredCellRange : CellRange {
		/// <summary>
		/// Left as the default Color (empty) when the list constructor is used, since that
		/// constructor never sets it.
		/// </summary>
		private Color m_Color;

		/// <summary>
		/// Constructor of colored cell range..
		/// </summary>
		public ColoredCellRange(IList<CellRange> ranges)
			: base(ranges) {

		}

		/// <summary>
		/// Constructor of colored cell range.
		/// </summary>
		public ColoredCellRange(CellRange cellRange, Color color)
			: base(cellRange) {
			// The color is set only here; the Color property has no setter, so it cannot change
			// after construction.
			this.m_Color = color;
		}

		/// <summary>
		/// Color for the range. The original intention is to assist user to identify the range.
		/// </summary>
		public Color Color {
			get {
				return this.m_Color;
			}
		}
	}
}
