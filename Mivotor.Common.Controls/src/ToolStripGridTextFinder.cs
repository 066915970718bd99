using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Syncfusion.Windows.Forms.Grid;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A combo box that searches the attached grid, highlights the match in yellow, turns red when
	/// nothing is found, and keeps earlier searches in its drop-down.
	/// </summary>
	public class ToolStripGridTextFinder : ToolStripComboBox
	{
		#region Public members

		#region Grid

		GridControlBase m_Grid;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridControlBase Grid
		{
			get { return m_Grid; }
			// Unhooks the old grid and disposes its find sink before hooking the new one, so no
			// handlers are left on a grid that is no longer attached. Setting null just detaches.
			set
			{
				if (value == m_Grid)
					return;

				if (m_Grid != null)
				{
					m_Grid.Model.SelectionChanging -= OnGridSelectionChanging;
					m_Grid.DrawCellDisplayText -= OnGridDrawCellDisplayText;
				}

				if (GridFindReplaceSink != null)
				{
					GridFindReplaceSink.Dispose();
					GridFindReplaceSink = null;
				}

				m_Grid = value;

				if (m_Grid != null)
				{
					GridFindReplaceSink = new GridFindReplaceDialogSink(m_Grid);
					m_Grid.Model.SelectionChanging += OnGridSelectionChanging;
					m_Grid.DrawCellDisplayText += OnGridDrawCellDisplayText;
				}
			}
		}
		#endregion

		#region Constructor
		public ToolStripGridTextFinder()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="T:Mivotor.Common.Controls.ToolStripGridTextFinder"/> instance.
		/// </summary>
		/// <param name="name">Name of the control.</param>
		public ToolStripGridTextFinder(string name)
			: base(name)
		{
		}

		#endregion

		#endregion

		#region Private members
		#region Fields
		/// <summary>
		/// Color to indicate that the text was not found
		/// </summary>
		/// <remarks>
		/// See implementation of Grid_Find_Red_Background_When_Not_Found of Syncfusion's
		/// File/Find MDK sample
		/// </remarks>
		static readonly Color m_NotFoundBackColor = Color.Red;

		/// <summary>
		/// Color to indicate that the text was not found
		/// </summary>
		/// <remarks>
		/// See implementation of Grid_Find_Red_Background_When_Not_Found of Syncfusion's
		/// File/Find MDK sample
		/// </remarks>
		static readonly Color m_NotFoundForeColor = Color.White;

		/// <summary>
		/// Earlier searches, oldest first; the last entry is the most recent search.
		/// </summary>
		readonly List<string> m_PreviousFindText = new List<string>();

		/// <summary>
		/// Cell in which the text was found last
		/// </summary>
		GridRangeInfo m_FoundCell;
		#endregion

		#region Accessers
		GridFindReplaceDialogSink GridFindReplaceSink { get; set; }

		Color NormalBackColor { get; set; }
		Color NormalForeColor { get; set; }
		#endregion

		#region Event handlers

		/// <summary>
		/// Setting Grid to null unhooks the grid events and disposes the find sink.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Grid = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Clears the search text when Escape is pressed.
		/// </summary>
		/// <param name="m"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			// Escape clears the text, and through OnTextChanged that also resets the not-found
			// colours.
			if (this.Focused && keyData == Keys.Escape)
			{
				this.Text = string.Empty;
				return true;
			}
			return base.ProcessCmdKey(ref m, keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{

				case Keys.Return:
					// Enter searches downwards, Shift+Enter upwards. Both skip the current cell
					// and save the text to the history.
					FindText(e.Modifiers == Keys.Shift, false);
					e.Handled = true;
					break;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Handles the DropDown event of ToolStripGridTextFinder.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnDropDown(EventArgs e)
		{
			// The list is rebuilt from the history each time it opens.
			Items.Clear();
			Items.AddRange((m_PreviousFindText.Cast<object>()).ToArray());
			base.OnDropDown(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Each keystroke searches from the current cell onwards and does not save to the
			// history, so partial words do not fill the list.
			if (string.IsNullOrEmpty(Text))
				ResetToNormalColor();
			else
				FindText(false, true, false);

			base.OnTextChanged(e);
		}
		#endregion

		public void FindNext()
		{
			FindNext(false);
		}

		public void FindNext(bool includeCurrentCell)
		{
			FindText(false, includeCurrentCell);
			
		}

		public void FindPrevious()
		{
			FindPrevious(false);
		}

		public void FindPrevious(bool includeCurrentCell)
		{
			FindText(true, includeCurrentCell);
		}

		#region Event handlers
		void OnGridSelectionChanging(object sender, GridSelectionChangingEventArgs e)
		{
			// Remove highlight when the selection changes
			m_FoundCell = null;
		}

		void OnGridDrawCellDisplayText(object sender, GridDrawCellDisplayTextEventArgs e)
		{
			// Paints the highlight only in the top-left cell of the last match and only while the
			// text is still non-empty.
			if (m_FoundCell != null
			 && m_FoundCell.Top == e.RowIndex
			 && m_FoundCell.Left == e.ColIndex)
			{
				var searchText = Text;
				if (!string.IsNullOrEmpty(searchText))
				{
					var matchStartIndex = e.DisplayText.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);
					if (matchStartIndex >= 0)
					{
						// Find the region of the text matching the searchText
						using (var format = new StringFormat())
						{
							//
							// See GridMeasureTextBuilder.Build for reference
							//
							format.LineAlignment = GridUtil.ConvertToStringAlignment(e.Style.VerticalAlignment);
							format.Alignment = GridUtil.ConvertToStringAlignment(e.Style.HorizontalAlignment);

							if (e.Style.RightToLeft == RightToLeft.Yes)
								format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

							format.HotkeyPrefix = e.Style.HotkeyPrefix;
							format.Trimming = e.Style.Trimming;

							// The measuring format mirrors how the grid draws the text, so the
							// measured region lines up with the drawn characters.
							float[] tabStops = { 50.0f };
							format.SetTabStops(0, tabStops);


							format.FormatFlags |= StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.FitBlackBox;

							if (!e.Style.WrapText)
								format.FormatFlags |= StringFormatFlags.NoWrap;

							// One range is set, so MeasureCharacterRanges returns exactly one
							// region, which Single() relies on.
							format.SetMeasurableCharacterRanges(new[] { new CharacterRange(matchStartIndex, searchText.Length) });

                            var regions = e.Graphics.MeasureCharacterRanges(e.DisplayText, e.Style.GdipFont, e.TextRectangle, format);

                            var matchBounds = regions.Single().GetBounds(e.Graphics);

							// The highlight is skipped when the match is clipped or lies outside
							// the visible text rectangle.
							if ((e.TextRectangle.Contains(Rectangle.Round(matchBounds))))
							{
								// Moved up one pixel to line up with the text as drawn.
								matchBounds.Offset(0, -1);
								e.Graphics.FillRectangle(Brushes.Yellow, matchBounds);
							}
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region Control methods

		private void FindText(bool searchUp, bool includeCurrentCell)
		{
			FindText(searchUp, includeCurrentCell, true);
		}

		private void FindText(bool searchUp, bool includeCurrentCell, bool saveText)
		{
			// Remove any highlight from previous search
			m_FoundCell = null;

			if (GridFindReplaceSink == null)
				return;

			// While red, adding characters to the last saved text that failed cannot match either,
			// so no search is made; for example, after "abc" fails, "abcd" is skipped.
			if (BackColor == m_NotFoundBackColor)
			{
				// Don't search if the text has not been found and has not changed
				var lastFoundText = m_PreviousFindText.LastOrDefault();

				if (!string.IsNullOrEmpty(lastFoundText)
				 && Text.Length > lastFoundText.Length
				 && Text.StartsWith(lastFoundText, StringComparison.CurrentCultureIgnoreCase))
				{
					return;
				}

				ResetToNormalColor();
			}

            if (!string.IsNullOrEmpty(Text))
            {
                // While the text is being typed, do not store all sub strings of the text
                if (saveText)
                    SavePreviousFindText(Text);

                if (FindGridText(Text, searchUp, includeCurrentCell))
                {
					// Highlight the found cell
					m_FoundCell = Grid.CurrentCell.RangeInfo.Clone() as GridRangeInfo;
				}
				else
				{
					// The current colours are stored so ResetToNormalColor can restore them later.
					NormalBackColor = BackColor;
					NormalForeColor = ForeColor;

					BackColor = m_NotFoundBackColor;
					ForeColor = m_NotFoundForeColor;
				}

			}
		}

		bool FindGridText(string findText, bool searchUp, bool includeCurrentCell)
		{
			bool found = false;
			if (!string.IsNullOrEmpty(findText) && GridFindReplaceSink != null)
			{
				int topIndex, colIndex;
				// The find sink needs a current cell, so with none set the search starts at the
				// first data row below the top of the range.
				if (!Grid.CurrentCell.GetCurrentCell(out topIndex, out colIndex))
				{
					// Always need a current row
					var r = Grid.GridCellsRange;

					topIndex = r.Top + 1;
					colIndex = r.Left;

					Grid.CurrentCell.SetCurrentCellNoActivate(topIndex, colIndex);
				}

				var findTextOptions = GridFindTextOptions.WholeTable;

				if (searchUp)
				{
					findTextOptions |= GridFindTextOptions.SearchUp;

					// Search under cursor if find 
					if (includeCurrentCell)
						Grid.CurrentCell.MoveRight();
				}
				else if (includeCurrentCell)
					Grid.CurrentCell.MoveLeft();


				var e = new GridFindReplaceEventArgs(findText, string.Empty, findTextOptions, null);

				found = GridFindReplaceSink.Find(e) != null;

				// If there is no found matching found from the current cell on, loop back
				if (!found)
				{
					// Change current cell to the othe end and looped back to start
					var r = Grid.GridCellsRange;
					if (searchUp)
						Grid.CurrentCell.SetCurrentCellNoActivate(r.Bottom, r.Right);
					else
						Grid.CurrentCell.SetCurrentCellNoActivate(Grid.GetMinimumTopRowIndex(), r.Left);
					found = GridFindReplaceSink.Find(e) != null;
				}

				// Restore the original cell
				if (!found)
					Grid.CurrentCell.MoveTo(topIndex, colIndex, GridSetCurrentCellOptions.BeginEndUpdate);

				// Restores the starting cell when nothing is found.
				Grid.CurrentCell.Refresh();
			}

			return found;
		}

		void ResetToNormalColor()
		{
			if (BackColor != NormalBackColor)
				BackColor = NormalBackColor;

			if (ForeColor != NormalForeColor)
				ForeColor = NormalForeColor;
		}

		void SavePreviousFindText(string text)
		{
			// Only the exact-case entry is removed; a match that differs in case only stays, and a
			// new copy is added at the end.
			if (m_PreviousFindText.Contains(text, StringComparer.CurrentCultureIgnoreCase))
				m_PreviousFindText.Remove(text);
			m_PreviousFindText.Add(text);
		}
		#endregion
	}
}
