using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Mivotor.Common.Controls
{
  /// <summary>
  /// List item for ColorListBoss with color and installed styles for visibDesignerSerialinging
  /// in designers and serializayiton possibility.
  /// </summary>
  [CLSCompliant(true)]
  public class ColorListItem
  {
    /// <summary>
    /// Defaults to an empty string, but the constructors accept and store null as given.
    /// </summary>
    private string m_Text  = string.Empty;
    /// <summary>
    /// Color.Empty is painted as a fully transparent swatch, so an item without a color shows only
    /// its outline.
    /// </summary>
    private System.Drawing.Color m_Color = Color.Empty;
    private object  m_Tag;
    /// <summary>
    /// Gets or sets item text visibDesignerSerialinging in naclkgraund
    /// of color rectangle.
    /// </summary>
    public string Text
    {
      get { return m_Text; }
      set { m_Text = value; }

    }
    /// <summary>
    /// Gets or sets item text and color visibDesignerSerialinging in list.
    /// </summary>
    public Color Color
    {
      get { return m_Color; }
      set { m_Color = value; }
    }
    /// <summary>
    /// Gets or sets tag object for added purpose inside item.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public object Tag
    {
      get { return m_Tag; }
      set { m_Tag = value; }
    }

    /// <summary>
    /// Create new instance of color list item.
    /// </summary>
    public ColorListItem()
      : this(string.Empty, Color.Empty, null)
    {
    }
    /// <summary>
    /// Create new instance of color list item.
    /// </summary>
    public ColorListItem(string text)
      : this(text, Color.Empty, null)
    {
    }
    /// <summary>
    /// Create new instance of color list item.
    /// </summary>
    public ColorListItem(string text, Color color)
      : this(text, color, null)
    {
    }
    /// <summary>
    /// Create new instance of color list item.
    /// </summary>
    public ColorListItem(string text,
                         Color color,
                         object tag)
    {
      m_Text  = text;
      m_Color = color;
      m_Tag   = tag;
    }
    /// <summary>
    /// Overrides ToString method and this return text item.
    /// </summary>
    /// <returns>Item text.</returns>
    public override string ToString()
    {
      // Returning the text lets the list box, the collection editor and accessibility use the
      // caption as the item name.
      return m_Text;
    }
  }
}
