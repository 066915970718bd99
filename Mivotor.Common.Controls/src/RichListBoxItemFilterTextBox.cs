using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A combination of a label and a text area with an embedded filter button for filtering
	/// and sorting a list box
	/// </summary>
	public class RichListBoxItemFilterTextBox : RichListBoxItemControl
	{
		#region member variables

		/// <summary>
		/// Null or empty text means no filter is set, which shows the prompt and the filter icon.
		/// </summary>
		private string m_Text;
		// the default height of this filter control
		private int m_Height = 16;
		// the default width of this filter control
		private int m_Width = 64;
		// a relative width is sometimes more meaningful than a predefined width
		// e.g. if there should be four equiadistant filter boxes in a row
		private int m_RelativeWidth = 33;
		private Font m_Font;
		private bool m_InvalidFilterText;
		private static Color m_ValidFilterTextColor = SystemColors.WindowText;
		private static Color m_InvalidFilterTextColor = Color.Red;
		private static Color m_PromptFilterTextColor = SystemColors.GrayText;

		#endregion member variables

		#region properties

		[Category("Layout"), Description("The height of the text and button area.")]
		public override int Height
		{
			get{return m_Height;}
			set{m_Height = value;}
		}

		[Category("Layout"), Description("The width of the text and button area.")]
		public override int Width
		{
			get{return m_Width;}
			set{m_Width = value;}
		}

		public override int RelativeWidth
		{
			get{return m_RelativeWidth;}
			set{m_RelativeWidth = value;}
		}

		[Category("Appearance"), Description("The caption for filtering the list.")]
		public string Text
		{
			get{return m_Text;}
			set{m_Text = value;}
		}

		/// <summary>
		/// the text fotn of the filter textbox
		/// </summary>
		public Font Font
		{
			get{return m_Font;}
			set{m_Font = value;}
		}

		/// <summary>
		/// flag which determines if the text should be red because the filter text is invalid
		/// </summary>
		public bool InvalidFilterText
		{
			get{return m_InvalidFilterText;}
			set{m_InvalidFilterText = value;}
		}
		#endregion properties

		#region methods

		/// <summary>
		/// returns true if the specified position is inside the filter icon
		/// </summary>
		public bool PositionInsideFilterIcon(Point mousePosition)
		{
			Rectangle rect = DrawRectangle;
			if (rect.IsEmpty)
				throw new InvalidOperationException();

			// The icon area is 21 px wide: the 4 px inset plus the 17 px the icon is placed from
			// the inset right edge.
			int iconWidth = 21;
			return mousePosition.X > DrawRectangle.Right - iconWidth;
		}

		/// <summary>
		/// choose the text color for the filter textbox depending if the
		/// filter is active or if the filter is in an invalid state
		/// </summary>
		public Color TextColor
		{
			get
			{
				// The prompt colour has priority, so an empty text is never shown red even when it
				// is flagged invalid.
				if (String.IsNullOrEmpty(Text))
					return m_PromptFilterTextColor;
				else if (InvalidFilterText)
					return m_InvalidFilterTextColor;
				else
					return m_ValidFilterTextColor;
			}
		}

		public RichListBoxItemFilterTextBox() : base()
		{
			FrameColorEnabled = SystemColors.GradientInactiveCaption;
			FrameColorHovered = SystemColors.GradientInactiveCaption;
			// The same prompt resource is drawn as placeholder text when the box is empty.
			ToolTipText = Resources.FilterPrompt;
		}

		public override void DrawTo(Graphics graphics, int itemX, int itemY)
		{
			if (graphics == null)
				throw new ArgumentNullException("graphics");

			// Execute this method only if the DrawingRectangle is a "normal"
			// rectangle (all four values (left top width height) are unequal zero.
			// Set by method RecalculateDrawRectangle.
			if (DrawRectangle.IsEmpty)
				return;

			// remember that coordinates for drawing are on the scrolled RichListBox
			Rectangle rect = ShiftedRectangle(DrawRectangle, itemX, itemY);

			if (!Enabled)
				DrawRoundedBackgroundRectangle(graphics, rect, 5, BackgroundColorDisabled, FrameColorDisabled);
			else if (Hovered )
				DrawRoundedBackgroundRectangle(graphics, rect, 5, BackgroundColorHovered, FrameColorHovered);
			else
				DrawRoundedBackgroundRectangle(graphics, rect, 5, BackgroundColorEnabled, FrameColorEnabled);

			// 4 px horizontal inset keeps the icon and text inside the rounded frame of radius 5.
			rect.Inflate(-4, 0);

			// The icon is always 16 x 16 at 2 px from the top, whatever the height; the default
			// height of 16 clips its lower 2 px.
			Rectangle filterRect = new Rectangle(rect.Right - 17, 
				rect.Y+2, 16, 16);

			// the filter icon is drawn at the right end of the filter text area
			Bitmap icon = String.IsNullOrEmpty(Text) ? Resources.Filter_16x16 : Resources.CloseFlat_16x16;

			graphics.DrawImage(icon, filterRect);

			// leave room for filter icon
			rect.Width -= 16;
			DrawText(graphics, Text, this.Font, rect);
		}

		private void DrawText(Graphics graphics, string text, Font font, Rectangle drawRect)
		{
			Color color = TextColor;

			if (String.IsNullOrEmpty(text))
				text = Resources.FilterPrompt;

			StringFormat stringFormat = new StringFormat();
			stringFormat.LineAlignment = StringAlignment.Center;
			// Single line only; long filter text is cut off at the right instead of wrapping.
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;

			using (Brush brush = new SolidBrush(color))
			{
				graphics.DrawString(text, font, brush, drawRect, stringFormat);	
			}
		}
		#endregion methods
	}
}
