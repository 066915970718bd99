using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
   {
   /// <summary>
   /// The standard ToolStripComboxBox does not implement the IBindableComponent interface
   /// so it cannot participate in the DataBinding mechanism.
   /// This class fixes that, which allows it to be used in the settings editor and powertools.
   /// </summary>  
   public class BindableToolStripComboBox : ToolStripComboBox, IBindableComponent
      {
      #region IBindableComponent Members

      BindingContext m_BindingContext;
      ControlBindingsCollection m_DataBindings;

      /// <summary>
      /// Gets or sets the binding context.
      /// </summary>
      /// <value>The binding context.</value>
      [Browsable(false)]
      [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
      public BindingContext BindingContext
         {
         get
            {
            // Don't fubar if the binding context is null
            if (m_BindingContext == null)
               {
               // Created on first read, so the getter never returns null; setting null makes the
               // next read create a fresh, empty context.
               m_BindingContext = new BindingContext();
               }

            return m_BindingContext;
            }
         set
            {
            m_BindingContext = value;
            }
         }

      /// <summary>
      /// Gets the data bindings.
      /// </summary>
      /// <value>The data bindings.</value>
      public ControlBindingsCollection DataBindings
         {
         get
            {
            // Don't fubar if the data bindings are null
            if (m_DataBindings == null)
               {
               // Created on first read with this item as its owner, so bindings added here target
               // this item's properties.
               m_DataBindings = new ControlBindingsCollection( this );
               }

            return m_DataBindings;
            }
         }

      #endregion
      }
   }
