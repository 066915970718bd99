// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>Line style of a cell border.</summary>
	public enum GridBorderStyle
	{
		Double = 3,
	}

	/// <summary>Line weight of a cell border.</summary>
	public enum GridBorderWeight
	{
		Thick = 3,
	}

	/// <summary>What a click on a cell does to the current cell.</summary>
	public enum GridCellActivateAction
	{
		None,
		ClickOnCell,
	}

	/// <summary>Whether a drop-down cell accepts typed text.</summary>
	public enum GridDropDownStyle
	{
		Editable,
		Exclusive,
	}

	/// <summary>Options of a text search.</summary>
	[Flags]
	public enum GridFindTextOptions
	{
		SearchUp = 1,
		WholeTable = 2,
	}

	/// <summary>What the user may select.</summary>
	[Flags]
	public enum GridSelectionFlags
	{
		Row = 1,
		AlphaBlend = 2,
	}

	/// <summary>Options when moving the current cell.</summary>
	public enum GridSetCurrentCellOptions
	{
		BeginEndUpdate,
	}

	/// <summary>Which extent of a cell is asked for.</summary>
	public enum GridQueryBounds
	{
	}

	/// <summary>Why a popup closes.</summary>
	public enum PopupCloseType
	{
		Done,
		Canceled,
	}

	/// <summary>Horizontal alignment of cell text.</summary>
	public enum GridHorizontalAlignment
	{
		Left,
		Center,
		Right,
	}

	/// <summary>Vertical alignment of cell text.</summary>
	public enum GridVerticalAlignment
	{
		Top,
		Middle,
		Bottom,
	}
}
