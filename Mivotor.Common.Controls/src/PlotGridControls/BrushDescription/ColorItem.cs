/*
 * Wraps one ChromeleonColor as a bindable grid row: the dialog's grid column maps to
 * ChromeleonColor, and Color exposes the underlying System.Drawing value that the dialog reads
 * when OK is clicked.
 */
using System.ComponentModel;
using System.Drawing;
using Mivotor.Common.Controls.PlotControls;

namespace Mivotor.Common.Controls.PlotGridControls.BrushDescription
{
    internal class ColorItem : INotifyPropertyChanged
    {
        private ChromeleonColor m_ChromeleonColor;

        public ColorItem()
        {
            m_ChromeleonColor = new ChromeleonColor(Color.White);
        }

        public ColorItem(Color color)
        {
            m_ChromeleonColor = new ChromeleonColor(color);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ChromeleonColor ChromeleonColor
        {
            get { return m_ChromeleonColor; }
            // A change is announced only when the new value compares unequal. Listeners are told
            // that Color changed, the property read through m_ChromeleonColor.
            set
            {
                if (value != m_ChromeleonColor)
                {
                    m_ChromeleonColor = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Color"));
                    }
                }
            }
        }

        public Color Color
        {
            get { return m_ChromeleonColor.Color; }
        }
    }
}
