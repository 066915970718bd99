using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;



namespace Mivotor.Common.Controls
   {
   /// <summary>
   /// Type editor for the STring collection
   /// </summary>
   public class StringCollectionTypeEditor : UITypeEditor
      {
      #region Overrides of UITypeEditor

      /// <summary>
      /// Rreturns a modal style editor.
      /// </summary>
      /// <param name="context"></param>
      /// <returns></returns>
      public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
         {
         // Modal style gives the property grid an ellipsis button that opens the dialog below.
         return UITypeEditorEditStyle.Modal;
         }

      /// <summary>
      /// Edits the value.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <param name="provider">The provider.</param>
      /// <param name="value">The value.</param>
      /// <returns></returns>
      public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
         {
         // Try to get the service from the provider.
         var service = provider != null ? provider.GetService( typeof( IWindowsFormsEditorService ) ) as IWindowsFormsEditorService : null;
         
         // If the service was obtained, create the editor form.
         if (service != null)
            {
            using( var form = new StringCollectionEditor() )
               {
               // Server the collection value to the form.
               if (value != null)
                  {
                  // A value that is not an IList<string> hands null to the form.
                  var itms = value as IList<string>;
                  form.Items = itms;
                  }

               // Show the editor as a dialog.
               form.ShowDialog();

               // If the user accepts.
               if (form.DialogResult == DialogResult.OK)
                  {
                  // Get the items and try to set the value of the property.
                  value = form.Items;
                  }
               }

            // A cancelled dialog returns the incoming value, so the property is left as it was.
            return value;
            }

         // With no editor service the result is null, not the incoming value.
         return null;
         }

      #endregion
      }
   }
