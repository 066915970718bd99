using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Copies every drawing argument of the original event and replaces only the fore colour, so
    /// the base draws highlighted rows in that colour.
    /// </summary>
    public class CustomDrawItemEventArgs : DrawItemEventArgs
    {
        public CustomDrawItemEventArgs(Color foreColor, DrawItemEventArgs args)
            : base(args.Graphics, args.Font, args.Bounds, args.Index, args.State, foreColor, args.BackColor)
        {
        }
    }

    public class HighlightedCheckedListBox : System.Windows.Forms.CheckedListBox
    {
        private IList<int> m_HighlightedItems = new List<int>();
        private Color m_HighlightColor = Color.Tomato;
        
        private bool m_IgnoreCheck = false;
        
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            DrawItemEventArgs args = e;
            // Highlighting follows item indexes, so inserting or removing items shifts which rows
            // are coloured.
            if (m_HighlightedItems.Contains(e.Index))
            {
                args = new CustomDrawItemEventArgs(m_HighlightColor, e);
            }
            base.OnDrawItem(args);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared after the base has handled the release, where Mono toggles the check, so the
            // flag set by a press never outlives that click.
            base.OnMouseUp(e);
            m_IgnoreCheck = false;
        }

        protected override void WndProc(ref Message m)
        {
            // WM_LBUTTONDOWN: with CheckOnClick, a press right of the check box width marks the
            // check change of this click to be ignored, so only the box toggles.
            if (m.Msg == 0x0201 && this.CheckOnClick)
            {
                m_IgnoreCheck = (short)((long)m.LParam & 0xFFFF) > SystemInformation.MenuCheckSize.Width;
            }
            base.WndProc(ref m);
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (CheckOnClick == true && m_IgnoreCheck == true)
            {
                // Keeping the current value cancels the toggle without raising ItemCheck to
                // listeners.
                ice.NewValue = ice.CurrentValue;
            }
            else
            {
                base.OnItemCheck(ice);
            }
        }

        /// <summary>
        /// Callers add or remove indexes directly; the list is not cleared when items change.
        /// </summary>
        public IList<int> HighlightedItems
        {
            get { return m_HighlightedItems; }
        }

        public Color HighlightColor
        {
            get { return m_HighlightColor; }
            set { m_HighlightColor = value; }
        }
    }
}
