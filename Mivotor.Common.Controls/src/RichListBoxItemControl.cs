/*
 * Base class for small controls drawn inside a rich list box item. Subclasses supply their size
 * and DrawTo. The base holds the tooltip text and the enabled and hovered flags. It keeps a draw
 * rectangle that raises DrawRectangleChanged only when the value actually changes, and fill and
 * frame colour pairs for the disabled, enabled and hovered states. Protected helpers fill and
 * frame plain or rounded rectangles and skip any part whose colour equals Color.Transparent.
 */
using System;



using System.Windows.Forms;

using System.Drawing;

using System.Drawing.Drawing2D;











namespace Mivotor.Common.Controls {
  public abstract class RichListBoxItemControl : IRichListBoxItemControl {

  //------------------------------------------------------------------------------------------------

    public abstract int Height { get; set; }
  

  //------------------------------------------------------------------------------------------------

    public abstract int Width { get; set; }
  

  //------------------------------------------------------------------------------------------------

    public abstract int RelativeWidth { get; set; }
  
  
  
  //------------------------------------------------------------------------------------------------

    public abstract void DrawTo (Graphics graphics, int itemX, int itemY);


  //------------------------------------------------------------------------------------------------

    public string ToolTipText { 
      get { return m_ToolTipText; }
      set { m_ToolTipText = value; }
    }
  

  //------------------------------------------------------------------------------------------------

    public bool Enabled { 
      get { return m_Enabled; }
      set { m_Enabled = value; }
    }


  //------------------------------------------------------------------------------------------------

    public bool Hovered {
      get { return m_Hovered; }
      set { m_Hovered = value; }
    }

  //------------------------------------------------------------------------------------------------

    public Rectangle DrawRectangle { 
      get { return  m_ButtonRectangle; }
      set { 
        // Assigning an equal rectangle raises no event, so listeners only hear about real moves or
        // resizes.
        if (m_ButtonRectangle != value)
        {
          m_ButtonRectangle = value;
          OnDrawRectangleChanged(EventArgs.Empty);
        }
      }
    }

  //------------------------------------------------------------------------------------------------

    public Color BackgroundColorDisabled {
      get { return m_BackgroundColorDisabled; }
      set { m_BackgroundColorDisabled = value; }
    }


  //------------------------------------------------------------------------------------------------

    public Color FrameColorDisabled {
      get { return m_FrameColorDisabled; }
      set { m_FrameColorDisabled = value; }
    }


  //------------------------------------------------------------------------------------------------

    public Color BackgroundColorEnabled {
      get { return m_BackgroundColorEnabled; }
      set { m_BackgroundColorEnabled = value; }
    }


  //------------------------------------------------------------------------------------------------

    public Color FrameColorEnabled {
      get { return m_FrameColorEnabled; }
      set { m_FrameColorEnabled = value; }
    }


  //------------------------------------------------------------------------------------------------

    public Color BackgroundColorHovered {
      get { return m_BackgroundColorHovered; }
      set { m_BackgroundColorHovered = value; }
    }

  //------------------------------------------------------------------------------------------------

    public Color FrameColorHovered {
      get { return m_FrameColorHovered; }
      set { m_FrameColorHovered = value; }
    }


  //------------------------------------------------------------------------------------------------

    protected virtual void OnDrawRectangleChanged (EventArgs e) {
      if (m_DrawRectangleChanged != null) {
        m_DrawRectangleChanged (this, e);
      }
    }


  //------------------------------------------------------------------------------------------------

    public event EventHandler DrawRectangleChanged {

      add {
        // The explicit accessors forward to the private field event declared at the end of the
        // class.
        m_DrawRectangleChanged += value;
      }

      remove {
        m_DrawRectangleChanged -= value;
      }

    }

  //------------------------------------------------------------------------------------------------

    protected Rectangle ShiftedRectangle (Rectangle rect, int dx, int dy) {
      // Moves the rectangle and keeps its size. For example, (5,5,10,10) shifted by (20,30)
      // becomes (25,35,10,10).
      return new Rectangle (rect.Left + dx, rect.Top + dy, rect.Width, rect.Height);
    }


  //------------------------------------------------------------------------------------------------

    protected void DrawBackgroundRectangle (
        Graphics graphics,
        Rectangle rect,
        Color fillColor,
        Color frameColor) {


      // Color equality also compares how a colour was created. A fully transparent colour made
      // with FromArgb is not equal to Color.Transparent, so it would still be painted.
      if (fillColor != Color.Transparent) {

        using (Brush brush = new SolidBrush (fillColor)) {
          graphics.FillRectangle (brush, rect);
        }

      }


      if (frameColor != Color.Transparent) {

        // A pen of width 0 draws a one-pixel line. The border is one pixel smaller so its right
        // and bottom edges fall inside rect: a 20x10 rectangle is framed at x 0..19 and y 0..9.
        using (Pen pen = new Pen (frameColor, 0f)) {
          Rectangle borderRect = new Rectangle (rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
          graphics.DrawRectangle (pen, borderRect);
        }

      }



    }




  //------------------------------------------------------------------------------------------------

    protected void DrawRoundedBackgroundRectangle (
        Graphics graphics,
        Rectangle rect,
        int cornerRadius,
        Color fillColor,
        Color frameColor) {


      // Returns before building the path when neither the fill nor the frame would be drawn.
      if (fillColor == Color.Transparent && frameColor == Color.Transparent) {
        return;
      }

        
      using(GraphicsPath path = RoundRect(rect.X, rect.Y, rect.Width, rect.Height, cornerRadius, 1)) {

        if (fillColor != Color.Transparent) {

          using (Brush brush = new SolidBrush (fillColor)) {
            graphics.FillPath (brush, path);
          }

        }


        if (frameColor != Color.Transparent) {
          using (Pen pen = new Pen (frameColor, 0f)) {
            graphics.DrawPath (pen, path);
          }
        }

      }
        
       
    }


  //------------------------------------------------------------------------------------------------

    protected static GraphicsPath RoundRect (int x, int y, int width, int height, int radius, int lw) {
			// Places four quarter arcs of diameter 2 * radius in the corners, inset by lw on the
			// left, right and bottom and by 1 at the top. CloseFigure joins them with straight
			// edges. For example, x 0, y 0, width 40, height 20, radius 4 and lw 1 put the arcs at
			// (1,1), (31,1), (31,11) and (1,11), so the shape spans x 1..39 and y 1..19.
			GraphicsPath gp =new GraphicsPath();
			if (radius > 1) {
        int diameter = radius * 2;
				gp.AddArc(x+lw, y+1, diameter, diameter, 180, 90);
				gp.AddArc((x+(width-diameter)-lw), y+1, diameter, diameter, 270, 90);
				gp.AddArc((x+(width-diameter)-lw), (y+(height-diameter)-lw), diameter, diameter, 360, 90);
				gp.AddArc(x+lw, ((y+(height-diameter))-lw), diameter, diameter, 90, 90);
			}else{
				// A radius of 1 or less gives a plain rectangle. It starts one pixel down, with
				// width and height each reduced by lw.
				gp.AddRectangle(new Rectangle(x, y+1, width-lw, height-lw));
			}
			gp.CloseFigure();
			return gp;
		}


  //------------------------------------------------------------------------------------------------

    private bool m_Enabled = true;
    private string m_ToolTipText;
    private bool m_Hovered;

    private Rectangle m_ButtonRectangle;

    /// <summary>
    /// All the colours start as Color.Transparent, so the drawing helpers paint nothing until a
    /// subclass or caller sets them.
    /// </summary>
    private Color m_BackgroundColorDisabled = Color.Transparent;
    private Color m_FrameColorDisabled = Color.Transparent;

    private Color m_BackgroundColorEnabled = Color.Transparent;
    private Color m_FrameColorEnabled = Color.Transparent;

    private Color m_BackgroundColorHovered = Color.Transparent;
    private Color m_FrameColorHovered = Color.Transparent;

    private event EventHandler m_DrawRectangleChanged;

  
  
  }


}
