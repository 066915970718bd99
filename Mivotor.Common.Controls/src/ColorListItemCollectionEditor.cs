using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
  /// <summary>
  /// Represents the editor type for color items list editing.
  /// </summary>
  [Serializable]
  [CLSCompliant(true)]
  public class ColorListItemCollectionEditor : CollectionEditor
  {
    /// <summary>
    /// Initializes a new instance of the ColorListItemCollectionEditor class
    /// </summary>
    public ColorListItemCollectionEditor() : 
      base( typeof( ListBox.ObjectCollection ) )
    {
    }
    /// <summary>
    /// Generates the type of item of the collection which edits or displays.
    /// </summary>
    /// <returns>The type of the collection item</returns>
    protected override Type CreateCollectionItemType()
    {
      // New entries created in the editor are ColorListItem objects, which OnDrawItem requires.
      return typeof(ColorListItem);
    }
  }
}
