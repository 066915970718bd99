using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.Design;
using Syncfusion.Drawing;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls.PlotControls
{
  /// <summary>
  /// Represents the Chromeleon version of the Office 2007 style ColorPicker.
  /// </summary>
  [Description("Represents the Chromeleon version of the Office 2007 Style ColorPicker.")]
  [ToolboxBitmap(typeof(ColorPickerUIAdv), "ToolboxIcons.ColorPickerUIAdv.bmp")]
  [Designer(typeof(ColorPickerUIAdvDesigner))]
  public class ChromeleonColorPicker : ColorPickerUIAdv
  {
    /// <summary>
    /// Stores the ShowColorToolTips property value.
    /// </summary>
    private bool m_ShowColorToolTips = true;

    /// <summary>
    /// Stores the Chromeleon6 Group color group.
    /// </summary>
    private ColorUIAdvGroup m_Chromeleon6Group;

    /// <summary>
    /// Stores the ToolTip (for display purposes).
    /// </summary>
    private ToolTip m_ToolTip;

    /// <summary>
    /// Stores the ToolTip text (for display purposes).
    /// </summary>
    private string m_ToolTipText = string.Empty;

    /// <summary>
    /// Gets the Chromeleon6 group.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Category("Groups")]
    [Description("Represent group of Chromeleon 6 colors.")]
    public ColorUIAdvGroup Chromeleon6Group
    {
      get
      {
        // Created lazily and then reused, so the same group instance is both added by the flags
        // constructor and returned to the designer.
        if (m_Chromeleon6Group == null)
          m_Chromeleon6Group = CreateCM6LegacyColorsGroup();
        return m_Chromeleon6Group;
      }
    }

    /// <summary>
    /// Gets or sets option to show tooltips when mouse hovers over color items.
    /// </summary>
    [Category("Behavior")]
    [Description("Gets or sets the option to show tooltips when mouse hovers over color items. Default value is black color.")]
    [DefaultValue(true)]
    public bool ShowColorToolTips
    {
      get
      {
        return m_ShowColorToolTips;
      }

      set
      {
        m_ShowColorToolTips = value;
      }
    }

    /// <summary>
    /// Gets the ToolTip (for display purposes).
    /// </summary>
    protected ToolTip ToolTip
    {
      get
      {
        if (m_ToolTip == null)
        {
          m_ToolTip = new ToolTip();
          // ShowAlways keeps the tooltip visible when the picker's window is not active, as
          // happens while it is shown as a drop-down.
          m_ToolTip.ShowAlways = true;
        }
        return m_ToolTip;
      }
    }

    /// <summary>
    /// Gets or sets the ToolTip text (for display purposes).
    /// </summary>
    protected string ToolTipText
    {
      get
      {
        return m_ToolTipText;
      }

      set
      {
        m_ToolTipText = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the ChromeleonColorPicker class.
    /// </summary>
    public ChromeleonColorPicker()
      : base()
    {
      // The value minus one is outside the named theme values and is set as given.
      Office2007Theme = (Office2007Theme)(-1);
      BorderStyle = BorderStyle.FixedSingle;
      // Captions are taken from resources so the picker follows the application's UI language.
      StateButton.Text = Resources.ColorPickerAutomatic;
      StandardGroup.Name = Resources.ColorPickerStandardColors;
      ThemeGroup.Name = Resources.ColorPickerThemeColors;
      MoreColorsButton.Text = Resources.ColorPickerMoreColors;
      RecentGroup.Name = Resources.ColorPickerRecentColors;
      // Note that the Chromeleon6 group will not be added here initially,
      // but rather in the Chromeleon6Group property and in constructor
      // with ChromeleonColorPickerGroups parameter (if necessary ).
    }

    /// <summary>
    /// Initializes a new instance of the ChromeleonColorPicker class 
    /// with specific color groups.
    /// </summary>
    /// <param name="availableGroups">groups of colors in the ColorPicker</param>
    public ChromeleonColorPicker(ChromeleonColorPickerGroups availableGroups)
      : this()
    {
      // The default groups are removed first so only the groups chosen by the flags remain, in
      // this fixed order regardless of flag order.
      Groups.Clear();
      if ((availableGroups & ChromeleonColorPickerGroups.Theme) != 0)
        Groups.Add(ThemeGroup);
      if ((availableGroups & ChromeleonColorPickerGroups.Standard) != 0)
        Groups.Add(StandardGroup);
      // Reading this property creates the Chromeleon 6 group on first use.
      if ((availableGroups & ChromeleonColorPickerGroups.Chromeleon6) != 0)
        Groups.Add(Chromeleon6Group);
      if ((availableGroups & ChromeleonColorPickerGroups.Recent) != 0)
        Groups.Add(RecentGroup);
    }

    /// <summary>
    /// Creates the Chromeleon 6 group.
    /// </summary>
    /// <returns>the <see cref="ColorUIAdvGroup"/> object which represents the group of Chromeleon 6 colors.</returns>
    private ColorUIAdvGroup CreateCM6LegacyColorsGroup()
    {
      ColorUIAdvGroup result = new ColorUIAdvGroup(this, 
          ColorUIAdvGroups.VscrollVisible | ColorUIAdvGroups.HideLine, 
          false, 
          true);
      result.Name = Resources.ColorPickerChromeleon6Colors;
      // Each column holds one main colour and four sub-colours, so the depth matches the four
      // sub-items added to every group item below.
      result.SubItemsDepth = 4;
      result.IsSubItemsVisible = true;
      GroupColorItem cat1Item = new GroupColorItem(result, Chromeleon6ColorConverter.Black);
      cat1Item.SubItems.Add(new ColorItem(cat1Item, Chromeleon6ColorConverter.DarkGray));
      cat1Item.SubItems.Add(new ColorItem(cat1Item, Chromeleon6ColorConverter.Gray));
      cat1Item.SubItems.Add(new ColorItem(cat1Item, Chromeleon6ColorConverter.MediumGray));
      cat1Item.SubItems.Add(new ColorItem(cat1Item, Chromeleon6ColorConverter.Silver));

      GroupColorItem cat2Item = new GroupColorItem(result, Chromeleon6ColorConverter.Brown);
      cat2Item.SubItems.Add(new ColorItem(cat2Item, Chromeleon6ColorConverter.Maroon));
      cat2Item.SubItems.Add(new ColorItem(cat2Item, Chromeleon6ColorConverter.Red));
      cat2Item.SubItems.Add(new ColorItem(cat2Item, Chromeleon6ColorConverter.LightRed));
      cat2Item.SubItems.Add(new ColorItem(cat2Item, Chromeleon6ColorConverter.Rose));

      GroupColorItem cat3Item = new GroupColorItem(result, Chromeleon6ColorConverter.Orange);
      cat3Item.SubItems.Add(new ColorItem(cat3Item, Chromeleon6ColorConverter.Gold));
      cat3Item.SubItems.Add(new ColorItem(cat3Item, Chromeleon6ColorConverter.Yellow));
      cat3Item.SubItems.Add(new ColorItem(cat3Item, Chromeleon6ColorConverter.LightYellow));
      cat3Item.SubItems.Add(new ColorItem(cat3Item, Chromeleon6ColorConverter.EggshellWhite));

      GroupColorItem cat4Item = new GroupColorItem(result, Chromeleon6ColorConverter.DarkGreen);
      cat4Item.SubItems.Add(new ColorItem(cat4Item, Chromeleon6ColorConverter.Green));
      cat4Item.SubItems.Add(new ColorItem(cat4Item, Chromeleon6ColorConverter.Lime));
      cat4Item.SubItems.Add(new ColorItem(cat4Item, Chromeleon6ColorConverter.GreenYellow));
      cat4Item.SubItems.Add(new ColorItem(cat4Item, Chromeleon6ColorConverter.LightGreen));

      GroupColorItem cat5Item = new GroupColorItem(result, Chromeleon6ColorConverter.Olive);
      cat5Item.SubItems.Add(new ColorItem(cat5Item, Chromeleon6ColorConverter.Teal));
      cat5Item.SubItems.Add(new ColorItem(cat5Item, Chromeleon6ColorConverter.DarkCyan));
      cat5Item.SubItems.Add(new ColorItem(cat5Item, Chromeleon6ColorConverter.Cyan));
      cat5Item.SubItems.Add(new ColorItem(cat5Item, Chromeleon6ColorConverter.LightCyan));

      GroupColorItem cat6Item = new GroupColorItem(result, Chromeleon6ColorConverter.Navy);
      cat6Item.SubItems.Add(new ColorItem(cat6Item, Chromeleon6ColorConverter.Blue));
      cat6Item.SubItems.Add(new ColorItem(cat6Item, Chromeleon6ColorConverter.LightBlue));
      cat6Item.SubItems.Add(new ColorItem(cat6Item, Chromeleon6ColorConverter.VeryLightBlue));
      cat6Item.SubItems.Add(new ColorItem(cat6Item, Chromeleon6ColorConverter.LightPurpleBlue));

      GroupColorItem cat7Item = new GroupColorItem(result, Chromeleon6ColorConverter.Purple);
      cat7Item.SubItems.Add(new ColorItem(cat7Item, Chromeleon6ColorConverter.RedPurple));
      cat7Item.SubItems.Add(new ColorItem(cat7Item, Chromeleon6ColorConverter.Magenta));
      cat7Item.SubItems.Add(new ColorItem(cat7Item, Chromeleon6ColorConverter.LightMagenta));
      cat7Item.SubItems.Add(new ColorItem(cat7Item, Chromeleon6ColorConverter.Lavender));

      GroupColorItem cat8Item = new GroupColorItem(result, Chromeleon6ColorConverter.White);
      cat8Item.SubItems.Add(new ColorItem(cat8Item, Chromeleon6ColorConverter.MediumGrayOS));
      cat8Item.SubItems.Add(new ColorItem(cat8Item, Chromeleon6ColorConverter.ArmyOlive));
      cat8Item.SubItems.Add(new ColorItem(cat8Item, Chromeleon6ColorConverter.PowderBlue));
      cat8Item.SubItems.Add(new ColorItem(cat8Item, Chromeleon6ColorConverter.Transparent));

      // The columns appear in the order they are added here.
      result.Items.Add(cat1Item);
      result.Items.Add(cat2Item);
      result.Items.Add(cat3Item);
      result.Items.Add(cat4Item);
      result.Items.Add(cat5Item);
      result.Items.Add(cat6Item);
      result.Items.Add(cat7Item);
      result.Items.Add(cat8Item);
      return result;
    }

    /// <summary>
    /// Updates the tooltip with the name of the highlighted color.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains the event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (ShowColorToolTips)
      {
          if (null != HighLightedItem)
          {
              Color color = HighLightedItem.Color;
              // The tooltip shows the localized name of the colour under the mouse; the true
              // argument is passed to the converter as given.
              ToolTipText = LocalizedChromeleonColorConverter.ColorToString(color, true);
          }
          else
          {
              ToolTipText = string.Empty;
          }

          // The tooltip is reset only when the text changes, because setting it on every mouse
          // move would restart its display and cause flicker.
          if (!string.Equals(ToolTipText, ToolTip.GetToolTip(this), StringComparison.CurrentCultureIgnoreCase))
          {
              ToolTip.SetToolTip(this, ToolTipText);
          }
      }
    }
  }
}
