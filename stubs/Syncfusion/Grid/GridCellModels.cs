// Stand-in for the Syncfusion grid, written from this library's calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// The model of a cell type: formats values and creates the renderer that draws and edits the
	/// cells of that type in a grid.
	/// </summary>
	[Serializable]
	public abstract class GridCellModelBase
	{
		/// <summary>Creates the model for a grid model.</summary>
		protected GridCellModelBase(GridModel grid)
		{
		}

		/// <summary>Creates the model from serialized data.</summary>
		protected GridCellModelBase(SerializationInfo info, StreamingContext context)
		{
		}

		/// <summary>Whether text may float into neighbouring cells (kept as a flag).</summary>
		public bool AllowFloating { get; set; } = true;

		/// <summary>Size of the button bar at the right of the cell.</summary>
		public Size ButtonBarSize { get; set; }

		/// <summary>Creates the renderer of this cell type for a grid.</summary>
		public abstract GridCellRendererBase CreateRenderer(GridControlBase control);

		/// <summary>Text shown for a value.</summary>
		public virtual string GetFormattedText(GridStyleInfo style, object value, int textInfo)
		{
			if (value == null || value is DBNull)
				return string.Empty;
			if (value is string || value is Enum || value is IFormattable)
				return value.ToString();
			return TypeDescriptor.GetConverter(value).ConvertToString(null, CultureInfo.CurrentCulture, value);
		}

		/// <summary>The cell's text: the edited text of the active current cell, or the formatted value.</summary>
		public string GetFormattedOrActiveTextAt(int rowIndex, int colIndex, GridStyleInfo style)
		{
			var renderer = m_ActiveRenderer;
			if (renderer != null && renderer.IsModified && renderer.RowIndex == rowIndex && renderer.ColIndex == colIndex)
				return renderer.ControlText;
			return GetFormattedText(style, style.CellValue, 0);
		}

		/// <summary>The renderer of this model that holds the current cell, if any.</summary>
		[NonSerialized]
		internal GridCellRendererBase m_ActiveRenderer;

		/// <summary>Size the cell's content needs.</summary>
		protected virtual Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
		{
			var text = GetFormattedText(style, style.CellValue, 0);
			return Size.Ceiling(g.MeasureString(text, style.GdipFont));
		}
	}

	/// <summary>Model of cells that show their text or value.</summary>
	[Serializable]
	public class GridStaticCellModel : GridCellModelBase
	{
		/// <summary>Creates the model.</summary>
		public GridStaticCellModel(GridModel grid) : base(grid)
		{
		}

		/// <summary>Creates the model from serialized data.</summary>
		protected GridStaticCellModel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>Creates a static renderer.</summary>
		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			return new GridStaticCellRenderer(control, this);
		}
	}

	/// <summary>Model of cells with a drop-down.</summary>
	[Serializable]
	public class GridDropDownCellModel : GridCellModelBase
	{
		/// <summary>Creates the model.</summary>
		public GridDropDownCellModel(GridModel grid) : base(grid)
		{
			ButtonBarSize = new Size(17, 0);
		}

		/// <summary>Creates the model from serialized data.</summary>
		protected GridDropDownCellModel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>Creates a drop-down renderer.</summary>
		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			return new GridDropDownCellRenderer(control, this);
		}
	}

	/// <summary>Model of cells with a drop-down list.</summary>
	[Serializable]
	public class GridComboBoxCellModel : GridCellModelBase
	{
		/// <summary>Creates the model.</summary>
		public GridComboBoxCellModel(GridModel grid) : base(grid)
		{
			ButtonBarSize = new Size(17, 0);
		}

		/// <summary>Creates the model from serialized data.</summary>
		protected GridComboBoxCellModel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>Whether a double click picks the next list entry (kept as a flag).</summary>
		public bool AllowDoubleClickChangeSelectedIndex { get; set; } = true;

		/// <summary>Creates a combo box renderer.</summary>
		public override GridCellRendererBase CreateRenderer(GridControlBase control)
		{
			return new GridComboBoxCellRenderer(control, this);
		}
	}
}
