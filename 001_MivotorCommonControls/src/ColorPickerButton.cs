using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// A button that shows a colour as a bar below its image. A click opens a colour picker
	/// below the button; a picked colour becomes <see cref="Color"/>. The empty colour means
	/// "automatic" and is shown as <see cref="AutomaticColor"/>.
	/// </summary>
	public class ColorPickerButton : ButtonAdv
	{
		private const int c_ArrowWidth = 10;
		private const int c_BarHeight = 4;
		private Color m_Color = Color.Empty;
		private Color m_AutomaticColor = Color.Black;
		private ToolStripDropDown m_DropDown;
		private ColorPickerUIAdv m_Picker;

		/// <summary>
		/// Occurs when <see cref="Color"/> changes, by code or by a pick.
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
				if (m_Color != value)
				{
					m_Color = value;
					Invalidate();
					OnColorChanged(EventArgs.Empty);
				}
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
			if (m_DropDown == null)
			{
				m_Picker = new ColorPickerUIAdv();
				m_Picker.Picked += OnPickerPicked;
				ToolStripControlHost host = new ToolStripControlHost(m_Picker);
				host.Margin = Padding.Empty;
				host.Padding = Padding.Empty;
				m_DropDown = new ToolStripDropDown();
				m_DropDown.Padding = Padding.Empty;
				m_DropDown.Items.Add(host);
			}
			m_Picker.Office2007Theme = Office2007ColorScheme;
			m_Picker.SelectedColor = m_Color;
			m_DropDown.Show(this, new Point(0, Height));
		}

		private void OnPickerPicked(object sender, ColorPickerUIAdv.ColorPickedEventArgs e)
		{
			m_DropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
			Color = e.Color;
		}

		/// <summary>
		/// Draws the button, the colour bar below the image and the drop-down arrow.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			Graphics g = pevent.Graphics;
			int right = Width - c_ArrowWidth - 2;
			Rectangle bar = new Rectangle(4, Height - c_BarHeight - 4, Math.Max(0, right - 6), c_BarHeight);
			using (Brush brush = new SolidBrush(m_Color.IsEmpty ? m_AutomaticColor : m_Color))
			{
				g.FillRectangle(brush, bar);
			}
			int x = right + c_ArrowWidth / 2;
			int y = Height / 2;
			Point[] arrow = { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) };
			g.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
		}

		/// <summary>
		/// Releases the drop-down with the button.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_DropDown != null)
			{
				m_DropDown.Dispose();
				m_DropDown = null;
			}
			base.Dispose(disposing);
		}
	}
}
