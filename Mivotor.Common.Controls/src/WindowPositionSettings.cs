namespace Mivotor.Common.Controls
   {
   using System;
   using System.Drawing;
   using System.Windows.Forms;

   using Mivotor.Common.Serialization;

   /// <summary>
   /// Size and position data for a Window 
   /// </summary>
   [CmDataContract(ContractName="WindowPosition")]
   public class WindowPositionSettings
      {
      /// <summary>
      /// Gets or sets the window's location and size
      /// </summary>
      [CmDataMember( MemberName = "WindowBounds", IsRequired = false )]
      public Rectangle WindowBounds { get; set; }

      /// <summary>
      /// Gets or sets whether the window is maximized.
      /// </summary>
      [CmDataMember( MemberName = "IsMaximized", IsRequired = false )]
      public bool IsMaximized { get; set; }

      /// <summary>
      /// Gets or sets the window's initial size and position.
      /// </summary>
      /// <value>
      /// The window's initial size and position.
      /// </value>
      private Rectangle InitialBounds { get; set; }

      /// <summary>
      /// Applies the size and position to the <paramref name="form"/>.
      /// </summary>
      /// <param name="form"></param>
      public void ApplyTo( Form form )
         {
         if (form == null)
            {
            throw new ArgumentNullException( "form" );
            }

         // Assume user wants to leave form as is unless WindowBounds are explicity set.
         if (!WindowBounds.IsEmpty)
            {
            // Assume WindowBounds is in the same coordinate system initially
            Screen scrn = Screen.FromRectangle( WindowBounds );
            // An all-zero rectangle, as in a fresh instance, leaves the form where it is;
            // otherwise the saved bounds are fitted to the screen that holds most of them.
            Rectangle workingArea = scrn.WorkingArea;
            // Size is clamped first, then position, so the whole window fits: width 1200 at Left
            // 1000 on a 1920-wide area from 0 gives left = min(720, 1000) = 720.
            int width = Math.Min( WindowBounds.Width, workingArea.Width );
            int height = Math.Min( WindowBounds.Height, workingArea.Height );
            int left = Math.Min( workingArea.Right - width, Math.Max( WindowBounds.Left, workingArea.Left ) );
            int top = Math.Min( workingArea.Bottom - height, Math.Max( WindowBounds.Top, workingArea.Top ) );
            form.Bounds = new Rectangle( left, top, width, height );
            }
         if (IsMaximized)
            {
            form.WindowState = FormWindowState.Maximized;
            }

         // Store the starting size & position
         InitialBounds = form.Bounds;
         }

      /// <summary>
      /// Checks the <paramref name="form"/> for changes in size and position.
      /// </summary>
      /// <param name="form"></param>
      /// <returns><see langword="true"/> if changed, <see langword="false"/> otherwise.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="form"/> is <see langword="null"/>.</exception>
      public bool ReadFrom( Form form )
         {
         if (form == null)
            {
            throw new ArgumentNullException( "form" );
            }

         // Before ApplyTo, InitialBounds is empty, so any non-zero form size counts as a change.
         bool changed = false;

         // Check if form size or position changed
         if (InitialBounds != form.Bounds)
            {
            // A change of size or position is recorded in WindowBounds and counts as a change.
            WindowBounds = form.Bounds;
            changed = true;
            }

         // Check if maximized state changed
         bool isMaximized = form.WindowState == FormWindowState.Maximized;
         if (IsMaximized != isMaximized)
            {
            IsMaximized = isMaximized;
            changed = true;
            }

         return changed;
         }


      }
   }
