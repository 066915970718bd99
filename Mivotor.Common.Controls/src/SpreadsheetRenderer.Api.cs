using System;
using System.Collections.Generic;
using Mivotor.Common.Controls.SpreadsheetControl;

namespace Mivotor.Common.Controls {
	#region -------------------- FormulaOneCellRangeRenderer class  --------------------

	#region ---------------> Documentation
	/// <exclude />
	/// <devdoc>
	///		<para>
	///			Support cell ranges
	///		</para>	
	/// </devdoc>
	#endregion
	[Obsolete]
	class FormulaOneCellRangeRenderer : FormulaOneFullSheetRenderer, ICellRangeRenderer {

		/// <summary>
		/// Top-left corner of the window into the sheet; every renderer-relative row and column is
		/// offset by m_Range.Top and m_Range.Left to reach the sheet.
		/// </summary>
		private CellRange m_Range;

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Constructor - the cell range must be <see langword="not"/> empty.
		///		</para>
		/// </devdoc>
		#endregion
		public FormulaOneCellRangeRenderer(CellRange range, FormulaOneSheet sheet, AxCM7RE.AxF1Book f1Book) : base(sheet, f1Book) {
			// The range is stored as given, so a null or empty range is not rejected here and only
			// fails later when an offset is read.
			m_Range = range;
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Gets the <see cref="CellRange"/>
		///		</para>
		/// </devdoc>
		#endregion
		public CellRange Range {
			get {
				return m_Range;
			}
			set {
				// Replacing the range moves the window, so positions translated earlier are no
				// longer valid after this set.
				m_Range = value;
			}
		}

		#region ICellRangeRenderer interface

		#region ICellRenderer interface

		#region IDisposable implementation

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			No cleanup is needed.
		///		</para>
		/// </devdoc>
		#endregion
		public void Dispose() {
		}
		#endregion

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Shift the range using the given range offset.
		///		</para>
		/// </devdoc>
		#endregion
		private CellRange ToSheet(CellRange range) {
			// Renderer coordinates to sheet coordinates: with the range starting at column 3, row
			// 5, a renderer cell at column 0, row 0 maps to sheet column 3, row 5.
			return range.Shift(m_Range.Left, m_Range.Top);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Gets/sets the <see cref="CellRange"/> for the current selection.
		///		</para>
		/// </devdoc>
		#endregion
		public override CellRange Selection {
			get {
				CellRange selection = base.Selection;
				// A null selection passes through unchanged because Shift cannot be applied to it.
				if (selection == null)
					return selection;
				// The base selection is in sheet coordinates, so it is shifted back by the range
				// corner; a selection left of or above the range gives negative renderer
				// positions.
				return selection.Shift(-m_Range.Left, -m_Range.Top);
			}
			set {
				if (value == null) {
					// Clearing the selection skips the shift, since null has no corner to move.
					base.Selection = null;
					return;
				}
				// Renderer to sheet: the opposite direction to the getter, so a get after a set
				// returns the same range.
				base.Selection = value.Shift(m_Range.Left, m_Range.Top);
			}
		}

		#region ---------------> Documentation
		/// <exclude/>
		/// <devdoc>
		///		<para>
		///			Occurs when the number format of displayed values has changed.
		///		</para>
		/// </devdoc>
		#endregion
		protected internal override void OnNumberFormatChanged(Mivotor.Common.Controls.SpreadsheetControl.CellRangeEventArgs e) {
			// The event arrives in sheet coordinates and is turned into renderer coordinates
			// before listeners see it, matching what Selection returns.
			CellRange range = e.CellRange.Shift(-m_Range.Left, -m_Range.Top);
			base.OnNumberFormatChanged(new Mivotor.Common.Controls.SpreadsheetControl.CellRangeEventArgs(range));
		}
		
		#region IFormulaOneRanges interface

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			Deletes the given range of cells and adjusts the cells around it.
		///		</para>
		///		<para>When the deletion is complete, cells from other parts of the
		///			worksheet will have shifted up or to the left to fill in the gap.
		///			Supply a range type of <see cref="ShiftType.Columns"/> to insert different
		///			columns in each row supplied.</para>
		/// </devdoc>
		#endregion
		public override void DeleteRange(ShiftType shiftType, CellRange range) {
			// Each edge gets the same offset as ToSheet, built by hand as a new range with every
			// corner moved by Left and Top.
			base.DeleteRange(shiftType, new CellRange(range.Left + m_Range.Left,
                range.Top + m_Range.Top, range.Right + m_Range.Left, range.Bottom + m_Range.Top));
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Moves cells to the location defined by the <paramref name="endRange"/> range.
		///		</para>
		///		<para>
		///			The two ranges must be of the same shape and must not be indirect. If
		///			<paramref name="startRange"/> is empty, no action is taken. When
		///			the move operation completes, the cells in the source range are empty.
		///		</para>
		/// </devdoc>
		#endregion
		public override void MoveRange(CellRange startRange, CellRange endRange) {
			// Both the source and the target are moved into sheet space, so a move stays within
			// the same coordinate frame.
			base.MoveRange(startRange.Shift(m_Range.Left, m_Range.Top),
				endRange.Shift(m_Range.Left, m_Range.Top));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			RestoreAccess is used internally to restore a range's cell alignment
		///			options that were saved using the <see cref="SaveCellAlignment(CellRange,bool)"/>
		///			method.
		///		</para>
		/// </devdoc>
		#endregion
		public override void RestoreCellAlignment(SavedCellAlignments savedAlignments, CellRange range) {
			// Restore and Save must be called with the same renderer range; both are turned into
			// sheet space by ToSheet, so a saved block lands back where it came from only while
			// m_Range is unchanged.
			base.RestoreCellAlignment(savedAlignments, ToSheet(range));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			RestoreCellAttributes is used internally to restore a range's cell attributes
		///			that were saved using the <see cref="SaveCellAttributes(CellRange,bool)"/>
		///			method.
		///		</para>
		/// </devdoc>
		#endregion
		public override void RestoreCellAttributes(CellRangeAttributes savedAttributes, CellRange range) {
			base.RestoreCellAttributes(savedAttributes, ToSheet(range));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			RestoreCellFormat is used internally to restore a range's cell
		///			format options (pattern, color, fonts, and protection) that were saved
		///			using the <see cref="SaveCellFormat(CellRange,bool)"/> method.
		///		</para>
		/// </devdoc>
		#endregion
		public override void RestoreCellFormat(SavedCellFormats savedFormats, CellRange range) {
			base.RestoreCellFormat(savedFormats, ToSheet(range));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			RestoreCellText is used internally to restore a range's cell
		///			text options (text formatting and allow editing) that were saved using
		///			the <see cref="SaveCellText(CellRange,bool)"/> method.
		///		</para>
		/// </devdoc>
		#endregion
		public override void RestoreCellText(SavedCellText savedText, CellRange range) {
			base.RestoreCellText(savedText, ToSheet(range));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			RestoreCellContents is used internally to restore a range's content
		///			that was saved using
		///			the <see cref="SaveCellContents(CellRange,ContentOption,bool)"/> method.
		///		</para>
		/// </devdoc>
		#endregion
		public override void RestoreCellContents(CellRangeContent content, CellRange range) {
			base.RestoreCellContents(content, ToSheet(range));
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			SaveCellAlignment returns an object that represents the alignment
		///			options in the cells defined by the given range. Use the returned object 
		///			with the <see cref="RestoreCellAlignment(SavedCellAlignments,CellRange)"/>
		///			method to restore the alignment options later.
		///		</para>
		///		<para>
		///			The options set are:
		///		</para>
		///		<para>
		///			<list type="">
		///				<item>
		///					<term>
		///						Horizontal Alignment
		///					</term>
		///					<description>
		///						See the <see cref="SetCellHorizontalAlignment"/> method.
		///					</description>
		///				</item>
		///				<item>
		///					<term>
		///						Vertical Alignment
		///					</term>
		///					<description>
		///						See the <see cref="SetCellVerticalAlignment"/> method.
		///					</description>
		///				</item>
		///				<item>
		///					<term>
		///						Justification
		///					</term>
		///					<description>
		///						See the <see cref="SetCellJustify"/> method.
		///					</description>
		///				</item>
		///				<item>
		///					<term>
		///						Center Selection
		///					</term>
		///					<description>
		///						See the <see cref="SetCellCenterSelection"/> method.
		///					</description>
		///				</item>
		///				<item>
		///					<term>
		///						Indent Level
		///					</term>
		///					<description>
		///						See the <see cref="SetCellIndentLevel"/> method.
		///					</description>
		///				</item>
		///				<item>
		///						<term>
		///						Orientation
		///					</term>
		///					<description>
		///						See the <see cref="SetCellOrientation"/> method.
		///					</description>
		///				</item>
		///				<item>
		///						<term>
		///						Rotation
		///					</term>
		///					<description>
		///						See the <see cref="SetCellRotation"/> method.
		///					</description>
		///				</item>
		///				<item>
		///						<term>
		///						Shrink to Fit
		///					</term>
		///					<description>
		///						See the <see cref="SetCellShrinkToFit"/> method.
		///					</description>
		///				</item>
		///				<item>
		///						<term>
		///						Wrap Text
		///					</term>
		///					<description>
		///						See the <see cref="SetCellWrapText"/> method.
		///					</description>
		///				</item>
		///			</list>
		///		</para>
		/// </devdoc>
		#endregion
		public override SavedCellAlignments SaveCellAlignment(CellRange range, bool optimize) {
			// The saved object holds sheet positions, so it stays tied to the current m_Range.
			return base.SaveCellAlignment(ToSheet(range), optimize);
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			SaveCellAttributes returns an object that could be used as a 
		///			snapshot of all the specified cell attributes for the specified 
		///			cell range. It could be passed into the 
		///			<see cref="RestoreCellAttributes(CellRangeAttributes,CellRange)"/> method
		///			to restore the cell options later.
		///		</para>
		///		<para>
		///			Cell attributes include pictures being placed in the cell(s).
		///		</para>
		///	</devdoc>
		#endregion
		public override CellRangeAttributes SaveCellAttributes(CellRange range, bool optimize) {
			return base.SaveCellAttributes(ToSheet(range), optimize);
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			SaveCellFormat returns an object that represents a subset of the
		///			formatting styles in the cells defined by the given range. Use the
		///			returned object with the <see cref="RestoreCellFormat(SavedCellFormats,CellRange)"/>
		///			method to restore pattern, color, fonts, and protection.
		///		</para>
		///	</devdoc>
		#endregion
		public override SavedCellFormats SaveCellFormat(CellRange range, bool optimize) {
			return base.SaveCellFormat(ToSheet(range), optimize);
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			SaveCellText returns an object that represents the cell options 
		///			in the defined range that affect cell text according to the text
		///			alignment options (see the <see cref="SaveCellAlignment(CellRange,bool)"/>
		///			method). Use the returned object with the
		///			<see cref="RestoreCellText(SavedCellText,CellRange)"/> method to restore
		///			the text format and protection later.
		///		</para>
		///		<para>
		///			This method may create a problem when you try to restore the text
		///			format if the range of cells has since moved.
		///		</para>
		///	</devdoc>
		#endregion
		public override SavedCellText SaveCellText(CellRange range, bool optimize) {
			return base.SaveCellText(ToSheet(range), optimize);
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method is obsolete and will be removed in the next full release.
		///		</para>
		///		<para>
		///			SaveCellContents returns a <see cref="CellRangeContent"/> object that
		///			encapsulates the cell content of the range specified. Use the returned
		///			object with the <see cref="RestoreCellContents(CellRangeContent,CellRange)"/> 
		///			method to restore content to a range later.
		///		</para>
		/// </devdoc>
		#endregion
		public override CellRangeContent SaveCellContents(CellRange range, ContentOption option, bool optimize) {
			return base.SaveCellContents(ToSheet(range), option, optimize);
		}
		#endregion

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the formula for the given cell.
		///		</para>
		/// </devdoc>
		#endregion
		public override string GetFormula(int row, int column) {
			// Row is offset by Top and column by Left; the arguments come row first, so mixing the
			// two shifts the wrong axis, e.g. row 2, column 1 with the range at column 3, row 5
			// reads sheet row 7, column 4.
			return base.GetFormula(m_Range.Top + row, m_Range.Left + column);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the value for the given cell.
		///		</para>
		/// </devdoc>
		#endregion
		public override object GetValue(int row, int column) {
			return base.GetValue(m_Range.Top + row, m_Range.Left + column);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the text value for the given cell.
		///		</para>
		/// </devdoc>
		#endregion
		public override string GetText(int row, int column) {
			return base.GetText(m_Range.Top + row, m_Range.Left + column);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the current entry for the given cell. The entry is
		///			what appears in the cell's entry area when the cell is selected.
		///		</para>
		/// </devdoc>
		#endregion
		public override string GetEntry(int row, int column) {
			return base.GetEntry(m_Range.Top + row, m_Range.Left + column);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the value type of the given cell.
		///		</para>
		/// </devdoc>
		#endregion
		public override ValueType GetValueType(int row, int column) {
			return base.GetValueType(m_Range.Top + row, m_Range.Left + column);
		}

		#region IFormulaOneRanges interface

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			Inserts the given range of cells.
		///		</para>
		///		<para>When the insertion is complete, cells from other parts of the
		///			worksheet will have shifted down or to the right to make room.
		///			Supply a range type of <see cref="ShiftType.Columns"/> to insert different
		///			columns in each row supplied. Use the FixupType value to control 
		///			whether the fix-up occurs inside or outside of the range supplied.</para>
		/// </devdoc>
		#endregion
		public override void InsertRange(ShiftType shiftType, CellRange range, FixupType fixupType) {
			// Only the range is shifted; the shift type and fixup type do not depend on position.
			base.InsertRange(shiftType, range.Shift(m_Range.Left, m_Range.Top), fixupType);
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			This method inserts the given number of rows of cells in the current worksheet
		///			with formating options inherited from the row above them.
		///		</para>
		///		<para>
		///		After this methods call is completed,  the <paramref name="rowCount "/> rows of cells
		///		starting from <paramref name="firstRow"/> will be inserted inside the current worksheet 
		///		with all the existing rows shifting below. The settings of the horizontal borders, vertical borders, 
		///		fill color and fill pattern are inherited from the row above them.
		///		</para>
		/// </devdoc>
		#endregion
		public override void InsertAndFillRows(int firstRow, int rowCount, bool useInteriorHorizontalBorderForTopRow) {
			// Only the first row is offset; rowCount is a count and stays as given.
			base.InsertAndFillRows(m_Range.Top + firstRow, rowCount, useInteriorHorizontalBorderForTopRow);
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Sets the formula for the specified cell to the specified value.
		///		</para>
		/// </devdoc>
		#endregion
		public override void SetFormula(int row, int column, string formula) {
			base.SetFormula(m_Range.Top + row, m_Range.Left + column, formula);
		}
		#endregion

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Sets a new value for the given cell.
		///		</para>
		/// </devdoc>
		#endregion
		public override void SetValue(int row, int column, object value) {
			base.SetValue(m_Range.Top + row, m_Range.Left + column, value);
		}
		#endregion

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the display row in the renderer for the given row in the sheet.
		///		</para>
		/// </devdoc>
		#endregion
		public override int SheetRowToRendererRow(int rowAtSheet) {
			// The inverse of RendererRowToSheetRow; sheet rows above the range give negative
			// results and are not clamped.
			return rowAtSheet - m_Range.Top;
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the sheet row for the given display row in the renderer.
		///		</para>
		/// </devdoc>
		#endregion
		public override int RendererRowToSheetRow(int rowAtRenderer) {
			return rowAtRenderer + m_Range.Top;
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the display column in the renderer for the given column in the sheet.
		///		</para>
		/// </devdoc>
		#endregion
		public override int SheetColumnToRendererColumn(int columnAtSheet) {
			// The inverse of RendererColumnToSheetColumn; sheet columns left of the range give
			// negative results.
			return columnAtSheet - m_Range.Left;
		}

		#region ---------------> Documentation
		/// <devdoc>
		///		<para>
		///			Returns the sheet column for the given display column in the renderer.
		///		</para>
		/// </devdoc>
		#endregion
		public override int RendererColumnToSheetColumn(int columnAtRenderer) {
			return columnAtRenderer + m_Range.Left;
		}

		#region ---------------> Documentation
		/// <exclude />
		/// <devdoc>
		///		<para>
		///			ShowRange is used internally to scroll the sheet so that the
		///			given range is visible. If it is as large as, or larger than
		///			the total visible range of the worksheet, it won't necessarily
		///			scroll the entire range into view.
		///		</para>
		/// </devdoc>
		#endregion
		public override void ShowRange(CellRange range) {
			// The range to scroll to is turned into sheet coordinates first, so renderer row 0
			// scrolls to the top of m_Range.
			base.ShowRange(range.Shift(m_Range.Left, m_Range.Top));
		}
	
		#endregion
	}

	#endregion
}
