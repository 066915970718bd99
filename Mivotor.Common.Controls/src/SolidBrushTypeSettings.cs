/*
 * Holds one colour as solid-brush settings, reports colour changes through the Changed event and
 * produces a new SolidBrush from the current colour on demand.
 */
using System;
using System.Drawing;
using Mivotor.Common.Controls.PlotControls;

namespace Mivotor.Common.Controls
{
    public class SolidBrushTypeSettings : IBrushTypeSettings, ICloneable
    {
        private Color m_Color;

        public SolidBrushTypeSettings(Color color)
        {
            m_Color = color;
        }

        public Color Color
        {
            get { return m_Color; }
            set
            {
                // Changed is raised only when the colour really differs, so assigning the same
                // colour notifies no listeners.
                if (value != m_Color)
                {
                    m_Color = value;
                    NotifyChanged();
                }
            }
        }

        public override string ToString()
        {
            // The text comes from the localized colour converter, not from Color.ToString.
            return LocalizedChromeleonColorConverter.ColorToString(m_Color, true);
        }

        /// <summary>
        /// Each call allocates a new brush, which the caller owns and must dispose.
        /// </summary>
        public Brush CreateBrush()
        {
            return new SolidBrush(this.Color);
        }

        public event EventHandler Changed;

        private void NotifyChanged()
        {
            if (this.Changed != null)
                Changed(this, new EventArgs());
        }

        private SolidBrushTypeSettings(SolidBrushTypeSettings other)
        {
            m_Color = other.Color;
        }

        #region ICloneable Members

        /// <summary>
        /// The copy gets the same colour but no Changed subscribers, because the private copy
        /// constructor copies only the colour.
        /// </summary>
        public object Clone()
        {
            return new SolidBrushTypeSettings(this);
        }

        #endregion
    }
}
