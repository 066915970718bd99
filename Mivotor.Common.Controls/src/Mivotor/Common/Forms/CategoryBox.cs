using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Mivotor.Common.Utilities;
using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Forms
{
	using Properties = Mivotor.Common.Controls.Properties;

	/// <summary>
	/// A custom container control with a rounded header banner showing the category name,
	/// an optional help icon and an optional collapse icon.
	/// </summary>
	[Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
	public class CategoryBox : Control
	{
		#region Private Members

		/// <summary>
		/// Its text is set only while the pointer is over the help icon and removed again once the
		/// pointer leaves it.
		/// </summary>
		private readonly ToolTip m_ToolTip;  //Shows possible cursor tooltips.

		/// <summary>
		/// Rebuilt on every paint; mouse handling and the property setters rely on it holding the
		/// banner shape from the last paint.
		/// </summary>
		private readonly GraphicsPath m_CategoryArea;  //Bordered Category Area

		private readonly int m_HeaderHeight; //Height of the fillable area where the category name is displayed
		private readonly int m_Radius; //Radius of the arc
		private string m_HelpString = String.Empty; //the help string to be displayed as the tool tip info
		private Image m_HelpIcon;  //Icon to be displayed on client area
		private Point m_HelpIconPoint; //Co-ordinates from where the help icon is displayed.
		private Rectangle m_HelpIconRect; //Rectangle for help icon
		private Rectangle m_GroupHeaderRect; //The header rectangle
		private string m_CategoryName = String.Empty;  //Title of the category box

		private bool m_DrawHelpIcon;  //indicator for the visibility for the help icon
		private bool m_OnMouseOver;  //indicator for the rectangle being hovered
		/// <summary>
		/// True means the icon is in its normal state, so the hover swap happens once per entry
		/// instead of on every mouse move.
		/// </summary>
		private bool m_InvalidateFlag = true;  //indicator that is used to make sure the UI invalidation is not done more than once

		private bool m_Collapsed;  //indicator for collapsed/expanded state of the control
		private bool m_DrawCollapseIcon;  //indicator for the visibility for the collapse icon
		private bool m_CollapseIconPointsDown;  //indicator for swapping the collapse/expand images

		private Point m_CollapseIconPoint; //Co-ordinates from where the collapse icon is displayed.
		private Rectangle m_CollapseIconRect; //Rectangle for collapse icon

		/// <summary>
		/// Starts as -1, which is not one of the named theme values, and is passed as it stands to
		/// GetColorTable.
		/// </summary>
		private Office2007Theme m_Office2007ColorSchema = (Office2007Theme)(-1); //Theme

		#endregion Private Members

		#region Events

		/// <summary>
		/// Called when the help button is clicked.
		/// </summary>
		public event EventHandler HelpClicked;

		/// <summary>
		/// Gets fired when the CategoryBox.Collapsed property has changed.
		/// </summary>
		public event EventHandler CollapsedChanged;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CategoryBox"/> class.
		/// </summary>
		public CategoryBox()
		{
			// Double buffering and full user painting avoid flicker, since the whole control is
			// redrawn on each resize.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			m_ToolTip = new ToolTip
			            	{
			            		AutoPopDelay = 5000,
			            		InitialDelay = 500,
			            		ReshowDelay = 500,
			            		ShowAlways = true
			            	};

			//useful info:
			// Banner region is published as: Rectangle
			// UserAreaWithoutBanner is the remaining rectangle area that is going to be "filled" by controls
			// which is available as: DisplayRectangle

			//participating members:
			m_Radius = 8;  //The radius of the Arc
			m_HeaderHeight = 13;  //The height of the rectangular banner which is displayed as the header

			m_CategoryArea = new GraphicsPath();

			m_HelpIcon = Properties.Resources.help;
			DrawHelpIcon = true;
		}

		#region IDisposable Members

		/// <summary>
		/// Gets the display rectangle.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				int yStart = m_HeaderHeight + m_Radius;
				// The client area starts below the 13 + 8 = 21 pixel banner plus a 4 pixel margin,
				// for example Y = 25 and Height = Height - 29.
				return new Rectangle(4, yStart + 4, Width - 8, Height - yStart - 8);
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_HelpIcon.Dispose();
				m_ToolTip.Dispose();
				m_CategoryArea.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion IDisposable Members

		#endregion //Constructor/Destructor

		#region Events

		#region Paint

		/// <summary>
		/// This method overrides the OnPaint event and would be called everytime the area needs to be painted
		/// </summary>
		/// <param name="e">The e handle.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Width - 1 and Height - 1 keep the right and bottom border lines inside the control
			// bounds.
			var frameRect = new Rectangle(0, 0, Width - 1, Height - 1);

			//Color Scheme
			Office2007Colors colorTable = Office2007Colors.GetColorTable(m_Office2007ColorSchema);
			Color bannerDarkColor = colorTable.GroupBarHeaderColorDark;
			Color bannerLightColor = colorTable.GroupBarHeaderColorLight;

			//banner - filled with gradient color
			var bannerRect = new Rectangle(0, 0, Width - 1, m_HeaderHeight + m_Radius);
			var bannerBrush =
				new LinearGradientBrush(bannerRect, bannerLightColor, bannerDarkColor, LinearGradientMode.Vertical);

			var textBrush = new SolidBrush(colorTable.GroupBarHeaderTextColor);
			// Must run before DrawItemArea because it sets m_HelpIconPoint and
			// m_CollapseIconPoint, which the icons are placed at.
			DrawCategoryArea(e.Graphics, textBrush, bannerBrush, bannerRect, true);


			var frameBrush = new SolidBrush(colorTable.GroupBarBorderColor);

			//client area - filled with the client area background color
			if (!DrawCollapseIcon || !Collapsed)
			{
				var frameBackgroundBrush = new SolidBrush(colorTable.GroupBarClientAreaBackground);
				DrawClientArea(e.Graphics, frameBackgroundBrush, frameBrush, frameRect, true);
				frameBackgroundBrush.Dispose();
			}

			//draw border
			DrawFrame(e.Graphics, frameBrush, DrawCollapseIcon && Collapsed ? bannerRect : frameRect);

			//Draw the icons for the help and the collapse
			if (DrawHelpIcon || DrawCollapseIcon)
			{
				DrawItemArea(e.Graphics);
			}

			bannerBrush.Dispose();
			textBrush.Dispose();
			frameBrush.Dispose();

			base.OnPaint(e);
		}

		#endregion

		#region MouseDown

		/// <summary>
		/// This is overriden to capture the event of clicking on the UI. This method checks if the click happened
		/// on the help icon and the collapse icon to perform appropriate action.
		/// </summary>
		/// <param name="e">The e handle.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clicks outside the banner path are ignored, even where an icon rectangle is set.
			base.OnMouseDown(e);

			// Check if the mouse action is within the category area.
			// This gets around the corner scenario where the mouse went down inside the region.
			if (m_CategoryArea.IsVisible(e.Location))
			{
				// Check if the cursor is within the icon
				if (m_HelpIconRect.Contains(e.Location))
				{
					EventsHelper.Fire(HelpClicked, this, EventArgs.Empty);
				}
				// Both icons are checked independently, so one click would fire HelpClicked and
				// toggle Collapsed if the rectangles overlapped.
				if (DrawCollapseIcon)
				{
					if (m_CollapseIconRect.Contains(e.Location))
					{
						//Toggle the visibility of the content
						Collapsed = !Collapsed;
					}
				}
			}
		}

		#endregion

		#region MouseMove

		/// <summary>
		/// This is overriden to implement the mouse hover behaviour of the help icon.
		/// </summary>
		/// <param name="e">The e handle.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The collapse rectangle is Rectangle.Empty when that icon is hidden, so the cursor
			// then never changes to a hand.
			if (m_CollapseIconRect.Contains(e.Location))
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				Cursor = DefaultCursor;
			}
			// Check if the cursor is within the icon
			if (m_HelpIconRect.Contains(e.Location))
			{
				if (m_InvalidateFlag)
				{
					//To avoid re-entrancy, clear the flag and call invalidate.
					//The paint method will be called everytime, and then the control is refreshed
					//resetting the flag so that next time around it does not happen.
					m_InvalidateFlag = false;

					// Repaint the control with active image.
					Invalidate(m_HelpIconRect);
					// The new image is drawn on the paint queued by Invalidate above, which
					// happens after this handler returns.
					m_HelpIcon = Properties.Resources.help_active;

					if (m_HelpString.Length != 0)
					{
						//display the help string.
						m_ToolTip.SetToolTip(this, m_HelpString);
					}
				}
			}
				//The cursor is outside the help icon rectangle
			else
			{
				//set the invalidate flag so that the next time a mouse over is noticed, it invalidates and repaints
				if (!m_InvalidateFlag)
				{
					m_InvalidateFlag = true;
					Invalidate(m_HelpIconRect);
					m_HelpIcon = Properties.Resources.help;
					m_ToolTip.RemoveAll();
				}
			}

			// The header is invalidated on every move inside it, so a move over the header always
			// queues a repaint of that area.
			if (m_GroupHeaderRect.Contains(e.Location))
			{
				m_OnMouseOver = true;
				Invalidate(m_GroupHeaderRect);
			}
			else
			{
				if (m_OnMouseOver)
				{
					m_OnMouseOver = false;
					Invalidate(m_GroupHeaderRect);
				}
			}
		}

		#endregion

		#region MouseLeave

		/// <summary>
		/// This method overrides the behaviour when the mouse is outside the screen. It clears the hover
		/// effect of the help icon
		/// </summary>
		/// <param name="e">The e handle.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			//Restores the help icon and tooltip to their normal state when the mouse leaves the Category Box
			base.OnMouseLeave(e);

			// Repaint the control with the normal image.
			Invalidate(m_HelpIconRect);
			// Reset unconditionally, so leaving the control always restores the normal icon even
			// if the flag was already set.
			m_HelpIcon = Properties.Resources.help;

			// Reset the invalidate flag so that the next time a mouse over is noticed
			// it invalidates and repaints.
			m_InvalidateFlag = true;

			m_ToolTip.RemoveAll();

			m_OnMouseOver = false;
			Invalidate(m_GroupHeaderRect);
		}

		#endregion

		#endregion Events

		#region Methods

		#region Private Methods

		/// <summary>
		/// Draws the border around the custom controls bounding box.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="brush">The brush.</param>
		/// <param name="rectangle">The rectangle.</param>
		private void DrawFrame(Graphics graphics, Brush brush, Rectangle rectangle)
		{
			if (graphics == null)
			{
				throw (new ArgumentNullException("graphics", Properties.Resources.CategoryBoxNullReference));
			}

			var pen = new Pen(brush);
			var frame = new GraphicsPath();
			// With radius 8 each corner arc spans a 16 by 16 square.
			float diameter = m_Radius * 2;

			frame.AddArc(rectangle.X, rectangle.Y, diameter, diameter, 180, 90);
			frame.AddArc(rectangle.X + rectangle.Width - diameter, rectangle.Y, diameter, diameter, 270, 90);
			frame.AddArc(rectangle.X + rectangle.Width - diameter, rectangle.Y + rectangle.Height - diameter, diameter,
			             diameter, 0, 90);
			frame.AddArc(rectangle.X, rectangle.Y + rectangle.Height - diameter, diameter, diameter, 90, 90);
			frame.CloseFigure();

			graphics.DrawPath(pen, frame);

			frame.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// Draws the category area
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="textBrush">Brush for the text to be displayed in the banner area</param>
		/// <param name="backgroundBrush">Brush with which the banner would be painted over</param>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="fillBrush">if set to <c>true</c> [fill brush].</param>
		private void DrawCategoryArea(Graphics graphics, Brush textBrush, Brush backgroundBrush, Rectangle rectangle,
		                              bool fillBrush)
		{
			if (graphics == null)
			{
				throw (new ArgumentNullException("graphics", Properties.Resources.CategoryBoxNullReference));
			}

			//banner rectangle
			//NOTE: We use the graphicspath rather than directly orientating two connected fillrectangles.
			//Connected fill rectangles would go up to the client area. Hence the below path method.
			m_CategoryArea.Reset();
			float diameter = m_Radius * 2;

			m_CategoryArea.AddArc(rectangle.X, rectangle.Y, diameter, diameter, 180, 90);
			m_CategoryArea.AddArc(rectangle.X + rectangle.Width - diameter, rectangle.Y, diameter, diameter, 270, 90);
			if (DrawCollapseIcon && Collapsed)
			{
				//When collapsed, the banner also gets rounded corners at the bottom.
				m_CategoryArea.AddArc(rectangle.X + rectangle.Width - diameter, rectangle.Y + rectangle.Height - diameter,
				                      diameter, diameter, 0, 90);
				m_CategoryArea.AddArc(rectangle.X, rectangle.Y + rectangle.Height - diameter, diameter, diameter, 90, 90);

			}
			else
			{
				//Otherwise the banner ends with a straight line above the client area.
				m_CategoryArea.AddLine(rectangle.X + rectangle.Width, rectangle.Y + m_Radius + m_HeaderHeight, rectangle.X,
				                       rectangle.Y + m_HeaderHeight + m_Radius);
			}
			m_CategoryArea.CloseFigure();

			if (fillBrush)
			{
				graphics.FillPath(backgroundBrush, m_CategoryArea); //Painting the banner area
			}

			//Draw border
			using (var framePen = new Pen(backgroundBrush))
			{
				graphics.DrawPath(framePen, m_CategoryArea);
			}

			//Calculate the banner position for the icons.
			if (DrawCollapseIcon)
			{
				//The collapse icon takes the right-most place, the help icon is moved to its left.
				m_CollapseIconPoint = new Point(Width - 25, 4);
				m_HelpIconPoint = new Point(Width - 42, 4);
			}
			else
			{
				m_CollapseIconPoint = Point.Empty;
				m_HelpIconPoint = new Point(Width - 25, 4);
			}

			//Draw the category name on one line, trimmed before the icons.
			using (var textFormat = new StringFormat(StringFormatFlags.NoWrap))
			{
				textFormat.Trimming = StringTrimming.EllipsisCharacter;
				textFormat.LineAlignment = StringAlignment.Center;
				// The text starts after the 16 pixel corner and is trimmed with an ellipsis before
				// it reaches the help icon.
				var textRect = new RectangleF(2 * m_Radius, 0, m_HelpIconPoint.X - 20, m_HeaderHeight + m_Radius);
				graphics.DrawString(m_CategoryName, Font, textBrush, textRect, textFormat);
			}
		}

		/// <summary>
		/// Draws the client area.
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		/// <param name="backgroundBrush">The background brush.</param>
		/// <param name="frameBrush">The frame brush.</param>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="fillBrush">if set to <c>true</c> [fill brush].</param>
		private void DrawClientArea(Graphics graphics, Brush backgroundBrush, Brush frameBrush, Rectangle rectangle,
		                            bool fillBrush)
		{
			if (graphics == null)
			{
				throw (new ArgumentNullException("graphics", Properties.Resources.CategoryBoxNullReference));
			}

			var pen = new Pen(backgroundBrush);
			var clientArea = new GraphicsPath();
			float diameter = m_Radius * 2;

			//The client area starts below the banner and has rounded corners at the bottom.
			clientArea.AddLine(rectangle.X, rectangle.Y + m_Radius + m_HeaderHeight, rectangle.Y + rectangle.Width,
			                   rectangle.Y + m_Radius + m_HeaderHeight);
			clientArea.AddArc(rectangle.X + rectangle.Width - diameter, rectangle.Y + rectangle.Height - diameter, diameter,
			                  diameter, 0, 90);
			clientArea.AddArc(rectangle.X, rectangle.Y + rectangle.Height - diameter, diameter, diameter, 90, 90);
			clientArea.CloseFigure();

			if (fillBrush)
			{
				graphics.FillPath(backgroundBrush, clientArea);
			}
			graphics.DrawPath(pen, clientArea);

			//Separator line between the banner and the client area
			graphics.DrawLine(new Pen(frameBrush), rectangle.X, rectangle.Y + m_Radius + m_HeaderHeight,
			                  rectangle.Y + rectangle.Width, rectangle.Y + m_Radius + m_HeaderHeight);

			clientArea.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// Draws the icons 
		/// </summary>
		/// <param name="graphics">The graphics.</param>
		private void DrawItemArea(Graphics graphics)
		{
			if (graphics == null)
			{
				throw (new ArgumentNullException("graphics", Properties.Resources.CategoryBoxNullReference));
			}

			//The header rectangle used for the hover detection.
			m_GroupHeaderRect = new Rectangle(0,
			                                  0,
			                                  Width - 1, 
					                               m_HeaderHeight + m_Radius);

			//Draw the collapse icon
			if (DrawCollapseIcon)
			{
				// CollapseIconPointsDown swaps the image pair, so the same state shows the
				// opposite image.
				var icon = CollapseIconPointsDown
					           ? Collapsed
						             ? Properties.Resources.Group_Close_16x16
						             : Properties.Resources.Group_Open_16x16
					           : Collapsed
						             ? Properties.Resources.Group_Open_16x16
						             : Properties.Resources.Group_Close_16x16;
				m_CollapseIconRect = new Rectangle(m_CollapseIconPoint, icon.Size);

				graphics.DrawImage(icon, m_CollapseIconRect);
			}
			else
			{
				m_CollapseIconRect = Rectangle.Empty;
			}

			//Draw the help icon
			if (DrawHelpIcon)
			{
				m_HelpIconRect = new Rectangle(m_HelpIconPoint, m_HelpIcon.Size);
				graphics.DrawImage(m_HelpIcon, m_HelpIconRect);
			}
			else
			{
				m_HelpIconRect = Rectangle.Empty;
			}
		}

		#endregion

		#region Public Properties
		#region Overrides

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public override string Text
		{
			get { return m_CategoryName; }
			set
			{
				// The old banner area is invalidated before the name changes; the new text is
				// drawn when that paint runs.
				Invalidate(new Region(m_CategoryArea));
				m_CategoryName = value;
			}
		}

		#endregion

		#region UmpVisibility

		/// <summary>
		/// String to be diaplyed as the tool tip when the mouse hovers over the help icon.
		/// </summary>
		public string HelpString
		{
			get { return m_HelpString; }
			set { m_HelpString = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [draw help icon].
		/// </summary>
		/// <value><c>true</c> if [draw help icon]; otherwise, <c>false</c>.</value>
		public bool DrawHelpIcon
		{
			get { return m_DrawHelpIcon; }
			set
			{
				Invalidate(new Region(m_CategoryArea));
				m_DrawHelpIcon = value;
			}
		}

		public Office2007Theme Office2007ColorSchema
		{
			get { return m_Office2007ColorSchema; }
			set
			{
				m_Office2007ColorSchema = value;
				Invalidate();
			}
		}

		#endregion

		#region Collapse/Expand

		/// <summary>
		/// Gets the height of the control if it were in the collapsed state.
		/// Can be used to set control size.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int CollapsedHeight
		{
			// One pixel taller than the banner, 13 + 8 + 1 = 22, so the bottom border line stays
			// visible.
			get { return m_HeaderHeight + m_Radius + 1; }
		}

		/// <summary>
		/// Gets the height of the control if it were in the expanded state.
		/// Can be used to set control size.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int ExpandedHeight { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the CategoryBox is Collapsed.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool Collapsed
		{
			get { return m_Collapsed; }
			set
			{
				if (value != m_Collapsed)
				{
					m_Collapsed = value;
					if (m_Collapsed)
					{
						// Only the height at the moment of collapsing is stored; resizing the
						// control is left to handlers of CollapsedChanged.
						ExpandedHeight = Height;
					}

					EventsHelper.Fire(CollapsedChanged, this, EventArgs.Empty);

					//This is important - the control must be invalidated because the control when collapsed would not produce
					//any paint message.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [draw collapse icon].
		/// </summary>
		/// <value><c>true</c> if [draw collapse icon]; otherwise, <c>false</c>.</value>
		[System.ComponentModel.DefaultValue(false)]
		public bool DrawCollapseIcon
		{
			get { return m_DrawCollapseIcon; }
			set
			{
				Invalidate(new Region(m_CategoryArea));
				m_DrawCollapseIcon = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the collapse and expand images are swapped,
		/// so that the icon points down when the CategoryBox is collapsed.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool CollapseIconPointsDown
		{
			get { return m_CollapseIconPointsDown; }
			set
			{
				if (m_CollapseIconPointsDown != value)
				{
					m_CollapseIconPointsDown = value;
					Invalidate();
				}
			}
		}
		#endregion

		#endregion

		#endregion //Methods	
	}
}
