/*
 * Enumerations and one constant holder shared by the spreadsheet and list controls. They cover
 * cell alignment, clear scope, column-change and error-display states, filter-bar views, range
 * fixup kinds, format-dialog page masks, gradient directions and help topics. Several enums pair
 * each member with a resource key and the resources class that holds it. CellHorizontalAlign and
 * GradientType also name EnumDescriptionConverter as their TypeConverter. Where an enum's first
 * member has no explicit value, that member is zero and is the enum's default.
 */
using Mivotor.Common.Controls.Properties;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.Utilities;
using System;
using System.ComponentModel;

namespace Mivotor.Common.Controls
{
	[TypeConverter(typeof(EnumDescriptionConverter))]
	public enum CellHorizontalAlign : int
	{
		[ResourceDescription("Auto", typeof(SpreadsheetControlResources))]
		Auto,
		[ResourceDescription("Left", typeof(SpreadsheetControlResources))]
		Left,
		[ResourceDescription("Center", typeof(SpreadsheetControlResources))]
		Center,
		[ResourceDescription("Right", typeof(SpreadsheetControlResources))]
		Right,
		[ResourceDescription("Fill", typeof(SpreadsheetControlResources))]
		Fill,
		[ResourceDescription("Justify", typeof(SpreadsheetControlResources))]
		Justify,
		[ResourceDescription("CenterAcrossCells", typeof(SpreadsheetControlResources))]
		CenterAcrossCells,
		/// <summary>
		/// Unknown is 7, the last value, and Auto, 0, is the default.
		/// </summary>
		[ResourceDescription("Unknown", typeof(SpreadsheetControlResources))]
		Unknown
	}

	public enum CellVerticalAlign : int
	{
		[ResourceDescription("Auto", typeof(SpreadsheetControlResources))]
		Auto,
		[ResourceDescription("Top", typeof(SpreadsheetControlResources))]
		Top,
		[ResourceDescription("Middle", typeof(SpreadsheetControlResources))]
		Middle,
		[ResourceDescription("Bottom", typeof(SpreadsheetControlResources))]
		Bottom,
		[ResourceDescription("Unknown", typeof(SpreadsheetControlResources))]
		Unknown
	}

	[Flags]
	public enum ClearOption : int
	{
		Values = 1,
		Formats = 2,
		/// <summary>
		/// Flags combine bitwise, and All is Values | Formats, 3. A test such as (option &amp;
		/// Formats) != 0 therefore holds for both Formats and All.
		/// </summary>
		All = Values | Formats
	}

	public enum ColumnChangeState : int
	{
		NoChange,
		Removed,
		Added,
		Unknown
	}

	public enum ErrorReportMode
	{
		Normal,
		Error,
		Details
	}

	internal enum F1DialogResult
	{
		/// <summary>
		/// Ok is 1 and Cancel follows as 2, so default(F1DialogResult), 0, matches neither member.
		/// </summary>
		Ok = 1,
		Cancel
	}

	/// <summary>
	/// Keeps one shared spelling of two filter-bar property names, so code that sets or compares
	/// them uses the same string.
	/// </summary>
	public static class FilterBarPropertyNames
	{
		public const string ViewOption = "ViewOption";
		public const string FilterText = "FilterText";
	}

	public enum FilterBarViewOption : int
	{
		/// <summary>
		/// This member is zero and has no resource description, so an unset FilterBarViewOption is
		/// UnknownEnumValue rather than All.
		/// </summary>
		UnknownEnumValue,
		[ResourceDescription("ViewAll", typeof(Resources))]
		All,
		[ResourceDescription("ViewLocals", typeof(Resources))]
		Locals,
		[ResourceDescription("ViewFavorites", typeof(Resources))]
		Favorites
	}

	public enum FixupType : int
	{
		Normal,
		Prepend,
		Append,
		AppendAdjustSingleCellRange
	}

	[Flags]
	public enum FormatCellsDialogPages : int
	{
		Number = 1,
		Alignment = 2,
		Font = 4,
		Border = 8,
		Pattern = 16,
		Protection = 32,
		/// <summary>
		/// All is 1+2+4+8+16 = 31, so Protection, 32, is not part of it and has to be ORed in to
		/// include that page.
		/// </summary>
		All = Number | Alignment | Font | Border | Pattern
	}

	[Flags]
	public enum FormatObjectDialogPages : int
	{
		LineStyle = 1,
		PatternStyle = 2,
		All = LineStyle | PatternStyle
	}

	[TypeConverter(typeof(EnumDescriptionConverter))]
	public enum GradientType : int
	{
		/// <summary>
		/// This member is zero and has no description, so an unset GradientType matches none of the
		/// four directions.
		/// </summary>
		UnknownEnumValue,
		[ResourceDescription("GradientType_ForwardDiagonal", typeof(Resources))]
		ForwardDiagonal,
		[ResourceDescription("GradientType_BackwardDiagonal", typeof(Resources))]
		BackwardDiagonal,
		[ResourceDescription("GradientType_Horizontal", typeof(Resources))]
		Horizontal,
		[ResourceDescription("GradientType_Vertical", typeof(Resources))]
		Vertical,
	}

	public enum HelpTopic
	{
		TableColumns,
		CustomVariables
	}
}
