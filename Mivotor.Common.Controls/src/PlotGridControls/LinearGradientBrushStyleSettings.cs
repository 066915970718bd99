/*
 * Holds the direction and colour array of a linear gradient brush as editable settings, and turns
 * them into a new LinearGradientBrushStyle on each request. Values come in through the constructor
 * or Update, and only Update raises Changed, so listeners are not told about the initial values.
 */
using System;
using System.Drawing;
using Mivotor.Common.Plotting.Model;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;


namespace Mivotor.Common.Controls.PlotGridControls
{
  public class LinearGradientBrushStyleSettings: IBrushStyleSettings
  {
    #region private fields

    private Color[] m_Colors;
    private LinearGradientDirection m_GradientDirection;

    #endregion

    #region Constructor

    public LinearGradientBrushStyleSettings( Color[] colors, LinearGradientDirection gradientDirection)
    {
      // The array is kept by reference, so later edits to the caller's array show up here without
      // raising Changed.
      this.m_Colors = colors;
      this.m_GradientDirection = gradientDirection;
    }

    #endregion

    #region Public Interface

    public LinearGradientDirection GradientDirection
    {
      get { return m_GradientDirection; }
    }

    public Color[] Colors
    {
      get { return m_Colors; }
    }

    public void Update(LinearGradientDirection gradientDirection, Color[] colors)
    {
      this.m_GradientDirection = gradientDirection;
      this.m_Colors = colors;
      // This is raised on every call, even when the new values equal the old ones.
      NotifyChanged();
    }

    #endregion

    #region Implementation of IBrushStyleSettings

    public BrushStyle ConvertToBrushStyle()
    {
      return new LinearGradientBrushStyle(GradientDirection, Colors);
    }

    public event EventHandler Changed;

    #endregion

    private void NotifyChanged()
    {
      if( Changed != null)
        Changed(this, new System.EventArgs());
    }

   }
}
