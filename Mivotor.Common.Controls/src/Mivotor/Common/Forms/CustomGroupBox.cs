/*
 * Draws a group box with a help icon at its top-right corner. The icon switches to an active image
 * while the mouse is over it, shows HelpString as a tooltip and raises HelpClicked when clicked.
 * OnPaint recomputes the icon rectangle that the mouse handlers test against. DrawBorder and
 * ShowHelpIcon control both painting and mouse handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Common.Serialization;

namespace Mivotor.Common.Forms
{
	using Properties = Mivotor.Common.Controls.Properties;

	/// <summary>
	/// Group box with an optional help icon that shows a tooltip and can be clicked.
	/// </summary>
	[CmDataContract]
	public class CustomGroupBox : GroupBox
	{
		#region Private Members

		private ToolTip m_ToolTip;
		/// <summary>
		/// Picks which of the two icon images OnPaint draws; the mouse handlers set it and then
		/// invalidate the icon area.
		/// </summary>
		private bool m_HelpActive;
		private Image m_HelpIconActive;
		private Image m_HelpIcon;
		/// <summary>
		/// True while the pointer stays inside the icon, so the tooltip is assigned once per entry
		/// rather than on every move.
		/// </summary>
		private bool m_HelpIconEntered;

		#endregion

		#region Events
		public event EventHandler HelpClicked;
		#endregion

		#region Public Fields
		private bool m_ShowHelpIcon = true;

		/// <summary>
		/// Stays empty until the first paint, so Contains fails and hover and clicks do nothing
		/// before then.
		/// </summary>
		private Rectangle m_IconRect = Rectangle.Empty;
		private string m_HelpString = String.Empty;

		private bool m_DrawBorder = true;
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// Public constructor
		/// </summary>
		public CustomGroupBox()
		{
			m_ToolTip = new ToolTip { AutoPopDelay = 5000, InitialDelay = 1000, ReshowDelay = 500, ShowAlways = true };

			m_HelpIcon = Properties.Resources.help;
			m_HelpIconActive = Properties.Resources.help_active;

			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
		#endregion

		#region On Paint
		/// <summary>
		/// Places the icon 10 pixels in from the right edge at the top; for a 200-pixel-wide box
		/// and a 16-pixel icon, X = 200 - 16 - 10 = 174.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			//99056:set the icon location to the top of the control.
			m_IconRect = new Rectangle
			{
				X = ClientRectangle.Width - Properties.Resources.help.Width - 10,
				Y = ClientRectangle.Y,
				Width = Properties.Resources.help.Width,
				Height = Properties.Resources.help.Height
			};
			// When DrawBorder is false, neither the base group box painting nor the icon is drawn.
			if (m_DrawBorder)
			{
				base.OnPaint(e);

				//m_ShowHelpIcon: set true will allow the user select the icon, see the tooltip;
				//false will disable the user from seeing the icon at all and user cannot see tooltip either.
				if (m_ShowHelpIcon)
				{
					if (m_HelpActive)
					{
						e.Graphics.DrawImageUnscaled(m_HelpIconActive, m_IconRect);
					}
					else
					{
						e.Graphics.DrawImageUnscaled(m_HelpIcon, m_IconRect);
					}
				}
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			// Clearing the field makes any later Dispose call skip the tooltip.
			if (disposing && m_ToolTip != null) //Make sure we have called dispose once if needed
			{
				m_ToolTip.Dispose();
				m_ToolTip = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Mouse move
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (m_DrawBorder && m_ShowHelpIcon)
			{
				if (m_IconRect.Contains(e.Location))
				{
					m_HelpActive = true;
					if (!m_HelpIconEntered)
					{
						m_HelpIconEntered = true;

						if (m_HelpString.Length != 0)
						{
							m_ToolTip.SetToolTip(this, m_HelpString);
						}
					}
				}
				else
				{
					m_HelpActive = false;
					if (m_HelpIconEntered)
					{
						m_HelpIconEntered = false;
						m_ToolTip.Hide(this);
						m_ToolTip.RemoveAll();
					}
				}
				// Runs on every move so the next paint shows the image that matches m_HelpActive.
				Invalidate(m_IconRect);
			}
		}
		#endregion

		#region Mouse Leave
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			if (m_DrawBorder && m_ShowHelpIcon)
			{
				m_HelpActive = false;
				Invalidate(m_IconRect);
			}
		}
		#endregion

		#region Mouse Down
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (m_IconRect.Contains(e.Location) && m_DrawBorder && m_ShowHelpIcon && HelpClicked != null)
			{
				EventHandler handler = HelpClicked;
				if (handler != null)
					handler(this, new EventArgs());
			}
		}
		#endregion

		/*** Properties ***/
		#region MainUI Visibility

		[CmDataMember]
		public bool ShowHelpIcon
		{
			get { return m_ShowHelpIcon; }
			set
			{
				m_ShowHelpIcon = value;
				Invalidate(m_IconRect);
			}
		}

		[CmDataMember]
		public bool DrawBorder
		{
			get { return m_DrawBorder; }
			set
			{
				if (m_DrawBorder != value)
				{
					// Invalidate(true) also repaints child controls.
					Invalidate(true);
					m_DrawBorder = value;
				}
			}
		}

		[CmDataMember]
		public string HelpString
		{
			get { return m_HelpString; }
			set
			{
				m_HelpString = value;
			}
		}

		#endregion
	}
}
