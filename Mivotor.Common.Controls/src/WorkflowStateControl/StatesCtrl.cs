/*
 * Draws a horizontal workflow track: a filled circle at the left, a ringed circle at the right,
 * and the labels in Labels spaced evenly between them and joined by line segments.
 * OnPaintBackground draws the two ends, and OnPaint lays out and draws the labels, storing each
 * label's rectangle in m_LabelRects. OnMouseMove hit-tests those rectangles to set
 * m_HitTestItemIndex. When UseLinkedLabels is on, that index drives the underlined hover font and
 * the hand cursor, and OnMouseClick raises ItemClicked with it. Hit-testing therefore only works
 * after at least one paint has laid out the labels. The fonts are all derived from Font and
 * SelectedItemStyle by SetFonts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;

namespace Mivotor.Common.Controls.WorkflowStateControl
   {
   /// <summary>
   /// Carries the index of the clicked label and the mouse button that clicked it, as raised by
   /// StatesCtrl.ItemClicked.
   /// </summary>
   public class ItemClickedEventArgs : EventArgs
      {
      #region Public Constructor

      /// <summary>
      /// Create a new instance of the <see cref="ItemClickedEventArgs"/> class.
      /// </summary>
      public ItemClickedEventArgs( int itemIndex, MouseButtons button )
         {
         m_ItemIndex = itemIndex;
         m_Button = button;
         }

      #endregion

      #region Public Properties

      /// <summary>
      /// Get the index of the Item that was clicked.
      /// </summary>
      public int ItemIndex
         {
         get { return m_ItemIndex; }
         }


      /// <summary>
      /// Get the mouse button that triggered the event.
      /// </summary>
      public MouseButtons Button
         {
         get { return m_Button; }
         }
      #endregion

      #region Private members

      private MouseButtons m_Button;
      private int m_ItemIndex = -1;

      #endregion
      }

   public class StatesCtrl : Control
      {
      private bool m_UseLinkedLabels;
      private FontStyle m_SelectedItemStyle;
      private Font m_ItemFont;
      private Font m_SelectedItemFont;

      private Font m_ItemFontLinked;
      private Font m_SelectedItemFontLinked;

      private int m_LineWidth = 1;

      private Color m_LineColor = Color.Black;
      private Color m_EndsColor = Color.Black;
      private Color m_ItemColor = Color.Black;
      private Color m_SelectedItemColor = Color.Black;
      private int m_EndsRadius = 5;

      private List<string> m_Labels = new List<string>();
      /// <summary>
      /// -1 means no label is under the mouse; OnMouseMove writes it, and the painting code and
      /// OnMouseClick read it.
      /// </summary>
      private int m_HitTestItemIndex = -1;
      /// <summary>
      /// Filled in by DrawItems and set to null when there are no labels, so it only reflects the
      /// layout of the last paint.
      /// </summary>
      private Rectangle[] m_LabelRects;

      #region Public Constructor

      /// <summary>
      /// Create a new instance of the <see cref="StatesCtrl"/> class.
      /// </summary>
      public StatesCtrl()
         {
         // ResizeRedraw matters because every position in the layout is computed from the current
         // Width and Height.
         this.SetStyle(
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.UserPaint |
            ControlStyles.SupportsTransparentBackColor,
            true );

         // The derived fonts must exist before the first paint. m_SelectedItemStyle starts at its
         // default, Regular, so the selected font begins as plain as the others.
         SetFonts();
         }

      #endregion

      protected override void OnMouseLeave( EventArgs e )
         {
         base.OnMouseLeave( e );

         // Records whether a label was hovered before the index is cleared, so the control only
         // repaints when an underline has to be removed.
         bool linkStateChanged = m_HitTestItemIndex >= 0;

         this.m_HitTestItemIndex = -1;

         if (UseLinkedLabels)
            {
            // The index was just set to -1, so this always picks the default cursor.
            Cursor = m_HitTestItemIndex >= 0 ? Cursors.Hand : Cursors.Default;

            if (linkStateChanged)
               {
               Invalidate();
               }
            }
         }

      protected override void OnFontChanged( EventArgs e )
         {
         base.OnFontChanged( e );

         SetFonts();
         }

      protected override void OnMouseMove( MouseEventArgs e )
         {
         base.OnMouseMove( e );

         // There are no rectangles until DrawItems has run with at least one label, so before then
         // nothing can be hovered.
         if (m_LabelRects != null && m_LabelRects.Length > 0)
            {
            var oldIndex = m_HitTestItemIndex;

            // See if the user is over an item.
            m_HitTestItemIndex = -1;
            // The first rectangle that contains the point wins.
            for (int i = 0; i < m_LabelRects.Length; i++)
               {
               Rectangle rect = m_LabelRects[i];
               if (rect.Contains( e.Location ))
                  {
                  m_HitTestItemIndex = i;
                  break;
                  }
               }

            if (UseLinkedLabels)
               {
               Cursor = m_HitTestItemIndex >= 0 ? Cursors.Hand : Cursors.Default;
               // Repaints only when the hovered label changes, which moves the underline.
               if (m_HitTestItemIndex != oldIndex)
                  {
                  Invalidate();
                  }
               }
            }
         }

      protected override void OnMouseClick( MouseEventArgs e )
         {
         base.OnMouseClick( e );

         // Uses the index from the last mouse move. The bound check against m_Labels.Count guards
         // against a Labels list that was shortened without a repaint.
         if (m_HitTestItemIndex >= 0 && m_HitTestItemIndex < m_Labels.Count && UseLinkedLabels)
            {
            OnItemClicked( new ItemClickedEventArgs( m_HitTestItemIndex, e.Button ) );
            }
         }

      protected override void OnPaintBackground( PaintEventArgs e )
         {
         base.OnPaintBackground( e );

         Graphics g = e.Graphics;
         g.SmoothingMode = SmoothingMode.AntiAlias;

         // The full line is drawn here only when there are no labels; otherwise DrawItems draws
         // the segments between the labels.
         DrawStart( g );
         if (Labels.Count == 0)
            {
            DrawLine( g );
            }
         DrawEnd( g );
         }

      protected override void OnPaint( PaintEventArgs e )
         {
         base.OnPaint( e );

         Graphics g = e.Graphics;
         g.SmoothingMode = SmoothingMode.AntiAlias;
         // The labels and their connecting segments are drawn on top of the ends drawn in
         // OnPaintBackground.
         DrawItems( g );
         }

      /// <summary>
      /// Set the fonts.
      /// </summary>
      private void SetFonts()
         {
         // Builds four fonts: regular, selected, and an underlined version of each that is used
         // for the hovered label when UseLinkedLabels is set.
         m_ItemFont = new Font( Font, FontStyle.Regular );
         m_SelectedItemFont = new Font( Font, m_SelectedItemStyle );
         m_ItemFontLinked = new Font( Font, FontStyle.Underline );
         m_SelectedItemFontLinked = new Font( Font, m_SelectedItemStyle | FontStyle.Underline );
         }

      public event EventHandler<ItemClickedEventArgs> ItemClicked;

      protected virtual void OnItemClicked( ItemClickedEventArgs e )
         {
         // Copies the delegate to a local so that the null check and the call both see the same
         // handler list.
         EventHandler<ItemClickedEventArgs> handler = ItemClicked;
         if (handler != null)
            {
            handler( this, e );
            }
         }

      private void DrawStart( Graphics g )
         {
         Brush brush = new SolidBrush( m_EndsColor );
         int y = Height / 2;
         // A circle of diameter 2*radius touching x=0 and centred vertically; with Height 30 and
         // the default radius 5 it is (0,10,10,10).
         Rectangle rect = new Rectangle( 0, y - m_EndsRadius, m_EndsRadius * 2, m_EndsRadius * 2 );
         g.FillEllipse( brush, rect );
         }

      private void DrawLine( Graphics g )
         {
         Point start = new Point( m_EndsRadius * 2, Height / 2 );
         // Runs from the right edge of the start circle to the left edge of the end circle.
         Point end = new Point( Width - m_EndsRadius * 2 - m_LineWidth, Height / 2 );
         g.DrawLine( new Pen( m_LineColor, m_LineWidth ), start, end );
         }

      private void DrawEnd( Graphics g )
         {
         Brush brush = new SolidBrush( m_EndsColor );
         var innterRing = m_EndsRadius - 2;
         int y = Height / 2;
         // The outer ring stops LineWidth short of the right edge. With Width 200, radius 5 and
         // LineWidth 1, it is at x 189 with size 10 and centre 194. The inner disc, radius 3, is
         // at x 191 with width 6, so both share centre 194.
         var o = new Rectangle( Width - m_EndsRadius * 2 - m_LineWidth, y - m_EndsRadius, m_EndsRadius * 2, m_EndsRadius * 2 );
         var innerRect = new Rectangle( Width - m_EndsRadius - innterRing - m_LineWidth, y - innterRing, innterRing * 2, innterRing * 2 );
         g.DrawEllipse( new Pen( m_EndsColor, m_LineWidth ), o );
         g.FillEllipse( brush, innerRect );
         }

      private void DrawItems( Graphics g )
         {
         if (m_Labels.Count > 0)
            {
            #region Setup ...

            Font font = null;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            Brush backColorBrush = new SolidBrush( BackColor );


            // The usable width excludes both end circles (4*radius) and LineWidth; with Width 200,
            // radius 5 and LineWidth 1 it is 179.
            float pageWidth = Width - m_EndsRadius * 4 - m_LineWidth;
            float allTextWidth = this.CalculateTotalLabelStringSize();

            float totalWhiteSpace = pageWidth - allTextWidth;
            // Splits the free space into Count+1 equal gaps, one before each label and one after
            // the last. With 179 usable and labels 40 and 50 wide, the free space is 89 and each
            // gap about 29.67, so the first label starts at about 39.67.
            float labelWhiteSpace = totalWhiteSpace / (m_Labels.Count + 1);
            float x = labelWhiteSpace + m_EndsRadius * 2;

            Point start = new Point( m_EndsRadius * 2, Height / 2 );
            Point end = new Point( (int)x, Height / 2 );

            if (m_Labels.Count > 0)
               {
               // The rectangle array is reallocated only when the number of labels changes.
               if (m_LabelRects == null || m_Labels.Count != m_LabelRects.Length)
                  {
                  m_LabelRects = new Rectangle[m_Labels.Count];
                  }
               }
            #endregion

            for (int i = 0; i < m_Labels.Count; i++)
               {
               Color color = m_ItemColor;

               Brush brush = new SolidBrush( this.m_ItemColor );

               // The font choice must match CalculateTotalLabelStringSize, or the measured total
               // would differ from the widths actually drawn and the spacing would drift.
               if (m_SelectedIndex == i)
                  {
                  if (m_HitTestItemIndex == i && UseLinkedLabels)
                     font = m_SelectedItemFontLinked;
                  else
                     font = m_SelectedItemFont;

                  brush = new SolidBrush( SelectedItemColor );
                  color = SelectedItemColor;
                  }
               else
                  {
                  if (m_HitTestItemIndex == i && UseLinkedLabels)
                     font = m_ItemFontLinked;
                  else
                     font = m_ItemFont;
                  }

               Size size = TextRenderer.MeasureText( m_Labels[i], font );
               // Centres the label vertically using integer halves of the heights.
               var rectf = new RectangleF( x, (float)(Height / 2 - size.Height / 2), (float)size.Width, (float)size.Height );

               // Draw the background
               g.FillRectangle( backColorBrush, rectf );

               // measure and render marker lines
               var rect = new Rectangle( (int)rectf.X, (int)rectf.Y, (int)rectf.Width, (int)rectf.Height );
               // When the labels are wider than the usable space, the gaps are negative, no
               // connecting segments are drawn, and the labels crowd together and overlap.
               if (totalWhiteSpace > 0)
                  {
                  g.DrawLine( new Pen( m_LineColor, m_LineWidth ), start, end );
                  }

               // Draw the text 
               TextRenderer.DrawText( g, m_Labels[i], font, rect, color );

               // keep a rect around for hit tesing
               if (m_LabelRects != null && m_LabelRects.Length > i)
                  {
                  // These rectangles are what OnMouseMove hit-tests against.
                  m_LabelRects[i].X = rect.X;
                  m_LabelRects[i].Y = rect.Y;
                  m_LabelRects[i].Width = rect.Width;
                  m_LabelRects[i].Height = rect.Height;
                  }

               // Iterate whitepsace 
               start.X = end.X + (int)rectf.Width;
               // The next segment starts at this label's right edge. In the example, a 40-wide
               // label at 39.67 gives a segment start of 79, and the next label starts at 109.33.
               x += rectf.Width + labelWhiteSpace;
               end.X = (int)x;
               }


            // After the last label, x has advanced to 2*radius plus the usable width, which is the
            // left edge of the end ring, so this last segment meets it.
            if (totalWhiteSpace > 0)
               {
               g.DrawLine( new Pen( m_LineColor, m_LineWidth ), start, end );
               }
            }
         else
            {
            // Clearing these means later mouse moves and clicks find nothing to hit.
            m_LabelRects = null;
            m_HitTestItemIndex = -1;
            }
         }

      /// <summary>
      /// Sums the label widths using the same font choice per label as DrawItems.
      /// </summary>
      private float CalculateTotalLabelStringSize()
         {
         // work out cumulative size of all labels.
         float sizeOfLabels = 0;
         Font font = null;
         for (int i = 0; i < m_Labels.Count; i++)
            {
            if (m_SelectedIndex == i)
               {
               if (m_HitTestItemIndex == i && UseLinkedLabels)
                  font = m_SelectedItemFontLinked;
               else
                  font = m_SelectedItemFont;
               }
            else
               {
               if (m_HitTestItemIndex == i && UseLinkedLabels)
                  font = m_ItemFontLinked;
               else
                  font = m_ItemFont;
               }

            sizeOfLabels += TextRenderer.MeasureText( m_Labels[i], font ).Width;
            }
         return sizeOfLabels;
         }

      /// <summary>
      /// When this is false there is no hover underline, no hand cursor and no ItemClicked event;
      /// the control repaints only when the value actually changes.
      /// </summary>
      [Browsable( true )]
      public bool UseLinkedLabels
         {
         get { return m_UseLinkedLabels; }
         set
            {
            if (m_UseLinkedLabels != value)
               {
               m_UseLinkedLabels = value;
               Invalidate();
               }
            }
         }

      /// <summary>
      /// Returns the live list, and editing it does not trigger a repaint here.
      /// </summary>
      [Browsable( false )]
      [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
      public IList<String> Labels
         {
         get { return m_Labels; }
         }

      [Browsable( true )]
      public Color LineColor
         {
         get { return m_LineColor; }
         // Refresh repaints immediately, unlike the Invalidate used by the mouse handlers.
         set
            {
            m_LineColor = value;
            Refresh();
            }
         }

      [Browsable( true )]
      public Color EndsColor
         {
         get { return m_EndsColor; }
         set
            {
            m_EndsColor = value;
            Refresh();
            }
         }

      [Browsable( true )]
      public Color ItemColor
         {
         get { return m_ItemColor; }
         set
            {
            m_ItemColor = value;
            Refresh();
            }
         }

      /// <summary>
      /// This width is used both as the pen width and as the right-side offset of the end ring and
      /// the usable width.
      /// </summary>
      [Browsable( true )]
      public int LineWidth
         {
         get { return m_LineWidth; }
         set
            {
            m_LineWidth = value;
            Refresh();
            }
         }

      [Browsable( true )]
      public FontStyle SelectedItemStyle
         {
         get { return m_SelectedItemStyle; }
         set
            {
            // The selected fonts are derived from this style, so they are rebuilt before
            // repainting.
            m_SelectedItemStyle = value;
            SetFonts();
            Refresh();
            }
         }

      [Browsable( true )]
      public Color SelectedItemColor
         {
         get { return m_SelectedItemColor; }
         set
            {
            m_SelectedItemColor = value;
            Refresh();
            }
         }

      [Browsable( true )]
      public String SelectedItem
         {
         get
            {
            if (m_SelectedIndex >= 0 && m_SelectedIndex < m_Labels.Count)
               return m_Labels[m_SelectedIndex];
            return String.Empty;
            }
         set
            {
            // IndexOf picks the first match when labels are duplicated; a value not in the list
            // gives -1, which clears the selection.
            m_SelectedIndex = m_Labels.IndexOf( value );
            Refresh();
            }
         }

      /// <summary>
      /// -1 means nothing is selected; only the SelectedItem setter changes it.
      /// </summary>
      private int m_SelectedIndex = -1;
      }
   }
