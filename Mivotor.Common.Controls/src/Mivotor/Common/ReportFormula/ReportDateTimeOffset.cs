using System;

namespace Mivotor.Common.ReportFormula
{
	/// <summary>
	/// A report value that is a point in time with its offset from UTC.
	/// </summary>
	public struct ReportDateTimeOffset
	{
		private readonly DateTimeOffset m_Value;

		/// <summary>
		/// Creates the value for <paramref name="value"/>.
		/// </summary>
		public ReportDateTimeOffset(DateTimeOffset value)
		{
			m_Value = value;
		}

		/// <summary>
		/// The date and time as seen at its offset (the offset itself left out).
		/// </summary>
		public DateTime DateTime
		{
			get { return m_Value.DateTime; }
		}
	}
}
