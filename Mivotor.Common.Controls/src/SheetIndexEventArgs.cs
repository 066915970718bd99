using System;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Sheet index changed Handle EventArgs.
	/// </summary>
	public class SheetIndexEventArgs : EventArgs
	{
		// members
		private int m_CurrentSheetIndex;
		/// <summary>
		/// The field and property keep the spelling "Prevoius"; renaming the public property would
		/// break callers that use it.
		/// </summary>
		private int m_PrevoiusSheetIndex;

		/// <summary>
		/// Current sheet index
		/// </summary>
		public int CurrentSheetIndex
		{
			get { return m_CurrentSheetIndex; }
		}

		/// <summary>
		/// Previous sheet index
		/// </summary>
		public int PrevoiusSheetIndex
		{
			get { return m_PrevoiusSheetIndex; }
		}

		/// <summary>
		/// SheetIndexEventArgs ctor.
		/// </summary>
		/// <param name="currentSheetIndex">CurrentSheetIndex</param>
		/// <param name="prevoiusSheetIndex">PrevoiusSheetIndex</param>
		public SheetIndexEventArgs(int currentSheetIndex, int prevoiusSheetIndex)
		{
			// Both indexes are stored as given; they may be equal, and neither is range-checked.
			m_CurrentSheetIndex = currentSheetIndex;
			m_PrevoiusSheetIndex = prevoiusSheetIndex;
		}
	}
}
