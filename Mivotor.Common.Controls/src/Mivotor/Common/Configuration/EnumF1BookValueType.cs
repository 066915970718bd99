namespace Mivotor.Common.Configuration
{
	/// <summary>
	/// Value type codes of a spreadsheet cell as the spreadsheet control's get_TypeRC reports them
	/// for cells without a formula (formula cells report the negated code of their result).
	/// </summary>
	public enum EnumF1BookValueType
	{
		/// <summary>Number.</summary>
		ValueTypeNumber = 1,
		/// <summary>Text.</summary>
		ValueTypeText = 2,
		/// <summary>Logical (boolean).</summary>
		ValueTypeLogical = 3
	}
}
