using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Forms.VisualStyles;

namespace Mivotor.Common.Controls
{
      /// <summary>
      /// Adds radio button behavior to ToolStripMenuItems
      /// </summary>
      [ComVisible( false )]
      public class ToolStripRadioButtonMenuItem : ToolStripMenuItem
         {
         #region Constructors

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         public ToolStripRadioButtonMenuItem()
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         public ToolStripRadioButtonMenuItem( string text ) : base( text, null, (EventHandler)null )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="image"></param>
         public ToolStripRadioButtonMenuItem( Image image ) : base( null, image, (EventHandler)null )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         /// <param name="image"></param>
         public ToolStripRadioButtonMenuItem( string text, Image image ) : base( text, image, (EventHandler)null )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         /// <param name="image"></param>
         /// <param name="onClick"></param>
         public ToolStripRadioButtonMenuItem( string text, Image image, EventHandler onClick ) : base( text, image, onClick )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         /// <param name="image"></param>
         /// <param name="onClick"></param>
         /// <param name="name"></param>
         public ToolStripRadioButtonMenuItem( string text, Image image, EventHandler onClick, string name )
            : base( text, image, onClick, name )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         /// <param name="image"></param>
         /// <param name="dropDownItems"></param>
         public ToolStripRadioButtonMenuItem( string text, Image image, params ToolStripItem[] dropDownItems )
            : base( text, image, dropDownItems )
            {
            Initialize();
            }

         /// <summary>
         /// Creates new ToolStripRadioButtonMenuItem
         /// </summary>
         /// <param name="text"></param>
         /// <param name="image"></param>
         /// <param name="onClick"></param>
         /// <param name="shortcutKeys"></param>
         public ToolStripRadioButtonMenuItem( string text, Image image, EventHandler onClick, Keys shortcutKeys )
            : base( text, image, onClick )
            {
            Initialize();
            ShortcutKeys = shortcutKeys;
            }

         /// <summary>
         /// Initializes the state of the menu.
         /// </summary>
         private void Initialize()
            {
            // The base toggles Checked on click, which raises OnCheckedChanged and clears the
            // siblings; OnClick blocks the toggle once this item is checked.
            CheckOnClick = true;
            }

         #endregion

         #region Overrides of ToolStripItem

         /// <summary>
         /// Handler called when CheckedChanged event is fired
         /// </summary>
         /// <param name="e"></param>
         protected override void OnCheckedChanged( EventArgs e )
            {
            // Call base method
            base.OnCheckedChanged( e );

            // Do nothing unless menu item is checked and placed on a strip
            if (!Checked || Parent == null)
               {
               return;
               }

            // Uncheck all other ToolStripRadioButtonMenuItems in the Owner's Items collection
            foreach(ToolStripItem item in Parent.Items)
               {
               // Items of other types on the same strip are skipped, so ordinary check items keep
               // their own state.
               ToolStripRadioButtonMenuItem radioItem = item as ToolStripRadioButtonMenuItem;

               // Don't uncheck oneself, only uncheck other ToolStripRadioButtonMenuItems
               if (radioItem == null || radioItem == this || !radioItem.Checked)
                  {
                  continue;
                  }

               // Uncheck item and return
               radioItem.Checked = false;
               // Stops at the first checked sibling; the group stays single-choice as long as
               // every check goes through this handler.
               return;
               }
            }

         /// <summary>
         /// Check control in response to click without allowing uncheck.
         /// </summary>
         /// <param name="e"></param>
         protected override void OnClick( EventArgs e )
            {
            // Select but do not deselect on click
            if (Checked)
               {
               // Returning before base.OnClick skips both the click handlers and the CheckOnClick
               // toggle, so a checked item is only cleared by checking a sibling or setting
               // Checked in code.
               return;
               }

            // Call base method
            base.OnClick( e );
            }

         /// <summary>
         /// Paints the radio button mark.
         /// </summary>
         /// <param name="e">Painting event args</param>
         protected override void OnPaint( PaintEventArgs e )
            {
            // Call base method
            base.OnPaint( e );

            // Don't paint if image exists
            if (Image != null)
               {
               // An item with an image shows the image in place of the radio glyph.
               return;
               }

            var rect = ContentRectangle;
            // Centres the glyph vertically: a content height of 22 and a glyph height of 13 give
            // (22 - 13) / 2 = 4 with integer division.
            int fudge = (rect.Height - RadioButtonRenderer.GetGlyphSize( e.Graphics, ButtonState ).Height)/2;
            var location = ContentRectangle.Location;
            // The glyph sits 4 pixels in from the content's left edge.
            Point p = new Point( location.X + 4, ContentRectangle.Location.Y + fudge );

            // Fill ellipse behind marker
            if (Checked && RadioButtonRenderer.IsBackgroundPartiallyTransparent( ButtonState ))
               {
               var sz = RadioButtonRenderer.GetGlyphSize( e.Graphics, ButtonState );
               // One pixel smaller each way, so the filled disc stays inside the drawn glyph.
               sz.Height -= 1;
               sz.Width -= 1;
               var markerRect = new Rectangle( p, sz );

               // Only filled when checked and the themed glyph background is partly transparent,
               // so the menu background does not show through the mark.
               e.Graphics.FillEllipse( SystemBrushes.Control, markerRect );
               }

            // Draw marker around checkbox
            RadioButtonRenderer.DrawRadioButton( e.Graphics, p, ButtonState );
            }

         /// <summary>
         /// Both flags feed ButtonState, which picks the themed glyph drawn in OnPaint.
         /// </summary>
         private bool m_MouseHoverState = false;
         private bool m_MouseDownState = false;

         /// <summary>
         /// Turn on hover state when mouse enters
         /// </summary>
         /// <param name="e"></param>
         protected override void OnMouseEnter( EventArgs e )
            {
            m_MouseHoverState = true;
            Invalidate();
            base.OnMouseEnter( e );
            }

         /// <summary>
         /// Turn off hover state when mouse leaves
         /// </summary>
         /// <param name="e"></param>
         protected override void OnMouseLeave( EventArgs e )
            {
            m_MouseHoverState = false;
            base.OnMouseLeave( e );
            }

         /// <summary>
         /// Turn on mouse down state
         /// </summary>
         /// <param name="e"></param>
         protected override void OnMouseDown( MouseEventArgs e )
            {
            m_MouseDownState = true;
            Invalidate();
            base.OnMouseDown( e );
            }

         /// <summary>
         /// Turn off mouse down state
         /// </summary>
         /// <param name="e"></param>
         protected override void OnMouseUp( MouseEventArgs e )
            {
            m_MouseDownState = false;
            base.OnMouseUp( e );
            }
         
         /// <summary>
         /// Determines the RadioButton state for Visual State
         /// </summary>
         private RadioButtonState ButtonState
            {
            get
               {
               var buttonState = RadioButtonState.UncheckedNormal;

               // Pressed wins over hover and hover over plain checked; a disabled item ignores
               // both mouse flags.
               if (Enabled)
                  {
                  if (m_MouseDownState)
                     {
                     if (Checked)
                        {
                        buttonState = RadioButtonState.CheckedPressed;
                        }
                     else
                        {
                        buttonState = RadioButtonState.UncheckedPressed;
                        }
                     }
                  else if (m_MouseHoverState)
                     {
                     if (Checked)
                        {
                        buttonState = RadioButtonState.CheckedHot;
                        }
                     else
                        {
                        buttonState = RadioButtonState.UncheckedHot;
                        }
                     }
                  else if (Checked)
                     {
                     buttonState = RadioButtonState.CheckedNormal;
                     }
                  }
               else
                  {
                  if (Checked)
                     {
                     buttonState = RadioButtonState.CheckedDisabled;
                     }
                  else
                     {
                     buttonState = RadioButtonState.UncheckedDisabled;
                     }
                  }

               return buttonState;
               }
            }

         /// <summary>
         /// Gets or sets a value indicating whether this item is enabled.
         /// </summary>
         /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
         public override bool Enabled
            {
            // Under an owner that has CheckOnClick, this item reads as enabled only while the
            // owner is checked, so unchecking the parent switches the whole group off.
            get
               {
               // Get the ownder menuitem
               var mItem = OwnerItem as ToolStripMenuItem;

               // regular logic if !CheckOnClick or in design mode
               if (DesignMode || mItem == null || !mItem.CheckOnClick)
                  {
                  return base.Enabled;
                  }

               // return checked state if CheckOnClick
               return base.Enabled && mItem.Checked;
               }
            // Only the base value is stored; the getter can still report false while the owner is
            // unchecked.
            set
               {
               // Set the value
               base.Enabled = value;
               }
            }


         /// <summary>
         /// Ownder changed handler.
         /// </summary>
         /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
         protected override void OnOwnerChanged( EventArgs e )
            {
            // WiringUp CheckedChanged to invalidate on state change.
            var ownerItem = OwnerItem as ToolStripMenuItem;
            if (ownerItem != null)
               {
               if (ownerItem.CheckOnClick)
                  {
                  // The owner's check state drives Enabled, so its changes must repaint this item;
                  // owners without CheckOnClick are not watched.
                  ownerItem.CheckedChanged += OnCheckedChanged;
                  }
               }
            base.OnOwnerChanged( e );
            }

         /// <summary>
         /// Handles the CheckedChanged event of the OwnerItem.
         /// Invalidates on so that the DisplayStyle change will be rendered properly
         /// </summary>
         /// <param name="sender">The source of the event.</param>
         /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
         private void OnCheckedChanged( object sender, EventArgs e )
            {
            // force redraw so display state is updated (on uncheck);
            Invalidate();
            }

         #endregion
         }
}
