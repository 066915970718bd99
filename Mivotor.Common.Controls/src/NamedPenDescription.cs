/*
 * Describes a named pen as a color, a LineWidth step and a DashType, and copies these to and from
 * a GDI+ Pen. SetDescription reads a Pen into the properties and UpdatePen writes them back,
 * converting width and dash style through extension methods in each direction. Each setter stores
 * the value only when it differs, then raises PropertyChanged followed by Changed, so bound UI and
 * other listeners hear only real changes. The name is fixed at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using Mivotor.Common.Plotting.Model;
using Mivotor.Common.Controls.PlotControls;

namespace Mivotor.Common.Controls
{
	public class NamedPenDescription : INamedGdiObjectDescription, INotifyPropertyChanged
	{
		public const float DefaultWidth = 0.26f;
		public const LineWidth DefaultLineWidth = LineWidth.ThreeQuarterPt;
		#region Public constructions

		public NamedPenDescription()
			: this(string.Empty)
		{
		}

		public NamedPenDescription(string name)
			: this(name, Color.Black)
		{
		}

		public NamedPenDescription(string name, Color color)
			: this(name, color, DefaultLineWidth, DashType.Solid)
		{
		}

		/// <summary>
		/// Every shorter constructor ends here; by default the name is empty, the color black, the
		/// width DefaultLineWidth and the dash solid.
		/// </summary>
		public NamedPenDescription(string name, Color color, LineWidth lineWidth, DashType dashType)
		{
			m_Name = name;
			m_ChromeleonColor = new ChromeleonColor(color);
			m_LineWidth = lineWidth;
			m_DashType = dashType;
		}

		#endregion

		public Color Color
		{
			get { return m_ChromeleonColor.Color; }
		}

		public ChromeleonColor ChromeleonColor
		{
			get { return m_ChromeleonColor; }
			set
			{
				// The "Color" property name is raised because the Color property is read through
				// this field.
				if (value != m_ChromeleonColor)
				{
					m_ChromeleonColor = value;
					NotifyPropertyChanged("Color");
					NotifyChanged();
				}
			}
		}

		public LineWidth LineWidth
		{
			get { return m_LineWidth; }
			set
			{
				if (value != m_LineWidth)
				{
					m_LineWidth = value;
					NotifyPropertyChanged("LineWidth");
					NotifyChanged();
				}
			}
		}

		public DashType DashType
		{
			get { return m_DashType; }
			set
			{
				if (value != m_DashType)
				{
					m_DashType = value;
					NotifyPropertyChanged("DashType");
					NotifyChanged();
				}
			}
		}

		#region Public methodes

		public void SetDescription(Pen pen)
		{
			// Each assignment goes through its setter, so up to three PropertyChanged and Changed
			// pairs fire, in color, width, dash order.
			ChromeleonColor = new ChromeleonColor(pen.Color);
			LineWidth = pen.Width.ConvertToLineWidth();
			DashType = pen.DashStyle.ConvertToDashType();
		}

		public void UpdatePen(Pen pen)
		{
			// Only the pen is changed here, so no events fire.
			pen.Color = Color;
			pen.Width = (float)this.LineWidth.ConvertToMM();
			pen.DashStyle = this.DashType.ConvertToDashStyle();
		}
		#endregion

		#region INamedGdiObjectDescription Members
		public string Name
		{
			get { return m_Name; }
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event EventHandler Changed;
		private void NotifyChanged()
		{
			if (Changed != null)
			{
				Changed(this, new EventArgs());
			}
		}

		//This is used to update the UI which is bind to this class.
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region Private fields
		private string m_Name;
		private ChromeleonColor m_ChromeleonColor;
		private LineWidth m_LineWidth;
		private DashType m_DashType;
		#endregion
	}
}
