using System.Drawing.Printing;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
	/// <summary>
	/// Immutable once built: position, attributes and display text are set only in the constructor
	/// and exposed through read-only properties.
	/// </summary>
	internal class Cell
	{
		#region Members...
		private CellAttributes m_CellAttributes;

		/// <summary>
		/// Always contrains just the needed information, never the
		/// complete contents of the cell.
		/// Another way to think of this is that m_ValueString is not
		/// necessarily the same as the Cell.Value.
		/// </summary>
		private string m_Value;
		#endregion

		private int m_Left;
		public int Left { get { return m_Left; } }

		private int m_Top;
		public int Top { get { return m_Top; } }

		#region Properties...

		public CellAttributes CellAttributes
		{
			get { return m_CellAttributes; }
		}

		public string Value
		{
			get { return m_Value; }
		}
		#endregion

		#region Constructor

		/// <summary>
		/// The value is stored as given, with no null check, so Value can be null if the caller
		/// passes null.
		/// </summary>
		public Cell(int left, int top, CellAttributes cellAttributes, string value)
		{
			m_Left = left;
			m_Top = top;
			m_CellAttributes = cellAttributes;
			m_Value = value;
		}

		#endregion

	}
}
