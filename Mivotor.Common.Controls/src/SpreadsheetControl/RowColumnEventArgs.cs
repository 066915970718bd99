namespace Mivotor.Common.Controls.SpreadsheetControl
{
	/// <summary>
	/// Row and column EventArgs
	/// </summary>
	public class RowColumnEventArgs : System.EventArgs
	{
		/// <summary>
		/// RowColumnEventArgs Ctor
		/// </summary>
		public RowColumnEventArgs(int row, int column)
        {
			// Row and column are stored as given, with no range check.
			Row = row;
			Column = column;
		}

        /// <summary> Row </summary>
        public int Row { get; private set; }

        /// <summary> Column </summary>
        public int Column { get; private set; }
	}
}
