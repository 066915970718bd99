using System;

namespace Mivotor.Common.ReportFormula
{
	/// <summary>
	/// Conversions for values written into spreadsheets.
	/// </summary>
	public static class FormatUtilities
	{
		/// <summary>
		/// The spreadsheet serial number of <paramref name="dateTime"/>: days since 30 December 1899,
		/// with the time of day as the fraction (1 January 1900 is 2, noon adds 0.5).
		/// </summary>
		public static double ToExcelDateTime(DateTime dateTime)
		{
			return dateTime.ToOADate();
		}
	}
}
