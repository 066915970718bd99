// Stand-in for the Formula One spreadsheet ActiveX (CM7RE interop), written from this library's calls.
// The enumerations the library uses, with values that keep its round trips consistent.

namespace CM7RE
{
	/// <summary>Horizontal alignment codes.</summary>
	public enum F1HAlignConstants { F1HAlignDefault = 0, F1HAlignLeft = 1, F1HAlignCenter = 2, F1HAlignRight = 3, F1HAlignFill = 4, F1HAlignJustify = 5, F1HAlignCenterAcrossSelection = 6 }

	/// <summary>Vertical alignment codes.</summary>
	public enum F1VAlignConstants { F1VAlignTop = 1, F1VAlignCenter = 2, F1VAlignBottom = 3 }

	/// <summary>Border line styles.</summary>
	public enum F1BorderStyleConstants { F1BorderNone = 0, F1BorderThin = 1, F1BorderMedium = 2, F1BorderDash = 3, F1BorderDot = 4, F1BorderThick = 5, F1BorderDouble = 6, F1BorderHair = 7 }

	/// <summary>Border edges of a cell format.</summary>
	public enum F1BorderConstants { F1BorderLeft = 0, F1BorderRight = 1, F1BorderTop = 2, F1BorderBottom = 3, F1BorderInteriorHorizontal = 4, F1BorderInteriorVertical = 5 }

	/// <summary>Shift kinds of InsertRange/DeleteRange, optionally combined with the fix-up flags.</summary>
	public enum F1ShiftTypeConstants { F1ShiftRight = 1, F1ShiftDown = 2, F1ShiftEntireRow = 3, F1ShiftEntireColumn = 4, F1ShiftLeft = 5, F1ShiftUp = 6, F1Append = 0x100, F1AdjustSingleCellRange = 0x200, F1Prepend = 0x400 }

	/// <summary>Off/on/auto switch values.</summary>
	public enum F1ShowOffOnAutoConstants { F1ShowOff = 0, F1ShowAuto = 2, F1False = 0 }

	/// <summary>Sheet tab display.</summary>
	public enum F1ShowTabsConstants { F1ShowTabsOff = 0, F1ShowTabsOn = 1 }

	/// <summary>Mouse pointer kinds.</summary>
	public enum F1MousePointerConstants { F1MousepointerDefault = 0, F1MousepointerFormatPainter = 1 }

	/// <summary>File types of WriteEx.</summary>
	public enum F1FileTypeConstants { F1FileTypePDC = 1, F1FileExcel8 = 2 }

	/// <summary>What a special paste takes over.</summary>
	public enum F1PasteWhatConstants { F1PasteOnlyFormulas = 1, F1PasteOnlyFormat = 2 }

	/// <summary>Operation of a special paste.</summary>
	public enum F1PasteOpConstants { F1PasteOpNone = 0 }

	/// <summary>What EditClear clears.</summary>
	public enum F1ClearTypeConstants { F1ClearAll = 1, F1ClearFormats = 2, F1ClearValues = 3, F1ClearObjects = 4 }

	/// <summary>Cancel codes of the edit events.</summary>
	public enum F1CancelConstants { F1CancelContinueEdit = 3, F1CancelFinishEdit = 4 }

	/// <summary>Character sets (GDI charset bytes).</summary>
	public enum F1CharSetConstants { }

	/// <summary>Cell fill patterns.</summary>
	public enum F1PatternConstants
	{
		F1PatternNone = 0, F1PatternFill = 1, F1PatternDottedMedium = 2, F1PatternDottedDense = 3, F1PatternDottedLight = 4,
		F1PatternHatchedHorizontalThick = 5, F1PatternHatchedVerticalThick = 6, F1PatternHatchedBackwardThick = 7, F1PatternHatchedForewardThick = 8,
		F1PatternHatchedHorizontal = 9, F1PatternHatchedVertical = 10, F1PatternHatchedBackward = 11, F1PatternHatchedForeward = 12,
		F1PatternHatchedCross = 13, F1PatternHatchedDiagonalCross = 14, F1PatternDottedVeryLight = 15, F1PatternDottedUltraLight = 16
	}

	/// <summary>Object interior patterns.</summary>
	public enum F1InteriorPatternConstants
	{
		F1InteriorPatternNone = 0, F1InteriorPatternSolid = 1, F1InteriorPatternGrid = 2, F1InteriorPatternLightUp = 3, F1InteriorPatternLightDown = 4,
		F1InteriorPatternUp = 5, F1InteriorPatternDown = 6, F1InteriorPatternChecker = 7, F1InteriorPatternDarkHorizontal = 8, F1InteriorPatternDarkVertical = 9,
		F1InteriorPatternLightHorizontal = 10, F1InteriorPatternLightVertical = 11, F1InteriorPatternPerc8 = 12, F1InteriorPatternPerc16 = 13,
		F1InteriorPatternPerc25 = 14, F1InteriorPatternPerc50 = 15, F1InteriorPatternPerc70 = 16, F1InteriorPatternPerc75 = 17, F1InteriorPatternPerc80 = 18
	}

	/// <summary>Object outline styles.</summary>
	public enum F1LineStyleConstants { F1LineStyleNone = 0, F1LineStyleDash = 1, F1LineStyleDot = 2 }

	/// <summary>Graphic object kinds.</summary>
	public enum F1ObjTypeConstants { F1ObjTypeLine = 1, F1ObjTypeRectangle = 2, F1ObjTypeEllipse = 3, F1ObjTypeChart = 4, F1ObjTypePicture = 5, F1ObjTypeComment = 6, F1ObjTypeFileObj = 7, F1ObjTypeFreeNote = 8 }

	/// <summary>Kinds of number formats.</summary>
	public enum F1FormatTypeConstants { F1FormatGeneral = 0, F1FormatNumber = 1, F1FormatCurrency = 2, F1FormatPercent = 3, F1FormatScientific = 4, F1FormatFraction = 5, F1FormatDate = 6, F1FormatDateTime = 7, F1FormatText = 8 }

	/// <summary>Pages and options of the format dialogs (bit flags).</summary>
	public enum F1DialogPageConstants
	{
		F1PageNumber = 0x1, F1PageAlignment = 0x2, F1PageFont = 0x4, F1PageBorder = 0x8, F1PagePattern = 0x10, F1PageProtect = 0x20,
		F1PageLineStyle = 0x40, F1PagePatternStyle = 0x80, F1PageExclude = 0x100, F1PageBackgroundDiffOnly = 0x200
	}
}
