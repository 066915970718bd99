using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Common.Serialization;
using Mivotor.Common.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Mivotor.Common.Controls
{
  /// <summary>
  /// Represents the list boss which shows collection IList with colors
  /// and color names inside. Also has possibility to edit this collection.
  /// </summary>
  [CLSCompliant(true)]
  [CmDataContract]
  public class ColorListBox : ListBox, IControlCmSerializable, IHostableControl,  IPropertyFilter 
  {
    /// <summary>
    /// Value for dentety a color rectangle left margin.
    /// </summary>
    private static readonly int m_SampleRectLeftMargin    = 3;
    /// <summary>
    /// Value for dentety a color rectangle top margin.
    /// </summary>
    private static readonly int m_SampleRectTopMargin     = 2;
    /// <summary>
    /// Value for dentety a color rectangle decreas height.
    /// </summary>
    private static readonly int m_SampleRectHeightReduction = 5;
    /// <summary>
    /// Value for dentety a color name in list left margin.
    /// </summary>
    private static readonly int m_ItemTextLeftMargin      = 2;
    /// <summary>
    /// Represents reference to a designer host wrapper for an internal use.
    /// </summary>
    private DesignerHostWrapper m_DesignerHost;
    /// <summary>
    /// Represents reference to a property filter for an internal use.
    /// </summary>
    private ControlPropertyFilter m_PropertyFilter;
    /// <summary>
    /// Represents extension data object for an internal use.
    /// </summary>
    private CmExtensionDataObject m_ExtensionData;

    #region Overridden Public Properties
    /// <summary>
    /// Gets or sets drawing mode for ListBox.
    /// This type not allowed for serialization purpose and hide from designer.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new DrawMode DrawMode
    {
      // Always reports OwnerDrawFixed regardless of the base value, so code reading this property
      // cannot see any other mode.
      get { return System.Windows.Forms.DrawMode.OwnerDrawFixed; }
      set
      {
        // Any other mode is coerced back to OwnerDrawFixed because OnDrawItem is the only place
        // items are painted.
        if (DrawMode.OwnerDrawFixed == value)
        {
          base.DrawMode = value;
        }
        else
        {
          base.DrawMode = DrawMode.OwnerDrawFixed;
        }
      }
    }
    /// <summary>
    /// Gets the object used to store items in the list.
    /// </summary>
    [Editor(typeof(ColorListItemCollectionEditor), typeof(UITypeEditor))]
    [Browsable(true)]
    public new ListBox.ObjectCollection Items
    {
      // Hidden only to attach the custom collection editor, so the designer offers ColorListItem
      // entries instead of plain objects.
      get { return base.Items; }
    }
    #endregion
    #region Public constructors
    /// <summary>
    /// Create new instance of color list boss.
    /// </summary>
    public ColorListBox()
    {
      // Double buffering avoids flicker from the background, swatch and text being painted in
      // separate calls.
      DoubleBuffered = true;
      // Goes through the overriding property, which stores OwnerDrawFixed on the base list box.
      DrawMode       = DrawMode.OwnerDrawFixed;
      m_PropertyFilter = new ControlPropertyFilter(this);
      m_DesignerHost   = new DesignerHostWrapper(this);
    }
    #endregion
    #region Overridden methods
    /// <summary>
    /// Overridden  implemetation of draw item in list inherited 
    /// from ListBox, which allow to show
    /// colors and custom colors names.
    /// </summary>
    /// <param name="e">Event with params for redrawing.</param>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      // e.Index is -1 when the list is empty or painting has no item, so drawing is skipped in
      // that case.
      base.OnDrawItem(e);
      if (Items.Count > 0 && e.Index > -1)
      {
        e.DrawBackground();
        // The swatch width is ItemHeight times 3 divided by 2 using integer maths; with an item
        // height of 13 that gives 19 pixels wide, and the height is the row height less 5.
        Rectangle colorRect = new Rectangle(e.Bounds.Left
                                            + m_SampleRectLeftMargin,
                                            e.Bounds.Top
                                            + m_SampleRectTopMargin,
                                            ItemHeight
                                            * m_SampleRectLeftMargin
                                            / m_SampleRectTopMargin,
                                            e.Bounds.Height
                                            - m_SampleRectHeightReduction);

        // Every entry must be a ColorListItem; any other object added to Items makes this cast
        // throw while painting.
        ColorListItem listItem = (ColorListItem)Items[e.Index];
        using (Brush itemColorBrush = new SolidBrush(listItem.Color))
        {
          e.Graphics.FillRectangle(itemColorBrush, colorRect);
        };
        // The outline is drawn only for unselected rows, so a selected swatch sits directly on the
        // highlight colour.
        if (DrawItemState.Selected != (e.State & DrawItemState.Selected))
        {
          using (Pen colorRectPen = new Pen(e.ForeColor))
          {
            e.Graphics.DrawRectangle(colorRectPen, colorRect);
          }
        }

        // e.ForeColor follows the selection state, so the caption stays readable on the highlight
        // background.
        using (Brush itemTextBrush = new SolidBrush(e.ForeColor))
        {
          e.Graphics.DrawString(listItem.Text,
                                Font,
                                itemTextBrush,
                                colorRect.Right + m_ItemTextLeftMargin,
                                e.Bounds.Top);
        }

        // The extent only grows as rows are painted, so long captions widen the scroll range only
        // after they have been drawn once; the text margin and left margin are not included in the
        // width.
        if (HorizontalScrollbar)
        {
          int itemWidth = e.Graphics.MeasureString(listItem.Text,
                                                   Font).ToSize().Width
                          + colorRect.Width;
          if (itemWidth > HorizontalExtent)
          {
            HorizontalExtent = itemWidth;
          }
        }
        e.DrawFocusRectangle();
      }
    }
    #endregion
    #region IControlCmSerializable Members
    /// <summary>
    /// Gets unique identifier for IControlCmSerializable interface.
    /// </summary>
    protected virtual string SerializationId
    {
      // This string identifies the control to the serialization layer, so changing it breaks
      // reading of stored layouts.
      get { return "ColorListBox"; }
    }
    /// <summary>
    /// Gets unique identifier for IControlCmSerializable interface.
    /// </summary>
    string IControlCmSerializable.SerializationId
    {
      get { return SerializationId; }
    }
    #endregion
    #region IHostableControl Members
    /// <summary>
    /// Gets or sets a wrapper for a designer host.
    /// A return value can be the null reference,
    /// if a real designer host does not exist.
    /// </summary>
    protected IDesignerHost DesignerHost
    {
      // May be null when no real designer host exists.
      get { return m_DesignerHost.Host; }
      set { m_DesignerHost.Host = value;}
    }
   /// <summary>
    /// Gets or sets a wrapper for a designer host.
    /// A return value can be the null reference,
    /// if a real designer host does not exist.
    /// </summary>
    IDesignerHost IHostableControl.DesignerHost
    {
      get { return DesignerHost; }
      set { DesignerHost = value; }
    }
    #endregion
    #region ICmSerializable Members
    /// <summary>
    /// Reads the object's current state from the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    void ICmSerializable.ReadFrom(ICmSerializationSource source)
    {
      // Only the standard control properties are stored; the items and their colors are not
      // written or read here.
      ControlSerializationHelper.ReadStandardControlProperties(this, source);
    }
    /// <summary>
    /// Writes the object's current state to the specified target.
    /// </summary>
    /// <param name="target">The target.</param>
    void ICmSerializable.WriteTo(ICmSerializationTarget target)
    {
      ControlSerializationHelper.WriteStandardControlProperties(this, target);
    }
    #endregion
    #region ICmExtensibleDataObject Members
    /// <summary>
    /// Gets or sets the structure that holds extra data.
    /// </summary>
    CmExtensionDataObject ICmExtensibleDataObject.ExtensionData
    {
      get { return m_ExtensionData; }
      set { m_ExtensionData = value; }
    }
    #endregion
    #region IPropertyFilter Members
    /// <summary>
    /// Get reference to a <see cref="ControlPropertyFilter">Control Property Filter</see>.
    /// </summary>
    protected virtual ControlPropertyFilter PropertyFilter
    {
      get { return m_PropertyFilter; }
    }
    /// <summary>
    /// Gets reference to a IPropertyFilter interface implementing object.
    /// Returned object cannot be the null reference.
    /// </summary>
    object IPropertyFilter.PropertyFilter
    {
      get { return PropertyFilter; }
    }
    #endregion
  }
}
