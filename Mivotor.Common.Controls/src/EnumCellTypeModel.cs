using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
  [Serializable]
  public class EnumCellTypeModel : GridComboBoxCellModel
  {
    protected EnumCellTypeModel( SerializationInfo info, StreamingContext context )
      : base( info, context)
    {
    }

    public EnumCellTypeModel(GridModel grid) : base(grid)
    {
      // Double-clicking does not change the selected value.
      AllowDoubleClickChangeSelectedIndex = false;
    }

    /// <summary>
    /// Overridden to create the new renderer for the GridComboBoxCellModel
    /// </summary>
    public override GridCellRendererBase CreateRenderer(GridControlBase control)
    {
      return new EnumCellTypeRenderer(control, this);
    }

    /// <summary>
    ///  used by the framework to determine how to convert from enum to string. Enum values are converted with their type converter.
    /// </summary>
    public override string GetFormattedText(GridStyleInfo style, object value, int textInfo)
    {
      // Enum values go through their type converter, so a converter attached to the enum type
      // decides the text. Null and non-enum values use the base formatting.
      if (value != null && value.GetType().IsEnum)
      {
        TypeConverter cvt = TypeDescriptor.GetConverter(value);
        return cvt.ConvertTo(value, typeof(string)) as string;
      }
      return base.GetFormattedText(style, value, textInfo);
    }

    protected override Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
    {
      Size size = base.OnQueryPrefferedClientSize(g, rowIndex, colIndex, style, queryBounds);
      // Widen by the drop-down button so the text is not hidden under it; for example, 80 plus a
      // 17-pixel button gives 97.
      size.Width += base.ButtonBarSize.Width;
      return size;
    }

  }
}
