/*
 * Describes a named pen style whose width is stored as a float in millimeters or points, chosen
 * once at construction, while callers read and write it as a LineWidth step. Update copies a
 * PenStyle into the properties, and ConvertToPenStyle builds a new one from the stored color,
 * float width and dash type. Setters store only changed values, then raise PropertyChanged before
 * Changed.
 */
using System;
using System.Drawing;

using Mivotor.Common.Controls.PlotControls;
using Mivotor.Common.Plotting.Model;
using System.ComponentModel;

namespace Mivotor.Common.Controls.PlotGridControls
{
	public class PenStyleDescription : IStyleDescription, INotifyPropertyChanged
	{
		public enum LineWidthUnit { Millimeter, Point };
		public const float DefaultWidth = 0.26f;
		public const LineWidth DefaultLineWidth = LineWidth.ThreeQuarterPt;

		public PenStyleDescription(string name, LineWidthUnit lineWidthUnit)
		{
			m_Name = name;
			m_LineWidthUnit = lineWidthUnit;
		}

		public LineWidth LineWidth
		{
			get
			{
				if (m_LineWidthUnit == LineWidthUnit.Millimeter)
					return m_LineWidth.ConvertToLineWidth();
				else
					return m_LineWidth.ConvertToLineWidthUsingPoints();
			}
			set
			{
				float width;
				if (m_LineWidthUnit == LineWidthUnit.Millimeter)
					width = (float)(value.ConvertToMM());
				else
					width = (float)(value.ConvertToPT());

				// The comparison is on the converted float, so a value that maps to the stored
				// width raises no events.
				if (width != m_LineWidth)
				{
					m_LineWidth = width;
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

		public Color Color
		{
			get { return ChromeleonColor.Color; }
		}

		public ChromeleonColor ChromeleonColor
		{
			get { return m_ChromeleonColor; }
			set
			{
				if (value != m_ChromeleonColor)
				{
					m_ChromeleonColor = value;
					NotifyPropertyChanged("ChromeleonColor");
					NotifyChanged();
				}
			}
		}

		public void Update(PenStyle penStyle)
		{
			// The width goes through a LineWidth and back to a float in the setter, so the stored
			// value comes from the LineWidth step rather than from penStyle.Width directly.
			if (m_LineWidthUnit == LineWidthUnit.Millimeter)
				LineWidth = penStyle.Width.ConvertToLineWidth();
			else
				LineWidth = penStyle.Width.ConvertToLineWidthUsingPoints();
			DashType = penStyle.DashType;
			ChromeleonColor = new ChromeleonColor(penStyle.Color);
		}

		public PenStyle ConvertToPenStyle()
		{
			// The width is passed in this description's unit, millimeters or points, without
			// conversion.
			return new PenStyle(Color, m_LineWidth, DashType);
		}

		#region IStyleDescription Members

		public string Name
		{
			get { return m_Name; }
		}

		public event EventHandler Changed;
		protected void NotifyChanged()
		{
			if (Changed != null)
			{
				Changed(this, new EventArgs());
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		//This is used to update the UI which is bind to this class.
		public event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(string propertyName)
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
		/// <summary>
		/// Width in the unit held by m_LineWidthUnit; zero until LineWidth is set or Update runs.
		/// </summary>
		private float m_LineWidth;
		private DashType m_DashType;
		private LineWidthUnit m_LineWidthUnit;
		#endregion
	}
}
