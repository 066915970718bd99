/*
 * Wraps a single colour as brush settings that can be turned into a SolidBrushStyle, and raises
 * Changed whenever the colour is set to a different value.
 */
using System;
using System.Drawing;
using Mivotor.Common.Controls.PlotControls;
using Mivotor.Common.Plotting.Model;

namespace Mivotor.Common.Controls.PlotGridControls
{
  public class SolidBrushStyleSettings: IBrushStyleSettings
  {
    private Color m_Color;

    public SolidBrushStyleSettings(Color color)
    {
      m_Color = color;
    }

    public Color Color
    {
      get 
      { 
        return m_Color; 
      }
      set
      {
        // Assigning the same colour again raises no Changed event.
        if (value != m_Color)
        {
          m_Color = value;
          NotifyChanged();
        }
      }
    }

    public override string ToString()
    {
      // The cell renderer puts this text in its text box after a colour is picked.
      return LocalizedChromeleonColorConverter.ColorToString(m_Color, true);
    }

    #region Implementation of IBrushStyleSettings

    public BrushStyle ConvertToBrushStyle()
    {
      return new SolidBrushStyle(Color);
    }

    public event EventHandler Changed;

    #endregion

    private void NotifyChanged()
    {
      if(Changed != null)
        Changed(this, new System.EventArgs());
    }

   }
}
