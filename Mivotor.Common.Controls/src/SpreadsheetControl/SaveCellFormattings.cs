using System;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
	/// <summary>Saved cell alignments of a range</summary>
	public class SavedCellAlignments
	{
		/// <summary>Range</summary>
		public CellRange Range { get; private set; }

        /// <summary> data </summary>
        internal short[] Data { get; private set; }

        /// <summary>
        /// Internal constructor: only this assembly can create saved alignments, and it alone reads
        /// Data.
        /// </summary>
        internal SavedCellAlignments(CellRange range, short[] data)
		{
			Range = range;
			Data = data;
		}
	}

	/// <summary>Saved cell formats of a range</summary>
	public class SavedCellFormats
	{
		/// <summary>Range</summary>
		public CellRange Range { get; private set; }

		/// <summary>Data</summary>
		internal string[] Data { get; private set; }

		/// <summary>
		/// Internal constructor: only this assembly creates saved formats and reads Data.
		/// </summary>
		internal SavedCellFormats(CellRange range, string[] data)
		{
			Range = range;
			Data = data;
		}
	}

	/// <summary>Saved cell text of a range</summary>
	public class SavedCellText
	{
		/// <summary>Range</summary>
		public CellRange Range { get; private set; }

		/// <summary>Data</summary>
		public string[] Data { get; private set; }

		/// <summary> SavedCellText </summary>
		public SavedCellText(CellRange range, string[] data)
		{
			// Unlike the other saved classes this one is public, so callers outside the assembly
			// can build and read saved text.
			Range = range;
			Data = data;
		}
	}

    /// <summary>Saved fill and line formats of a graphical object</summary>
	public class SavedGraphicalObjectFormats
    {
        /// <summary>
        /// Fill and line formats are stored together so both can be restored at once.
        /// </summary>
        internal SavedGraphicalObjectFormats(FillFormat fillFormat, LineFormat lineFormat)
        {
            FillFormat = fillFormat;
            LineFormat = lineFormat;
        }

        internal FillFormat FillFormat { get; private set; }

        internal LineFormat LineFormat { get; private set; }
    }
}
