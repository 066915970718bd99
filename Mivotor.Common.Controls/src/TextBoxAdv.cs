/*
 * Text box that chooses its own back and border colors from a visual style and a color theme. Only
 * the Office2007 style changes anything: SetBackColor picks a color from the enabled, read-only,
 * hover and focus state, and SetBorderColor picks one from the theme alone. The mouse and focus
 * overrides update two flags before recoloring. The style and theme setters and the constructor
 * apply both colors.
 */
using System;
using Syncfusion.Windows.Forms;
using System.Drawing;

namespace Mivotor.Common.Controls
{
    public class TextBoxAdv : Syncfusion.Windows.Forms.Tools.TextBoxExt 
    {
        private VisualStyle m_VisualStyle = VisualStyle.Office2007;
        private Office2007Theme m_Office2007ColorTheme = Office2007Theme.Default;
        /// <summary>
        /// Set on mouse enter and cleared on mouse leave or on losing focus; while set, an enabled,
        /// editable box is drawn white.
        /// </summary>
        private bool m_MouseIsOver;
        private bool m_HasFocus;

        /// <summary>
        /// Colors are applied at construction, so a new instance has theme colors before any
        /// property or event changes them.
        /// </summary>
        public TextBoxAdv()
        {
            SetBackColor();
            SetBorderColor();
        }

        [System.ComponentModel.Category("Appearance")]
        public VisualStyle VisualStyle
        {
            get { return m_VisualStyle; }
            set 
            { 
                m_VisualStyle = value;
                SetBackColor();
                SetBorderColor();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public Office2007Theme Office2007ColorTheme
        {
            get { return m_Office2007ColorTheme; }
            set
            {
                m_Office2007ColorTheme = value;
                SetBackColor();
                SetBorderColor();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnMouseEnter(EventArgs e)
        {
            m_MouseIsOver = true;
            SetBackColor();
            base.OnMouseEnter(e);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnMouseLeave(EventArgs e)
        {
            m_MouseIsOver = false;
            SetBackColor();
            base.OnMouseLeave(e);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnEnter(EventArgs e)
        {
            m_HasFocus = true; 
            SetBackColor();
            base.OnEnter(e);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnLeave(EventArgs e)
        {
            // Clears the hover flag as well, so a box that loses focus while the pointer is still
            // over it returns to its theme tint instead of staying white.
            m_HasFocus = m_MouseIsOver = false;
            SetBackColor();
            base.OnLeave(e);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Enabled and ReadOnly both feed the gray case, so each change to either one
            // re-evaluates the color.
            SetBackColor();
            base.OnEnabledChanged(e);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            SetBackColor();
            base.OnReadOnlyChanged(e);
        }

        /// <summary>
        /// Priority is disabled or read-only gives gray, otherwise hover or focus gives white,
        /// otherwise the theme tint. For example, a focused but read-only Blue box is gray, and an
        /// idle Blue box gets the Blue tint. With any other style, toBe stays the current
        /// BackColor, so nothing changes.
        /// </summary>
        private void SetBackColor()
        {
            Color toBe = BackColor;
            if (VisualStyle == VisualStyle.Office2007)
            {
                if ((!Enabled) || ReadOnly)
                {
                    // gray
                    switch (Office2007ColorTheme)
                    {
                        case Office2007Theme.Default:
                        case Office2007Theme.Blue: // blue
                        case Office2007Theme.Silver: // silver
                        case Office2007Theme.Black:
                        default:
                            toBe = Color.FromArgb(211, 211, 211);
                            break;
                    }
                }
                else if (m_MouseIsOver || m_HasFocus)
                {
                    // white
                    switch (Office2007ColorTheme)
                    {
                        case Office2007Theme.Default: 
                        case Office2007Theme.Blue: // blue
                        case Office2007Theme.Silver: // silver
                        case Office2007Theme.Black:
                        default:
                            toBe = Color.White;
                            break;
                    }
                }
                else
                {
                    // color
                    switch (Office2007ColorTheme)
                    {
                        case Office2007Theme.Blue: // blue
                            toBe = Color.FromArgb(234, 242, 251);
                            break;
                        case Office2007Theme.Silver: // silver
                            toBe = Color.FromArgb(232, 234, 236);
                            break;
                        case Office2007Theme.Black:
                            toBe = Color.FromArgb(232, 232, 232);
                            break;
                        case Office2007Theme.Default: 
                        default:
                            toBe = Color.FromArgb(238, 240, 241);
                            break;
                    }
                }
            }
            // Assigning only on change skips setting BackColor when a state change leaves the
            // color the same, as when focus arrives while the mouse is already over the box.
            if (toBe != BackColor)
            {
                BackColor = toBe;   
            }
        }

        /// <summary>
        /// The border depends only on style and theme, not on hover or focus, so it is reapplied
        /// only from the constructor and the two appearance setters; other styles leave BorderColor
        /// untouched.
        /// </summary>
        private void SetBorderColor()
        {
            if (VisualStyle == VisualStyle.Office2007)
            {
                switch (Office2007ColorTheme)
                {
                    case Office2007Theme.Default: 
                        BorderColor = Color.FromArgb(185, 193, 199);
                        break;
                    case Office2007Theme.Blue: // blue
                        BorderColor = Color.FromArgb(177, 197, 218);
                        break;
                    case Office2007Theme.Silver: // silver
                        BorderColor = Color.FromArgb(169, 177, 184);
                        break;
                    case Office2007Theme.Black:
                        BorderColor = Color.FromArgb(137, 137, 137);
                        break;
                    // Unlisted themes fall back to the same border as Default.
                    default:
                        BorderColor = Color.FromArgb(185, 193, 199);
                        break;
                }
            }
        }
    }
}
