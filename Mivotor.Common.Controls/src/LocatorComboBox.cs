/*
 * Owner-drawn combo box that draws each item of type T as a small picture of rectangles followed
 * by its text. The Locator delegate maps an item to its rectangles. OnDrawItem scales them so the
 * first fits the item height, outlines them with the first, intermediate and last pens, and shifts
 * the text right by the widest scaled rectangle. The default locator returns a shared empty list,
 * so items then show text only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Mivotor.Common.Controls
{
    public class LocatorComboBox<T> : ComboBox
    {
        #region Static properties

        /// <summary>
        /// Static, so it is shared by every instance of the same LocatorComboBox&lt;T&gt;. Nothing
        /// in this class adds to it, so the default locator yields no rectangles.
        /// </summary>
        private static List<Rectangle> m_Rectangles = new List<Rectangle>();
        /// <summary>
        /// Used both as the item height and as the starting collapsed height.
        /// </summary>
        private static int m_DefaultItemHeight = 32;
        /// <summary>
        /// Subtracted from the item height when scaling, so with 32 the first rectangle is scaled
        /// to 30 pixels high.
        /// </summary>
        private static int m_DefaultRectangleMargin = 2;
        private static Pen m_DefaultFirstPen = Pens.Black;
        private static Pen m_DefaultLastPen = Pens.Blue;
        private static Pen m_DefaultIntermediatePen = Pens.Cyan;

        #endregion

        #region Data members

        private Pen m_FirstPen;
        private Pen m_LastPen;
        private Pen m_IntermediatePen;
        private Func<T, IEnumerable<Rectangle>> m_Locator;
        private bool m_Disposed;

        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<T, IEnumerable<Rectangle>> Locator
        {
            [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
            get
            {
                if (m_Locator == null)
                {
                    // Assigning null falls back to the empty default on the next read, so
                    // OnDrawItem can call Locator without a null check.
                    m_Locator = delegate(T t) { return m_Rectangles; };
                }
                return m_Locator;
            }
            set { m_Locator = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public Pen FirstPen
        {
            
            get
            {
                // The same fallback applies to all three pens: setting null restores the shared
                // system pen on the next read.
                if (m_FirstPen == null)
                {
                    m_FirstPen = m_DefaultFirstPen;
                }
                return m_FirstPen;
            }
            set { m_FirstPen = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public Pen LastPen
        {
            get
            {
                if (m_LastPen == null)
                {
                    m_LastPen = m_DefaultLastPen;
                }
                return m_LastPen;
            }
            set { m_LastPen = value; }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public Pen IntermediatePen
        {
            get
            {
                if (m_IntermediatePen == null)
                {
                    m_IntermediatePen = m_DefaultIntermediatePen;
                }
                return m_IntermediatePen;
            }
            set { m_IntermediatePen = value; }
        }

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public LocatorComboBox()
            : this(t => m_Rectangles)
        {

        }

        /// <summary>
        /// Remembers the latest selected index and the height while the list is closed;
        /// OnSizeChanged updates the height only when DroppedDown is false.
        /// </summary>
        int m_ActualSelectedIndex = -1;
        int m_CollapsedHeight = m_DefaultItemHeight;

        [SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults")]
        public LocatorComboBox(Func<T, IEnumerable<Rectangle>> locator)
        {
            Locator = locator;

            this.DoubleBuffered = true;
            // OwnerDrawFixed makes OnDrawItem run for every item at the fixed ItemHeight.
            DrawMode = DrawMode.OwnerDrawFixed;
            SetStyle(ControlStyles.StandardClick, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.ItemHeight = m_DefaultItemHeight;
        }

        #endregion

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            if (m_ActualSelectedIndex != this.SelectedIndex)
            {
                m_ActualSelectedIndex = this.SelectedIndex;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (!DroppedDown)
            {
                m_CollapsedHeight = this.Height;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (-1 == e.Index)
            {
                // An index of -1 means there is no item to draw.
                return;//checked combo item is not created till end of create items function.
            }
            // ComboBoxEdit marks drawing in the closed edit area. There the background is not
            // filled and the text uses WindowText.
            bool isComboEdit = 0 != (e.State & DrawItemState.ComboBoxEdit);

            int maxWidth = 0;

            if (!isComboEdit)
            {
                using (SolidBrush background = new SolidBrush(e.BackColor))
                {
                    e.Graphics.FillRectangle(background, e.Bounds);
                }
            }
            // Items must hold T; any other item type makes this cast throw InvalidCastException.
            var rects = Locator((T)Items[e.Index]).ToArray();
            if (rects.Length > 0)
            {
                var firstRect = rects.First();
                if (firstRect.Height > 0)
                {
                    // Example: ItemHeight 32, margin 2, first rectangle 60 high gives a factor of
                    // 0.5, so a rectangle 120 by 60 becomes about 60 by 30.
                    float scaleFactor = (float)(ItemHeight - m_DefaultRectangleMargin) / rects.First().Height;
                    // The scale is applied only to get its matrix. The corner points are
                    // transformed with that matrix, then ResetTransform clears it so the drawing
                    // below uses device pixels.
                    e.Graphics.ScaleTransform(scaleFactor, scaleFactor);
                    var pts=rects.SelectMany(
                        rect => new[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Bottom) } 
                        ).ToArray();
                    e.Graphics.Transform.TransformPoints(pts);
                    e.Graphics.ResetTransform();
                    List<Rectangle> rectangles = new List<Rectangle>();
                    // Corners come in top-left and bottom-right pairs, which rebuild each
                    // rectangle before it is moved into the item bounds.
                    for (int i = 0; i < pts.Length - 1; i += 2)
                    {
                        Point tl = pts[i];
                        Point br = pts[i + 1];
                        Rectangle rect = new Rectangle(tl.X, tl.Y, br.X - tl.X, br.Y - tl.Y);
                        rect.Offset(e.Bounds.Left, e.Bounds.Top);
                        EnsureRectVisible(ref rect);
                        rectangles.Add(rect);
                    }
                    var first = rectangles.First();
                    e.Graphics.DrawRectangle(FirstPen, first);
                    // With one rectangle, Take gets a negative count and yields nothing; first and
                    // last are then the same rectangle, drawn twice with LastPen on top. With two
                    // rectangles there are no intermediates.
                    foreach (var rect in rectangles.Skip(1).Take(rectangles.Count - 2))
                    {
                        e.Graphics.DrawRectangle(IntermediatePen, rect);
                    }
                    var last = rectangles.Last();
                    e.Graphics.DrawRectangle(LastPen, last);
                    // The widest scaled rectangle sets how far the text is pushed right.
                    maxWidth = rectangles.Max(rect => rect.Width);
                }
            }

            using (var brush = new SolidBrush(e.ForeColor))
            {
                // The text is centred vertically by integer division. Example: ItemHeight 32 and
                // font height 13 place it 9 pixels down.
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, isComboEdit ? SystemBrushes.WindowText : brush,
                    e.Bounds.Left + maxWidth + Margin.Left
                    , e.Bounds.Top + (ItemHeight-e.Font.Height)/2);
            }
        }

        private void EnsureRectVisible(ref Rectangle rect)
        {
            if (rect.Width == 0)
            {
                // Inflate grows the rectangle on both sides, so a width of 0 becomes 2 and a
                // degenerate rectangle still shows as a line.
                rect.Inflate(1, 0);
            }

            if (rect.Height == 0)
            {
                rect.Inflate(0, 1);
            }
        }

        #region Destructors

        [SuppressMessage("Microsoft.Design", "CA1031")]
        [SuppressMessage("Microsoft.Design", "CA1063")]//need disposable pattern
        [SuppressMessage("Microsoft.Usage", "CA1816")]
        protected override void Dispose(bool disposing)
        {
            // The flag stops the item list from being cleared twice. base.Dispose sits in finally
            // so it runs even if clearing throws.
            try
            {
                if (!m_Disposed)
                {
                    if (disposing)
                    {
                        // Get rid of any managed resources
                        Items.Clear();
                    }
                }
                m_Disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1816")]
        ~LocatorComboBox()
        {
            // A finalizer pass uses disposing false, which skips Items.Clear.
            Dispose(false);
        }

        protected void CheckDisposed()
        {
            // Derived code can call this to refuse use after disposal.
            if (m_Disposed)
            {
                throw new ObjectDisposedException(this.ToString());
            }
        }

        #endregion

    }
}
