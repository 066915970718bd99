using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Range Filled Handle EventArgs
	/// </summary>
	public class RangeFilledEventArgs : EventArgs
	{
		/// <summary>
		/// RangeFilledEventArgs Ctor
        /// </summary>
        /// <param name="startRange">start range</param>
        /// <param name="endRange">end range</param>
        /// <param name="contentBeforeEndOfOperation">content before end of operation</param>
		public RangeFilledEventArgs(CellRange startRange, CellRange endRange, SpreadsheetControl.CellRangeContent contentBeforeEndOfOperation)
		{
			// The start and end ranges are stored as given, with no check that they match in size.
			StartRange = startRange;
			EndRange = endRange;
			// Holds the content from before the operation ends, for handlers that need the earlier
			// state.
			ContentBeforeEndOfOperation = contentBeforeEndOfOperation;
		}

		/// <summary>Start range.</summary>
		public CellRange StartRange { get; private set; }

		/// <summary>End range.</summary>
		public CellRange EndRange { get; private set; }

        /// <summary> Cancel </summary>
        public bool Cancel { get; set; }

		/// <summary> Content Before End Of Operation </summary>
		public SpreadsheetControl.CellRangeContent ContentBeforeEndOfOperation { get; private set; }
	}

	/// <summary>
	/// Range Moved Handle EventArgs
	/// </summary>
	public class RangeMovedEventArgs : RangeFilledEventArgs
	{
		/// <summary>
		/// RangeMovedEventArgs Ctor
        /// </summary>
        /// <param name="startRange">start range</param>
        /// <param name="endRange">end range</param>
        /// <param name="contentBeforeEndOfOperation">content before end of operation</param>
        /// <param name="copy">whether copied</param>
        public RangeMovedEventArgs(CellRange startRange, CellRange endRange, SpreadsheetControl.CellRangeContent contentBeforeEndOfOperation, bool copy)
			: base(startRange, endRange, contentBeforeEndOfOperation)
		{
            // The flag tells a copy from a move, so a handler can tell whether the start range
            // keeps its content.
            CopyFlag = copy;
		}

        /// <summary>
        /// true = copy, false = move
        /// </summary>
        public bool CopyFlag { get; private set; }
	}
}
