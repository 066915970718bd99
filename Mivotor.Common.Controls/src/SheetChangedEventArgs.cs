using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Sheet changed Handle EventArgs
	/// </summary>
	public class SheetChangedEventArgs : EventArgs
	{
	    /// <summary>
	    /// Sheet changed EventArgs Ctor
	    /// </summary>
	    /// <param name="changedType">changed Type</param>
	    /// <param name="range">range</param>
	    public SheetChangedEventArgs(SheetChangedType changedType, CellRange range)
		{
			// The range is stored as given and is not checked against the change type.
			ChangedType = changedType;
		    
            Range = range;
		}

		/// <summary>
		/// ChangedType
		/// </summary>
	    public SheetChangedType ChangedType { get; private set; }

        /// <summary>
		/// Range
		/// </summary>
        public CellRange Range { get; private set; }
	}
}
