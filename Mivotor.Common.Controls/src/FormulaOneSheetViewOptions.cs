/*
 * Exposes a worksheet's view settings as properties that read and write the sheet's F1Book
 * directly, so no values are stored here. Gridlines, both headings and ViewScale carry
 * CmDataMember with a clipboard condition. WriteTo writes the same four properties as text, each
 * under its resource display name. Fixed rows and fixed columns are neither marked nor written.
 */
using System.Globalization;
using Mivotor.Common.Serialization;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls
{
	[CmDataContract]
	internal class FormulaOneSheetViewOptions : ISheetViewOptions, ICmFormattedSerializable 
	{
		/// <summary>
		/// Inclusive range for ViewScale; the setter ignores values outside it.
		/// </summary>
		private const int ViewScaleMinimum = 10;
		private const int ViewScaleMaximum = 400;

		public FormulaOneSheetViewOptions(FormulaOneSheet sheet)
		{
			m_Sheet = sheet;
		}

		private FormulaOneSheet m_Sheet;

		private AxCM7RE.AxF1Book F1Book
		{
			get
			{
				// The sheet passed to the constructor is used without a null check.
				return m_Sheet.F1Book;
			}
		}

		#region ISheetViewOptions Members

		[CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool DisplayGridlines
		{
			get
			{
				return F1Book.ShowGridLines;
			}
			set
			{
				F1Book.ShowGridLines = value;
			}
		}

		[CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool DisplayRowHeadings
		{
			get
			{
				return F1Book.ShowRowHeading;
			}
			set
			{
				F1Book.ShowRowHeading = value;
			}
		}

		[CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public bool DisplayColumnHeadings
		{
			get
			{
				return F1Book.ShowColHeading;
			}
			set
			{
				F1Book.ShowColHeading = value;
			}
		}

		public int FixedRows
		{
			get
			{
				return F1Book.FixedRows;
			}
			set
			{
				F1Book.FixedRows = value;
			}
		}

		public int FixedColumns
		{
			get
			{
				return F1Book.FixedCols;
			}
			set
			{
				F1Book.FixedCols = value;
			}
		}

		[CmDataMember( Condition = "ClipboardSerializationCondition" )]
		public int ViewScale
		{
			get
			{
				return F1Book.ViewScale;
			}
			set
			{
				// Values outside 10 to 400 are dropped silently, so setting 500 leaves the scale
				// unchanged. Inside the range, the cast to short cannot overflow.
				if (value >= ViewScaleMinimum && value <= ViewScaleMaximum)
					F1Book.ViewScale = (short) value;
			}
		}
        #endregion

        #region ICmFormattedSerializable Members

        public void WriteTo(ICmFormattedSerializationTarget target)
        {
            // Values are formatted with the current culture, so the written text depends on the
            // user's locale settings.
            target.WriteProperty(SpreadsheetControlResources.SheetViewOptions_DisplayGridlines_DisplayName,
                DisplayGridlines.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.SheetViewOptions_DisplayRowHeadings_DisplayName,
                DisplayRowHeadings.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.SheetViewOptions_DisplayColumnHeadings_DisplayName,
                DisplayColumnHeadings.ToString(CultureInfo.CurrentCulture));
            target.WriteProperty(SpreadsheetControlResources.SheetViewOptions_ViewScale_DisplayName,
                ViewScale.ToString(CultureInfo.CurrentCulture));
        }

        #endregion
    }
}
