using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A button that shows a colour as a bar below its image. A click opens a colour picker in a
	/// popup below the button; a picked colour becomes <see cref="Color"/> and raises
	/// <see cref="ColorChanged"/>. The empty colour means "automatic" and is shown as
	/// <see cref="AutomaticColor"/>.
	/// </summary>
	public class ColorPickerButton : ButtonAdv
	{
		private const int ArrowWidth = 10;
		private const int BarHeight = 4;
		private Color m_Color = Color.Empty;
		private Color m_AutomaticColor = Color.Black;
		private PopupHost m_Popup;
		private ColorPickerUIAdv m_Picker;

		/// <summary>
		/// Occurs when the user picks another colour (not when code sets <see cref="Color"/>).
		/// </summary>
		public event EventHandler ColorChanged;

		#region Properties

		/// <summary>
		/// Gets or sets the colour; Color.Empty means the automatic colour.
		/// </summary>
		[Category("Appearance")]
		public Color Color
		{
			get { return m_Color; }
			set
			{
				m_Color = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the colour shown while <see cref="Color"/> is empty.
		/// </summary>
		[Category("Appearance")]
		public Color AutomaticColor
		{
			get { return m_AutomaticColor; }
			set
			{
				m_AutomaticColor = value;
				Invalidate();
			}
		}

		#endregion

		/// <summary>
		/// Raises <see cref="ColorChanged"/>.
		/// </summary>
		protected virtual void OnColorChanged(EventArgs e)
		{
			EventHandler handler = ColorChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Opens the colour picker below the button, with the current colour selected.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (m_Popup == null)
			{
				m_Picker = new ColorPickerUIAdv();
				m_Picker.Picked += OnPickerPicked;
				m_Popup = new PopupHost();
				m_Popup.CloseOnEscape = true;
			}
			m_Picker.Office2007Theme = Office2007ColorScheme;
			m_Picker.SelectedColor = m_Color;
			m_Popup.FormSize = m_Picker.Size;
			m_Popup.Content = m_Picker;
			m_Popup.ShowPopup(FindForm(), RectangleToScreen(ClientRectangle));
		}

		private void OnPickerPicked(object sender, ColorPickerUIAdv.ColorPickedEventArgs e)
		{
			m_Popup.ClosePopup(true);
			if (m_Color != e.Color)
			{
				Color = e.Color;
				OnColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Draws the button, the colour bar below the image and the drop-down arrow.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			Graphics g = pevent.Graphics;
			int right = Width - ArrowWidth - 2;
			Rectangle bar = new Rectangle(4, Height - BarHeight - 4, Math.Max(0, right - 6), BarHeight);
			using (Brush brush = new SolidBrush(m_Color.IsEmpty ? m_AutomaticColor : m_Color))
			{
				g.FillRectangle(brush, bar);
			}
			int x = right + ArrowWidth / 2;
			int y = Height / 2;
			Point[] arrow = { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) };
			g.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
		}

		/// <summary>
		/// Releases the picker with the button.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_Picker != null)
			{
				m_Popup.ClosePopup(false);
				m_Picker.Dispose();
				m_Picker = null;
			}
			base.Dispose(disposing);
		}
	}
}
