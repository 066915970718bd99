using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Mivotor.Common.Controls
{
   /// <summary>
   /// Property-grid editor that edits an enum value through a FlaggedEnumComboBox shown as a
   /// drop-down.
   /// </summary>
   public class FlaggedEnumTypeEditor : UITypeEditor
   {
   /// <summary>
   /// Returns the editor style.
   /// </summary>
   /// <param name="context"></param>
   /// <returns>The drop down style</returns>
   public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
      {
      return UITypeEditorEditStyle.DropDown;
      }

   /// <summary>
   /// Overidden method to return the edited enum value.
   /// </summary>
   /// <param name="context"></param>
   /// <param name="provider"></param>
   /// <param name="value"></param>
   /// <returns></returns>
   public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
      {
      // Make sure parameters are valid
      if (context != null && provider != null)
         {
         // Get the external dialogs editor service
         IWindowsFormsEditorService es = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );

         // Make sure we got the service
         if (es != null)
            {
            using (FlaggedEnumComboBox comboBox = new FlaggedEnumComboBox())
               {
               // Set the edit service
               comboBox.EditorService = es;

               comboBox.DropDownHeight = 64;

               // Requires a non-null value: its runtime type chooses which enum the combo lists.
               comboBox.EnumType = value.GetType();
               comboBox.SelectedEnumValue = value as Enum;

               // Show the Dropdown
               es.DropDownControl( comboBox );

               // update the selected value.
               return comboBox.SelectedEnumValue;
               }
            }
         }


      // Without a context, provider or editor service, the base editor returns the value
      // unchanged.
      return base.EditValue( context, provider, value );
      }
   }
}
