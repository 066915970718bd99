/*
 * Defines shared enumerations and one class of string constants for the controls namespace. Enums
 * marked with a TypeConverter of EnumDescriptionConverter tag every member other than
 * UnknownEnumValue with a ResourceDescription that names a key and the SpreadsheetControlResources
 * type. Members without explicit numbers take the value of the previous member plus one, so the
 * order of declaration fixes the stored numbers. The [Flags] enums give each base member its own
 * power of two, so values can be combined with bitwise OR.
 */
using System;
using System.ComponentModel;
using Mivotor.Common.Utilities;
using Mivotor.Common.Controls.SpreadsheetControl;
// ReSharper disable InconsistentNaming
namespace Mivotor.Common.Controls
{
  
  /// <summary>
  /// Solid, Dashed and Dotted take 0 to 2 and UnknownEnumValue takes 3; as the first member, Solid
  /// is also the default value of an unset LineStyle field.
  /// </summary>
  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum LineStyle
  {
    [ResourceDescription(nameof(SpreadsheetControlResources.Solid), typeof(SpreadsheetControlResources))]
    Solid,
    [ResourceDescription(nameof(SpreadsheetControlResources.Dashed), typeof(SpreadsheetControlResources))]
    Dashed,
    [ResourceDescription(nameof(SpreadsheetControlResources.Dotted), typeof(SpreadsheetControlResources))]
    Dotted,
    UnknownEnumValue
  }

  /// <summary>
  /// UnknownEnumValue is pinned to -1, so the widths count on from 0: QuarterPt is 0, OnePt is 3
  /// and SixPt is 8, and default(LineWidth) is QuarterPt rather than the unknown value.
  /// </summary>
  public enum LineWidth
  {
    UnknownEnumValue = -1,
    QuarterPt,
    HalfPt,
    ThreeQuarterPt,
    OnePt,
    OneAndHalfPt,
    TwoAndQuarterPt,
    ThreePt,
    FourAndHalfPt,
    SixPt
  }

  /// <summary>
  /// Each value is the same text as its constant name, but the values are plain literals, so
  /// renaming a constant leaves its string unchanged.
  /// </summary>
  internal static class MessageBarControllerPropertyNames
  {
    public const string Message = "Message";
    public const string Enabled = "Enabled";
    public const string Visible = "Visible";
    public const string Importance = "Importance";
    public const string Buttons = "Buttons";
    public const string HelpButtonVisible = "HelpButtonVisible";
  }

  /// <summary>
  /// The numbers are explicit and rise with importance, from Low at 0 to Urgent at 2, so numeric
  /// comparisons follow that order.
  /// </summary>
  public enum MessageImportance
  {
    Low = 0,
    High = 1,
    Urgent = 2
  }

  /// <summary>
  /// Members take the implicit values 0 to 3 in declared order, so DesignerMode is the default, and
  /// inserting a member earlier in the list would shift the numbers of those after it.
  /// </summary>
  public enum Mode
  {
    DesignerMode,
    PrintMode,
    PrintPreviewMode,
    NormalMode,
  }

  /// <summary>
  ///   Defines formats to be applied to numbers in the SpreadSheet
  /// </summary>
  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum NumberFormatType
  {
    [ResourceDescription(nameof(SpreadsheetControlResources.General), typeof(SpreadsheetControlResources))]
    General,
    [ResourceDescription(nameof(SpreadsheetControlResources.Number), typeof(SpreadsheetControlResources))]
    Number,
    [ResourceDescription(nameof(SpreadsheetControlResources.Currency), typeof(SpreadsheetControlResources))]
    Currency,
    [ResourceDescription(nameof(SpreadsheetControlResources.Date), typeof(SpreadsheetControlResources))]
    Date,
    [ResourceDescription(nameof(SpreadsheetControlResources.DateTime), typeof(SpreadsheetControlResources))]
    DateTime,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent), typeof(SpreadsheetControlResources))]
    Percent,
    [ResourceDescription(nameof(SpreadsheetControlResources.Fraction), typeof(SpreadsheetControlResources))]
    Fraction,
    [ResourceDescription(nameof(SpreadsheetControlResources.Scientific), typeof(SpreadsheetControlResources))]
    Scientific,
    [ResourceDescription(nameof(SpreadsheetControlResources.String), typeof(SpreadsheetControlResources))]
    String,
    [ResourceDescription(nameof(SpreadsheetControlResources.UserDefined), typeof(SpreadsheetControlResources))]
    UserDefined,
  }

  /// <summary>
  /// CurrentSheet is 0 and therefore the default, with None last at 2.
  /// </summary>
  public enum OverwritePageSettings
  {
    CurrentSheet,
    AllSheets,
    None

  }
  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum PageOrder
  {
    [ResourceDescription(nameof(SpreadsheetControlResources.TopToBottom), typeof(SpreadsheetControlResources))]
    TopToBottom,
    [ResourceDescription(nameof(SpreadsheetControlResources.LeftToRight), typeof(SpreadsheetControlResources))]
    LeftToRight,
    UnknownEnumValue
  }

  /// <summary>
  /// Landscape comes first at 0, so an unset PageOrientation reads as Landscape, not as
  /// UnknownEnumValue (2).
  /// </summary>
  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum PageOrientation
  {
    /// <summary>
    /// Print the report in Landscape.
    /// </summary>
    [ResourceDescription(nameof(SpreadsheetControlResources.Landscape), typeof(SpreadsheetControlResources))]
    Landscape, 
    /// <summary>
    /// Print the report in Portrait.
    /// </summary>
    [ResourceDescription(nameof(SpreadsheetControlResources.Portrait), typeof(SpreadsheetControlResources))]
    Portrait,
    UnknownEnumValue
  }

  /// <summary>
  /// Each option is its own bit, so choices combine with OR: Values | Formats is 6 and All is 7. No
  /// member stands for 0, which is the value of an unset field.
  /// </summary>
  [Flags]
  public enum PasteOption
  {
    Formulas = 1,
    Values = 2,
    Formats = 4,
    All = Formats | Values | Formulas
  }

  /// <summary>
  /// Values follow declared order from None at 0 to UnknownEnumValue at 19. The digits in names
  /// such as Percent8 are not the numeric values; Percent8 is 12 and Percent80 is 18.
  /// </summary>
  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum PatternStyle
  {
    [ResourceDescription(nameof(SpreadsheetControlResources.None), typeof(SpreadsheetControlResources))]
    None,
    [ResourceDescription(nameof(SpreadsheetControlResources.Solid), typeof(SpreadsheetControlResources))]
    Solid,
    [ResourceDescription(nameof(SpreadsheetControlResources.Grid), typeof(SpreadsheetControlResources))]
    Grid,
    [ResourceDescription(nameof(SpreadsheetControlResources.DarkHorizontal), typeof(SpreadsheetControlResources))]
    DarkHorizontal,
    [ResourceDescription(nameof(SpreadsheetControlResources.DarkVertical), typeof(SpreadsheetControlResources))]
    DarkVertical,
    [ResourceDescription(nameof(SpreadsheetControlResources.LightHorizontal), typeof(SpreadsheetControlResources))]
    LightHorizontal,
    [ResourceDescription(nameof(SpreadsheetControlResources.LightVertical), typeof(SpreadsheetControlResources))]
    LightVertical,
    [ResourceDescription(nameof(SpreadsheetControlResources.LightUp), typeof(SpreadsheetControlResources))]
    LightUp,
    [ResourceDescription(nameof(SpreadsheetControlResources.LightDown), typeof(SpreadsheetControlResources))]
    LightDown,
    [ResourceDescription(nameof(SpreadsheetControlResources.Up), typeof(SpreadsheetControlResources))]
    Up,
    [ResourceDescription(nameof(SpreadsheetControlResources.Down), typeof(SpreadsheetControlResources))]
    Down,
    [ResourceDescription(nameof(SpreadsheetControlResources.Checker), typeof(SpreadsheetControlResources))]
    Checker,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent8), typeof(SpreadsheetControlResources))]
    Percent8,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent16), typeof(SpreadsheetControlResources))]
    Percent16,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent25), typeof(SpreadsheetControlResources))]
    Percent25,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent50), typeof(SpreadsheetControlResources))]
    Percent50,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent70), typeof(SpreadsheetControlResources))]
    Percent70,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent75), typeof(SpreadsheetControlResources))]
    Percent75,
    [ResourceDescription(nameof(SpreadsheetControlResources.Percent80), typeof(SpreadsheetControlResources))]
    Percent80,
    UnknownEnumValue
  }

  /// <summary>
  /// Done is fixed at 0 and Cancelled follows at 1.
  /// </summary>
  public enum PopupCloseReason
  {
    Done = 0,
    Cancelled,
  }

  public enum SelectionType
  {
    Exclusive = 0,
    Additional = 1
  }

  [TypeConverter(typeof(EnumDescriptionConverter))]
  public enum ShapeType
  {
    [ResourceDescription((nameof(SpreadsheetControlResources.Line)), typeof(SpreadsheetControlResources))]
    Line,
    [ResourceDescription((nameof(SpreadsheetControlResources.Rectangle)), typeof(SpreadsheetControlResources))]
    Rectangle,
    [ResourceDescription((nameof(SpreadsheetControlResources.Oval)), typeof(SpreadsheetControlResources))]
    Oval,
    UnknownEnumValue
  }

  /// <summary>
  /// Row and column changes use separate bits, so one value can report several at once; for
  /// instance, RowAdded | ColumnAdded is 5. No named member is 0.
  /// </summary>
  [Flags]
  public enum SheetChangedType
  {
    RowAdded = 1,
    RowDeleted = 2,
    ColumnAdded = 4,
    ColumnDeleted = 8,
    
  }

  public enum SheetFileFormat
  {
    Text,
    Excel
  }

  public enum ShiftType
  {
    ShiftHorizontal,
    ShiftVertical,
    ShiftEntireRow,
    ShiftEntireColumn
  }

  public enum ThumbnailType
  {
    ChromatogramThumbnail,
    SpectraThumbnail,
  }

  /// <summary>
  /// Inside the Mivotor.Common.Controls namespace, this enum hides System.ValueType for unqualified
  /// use, even with the using System directive above.
  /// </summary>
  public enum ValueType
  {
    Empty,
    Number,
    Text,
    Logical,
    Error
  }

  public enum WatermarkTextOrientation
  {
    Horizontal = 0,
    Diagonal = 1
  }

  public enum WorkbookFileFormat
  {
    Excel5,
    Pdc
  }
}
