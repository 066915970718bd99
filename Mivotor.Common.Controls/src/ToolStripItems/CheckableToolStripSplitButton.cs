using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;

namespace Mivotor.Common.Controls.ToolStripItems
{
    /// <summary>
    /// Split button with a checked state painted as an Office2007 selected gradient and border.
    /// </summary>
    public class CheckableToolStripSplitButton : ToolStripSplitButton
    {
        private bool m_IsChecked;
        /// <summary>
        /// Shared by all instances and created lazily on first paint; it always uses the Default
        /// theme.
        /// </summary>
        private static Office2007Colors m_ColorTable;

        public CheckableToolStripSplitButton()
        {
            InitializeComponent();
        }

        public CheckableToolStripSplitButton(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        public event EventHandler CheckedChanged;

        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                // The event is raised only on a real change, so setting the same value is silent.
                if (value != m_IsChecked)
                {
                    m_IsChecked = value;
                    Invalidate();
                    if (CheckedChanged != null)
                    {
                        CheckedChanged(this, new EventArgs());
                    }
                }
            }
        }

        private static Office2007Colors ColorTable
        {
            get
            {
                if (m_ColorTable == null)
                {
                    m_ColorTable = Office2007Colors.GetColorTable(Office2007Theme.Default);
                }
                return m_ColorTable;
            }
        }

        private void RenderCheckedButtonFill(Graphics g, Rectangle bounds)
        {
            // A zero-size rectangle is skipped before building the gradient brush, which cannot be
            // created from an empty rectangle.
            if ((bounds.Width == 0) || (bounds.Height == 0))
            {
                return;
            }

            using (Brush backBrush = new LinearGradientBrush(bounds, ColorTable.ButtonSelectedBottomColor, ColorTable.ButtonSelectedTopColor, LinearGradientMode.Vertical))
            {
                g.FillRectangle(backBrush, bounds);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The checked fill is drawn before base.OnPaint, so the text and image render on top
            // of it.
            if (IsChecked)
            {
                // Paint background
                var graphics = e.Graphics;
                var bounds = ButtonBounds;
                RenderCheckedButtonFill(graphics, bounds);

                // Border
                using (var pen = new Pen(ColorTable.ButtonSelectedBorderColor))
                {
                    // Width and height minus 1 keep the right and bottom edges inside the bounds,
                    // for example a 24x22 button draws a 23x21 rectangle.
                    graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }

            base.OnPaint(e);
        }

        protected override void OnButtonClick(EventArgs e)
        {
            base.OnButtonClick(e);

            // The default behaviour of split button is to call the OnOpen event if the user clicks the dropdown button.
            // If the user clicks the primary button then it behaves like a regular button and invokes OnClick event.
            if (DefaultItem != null)
            {
                var menuItem = DefaultItem as ToolStripMenuItem;
                if (menuItem != null)
                {
                    IsChecked = menuItem.Checked;
                    return;
                }
            }
            else
            {
                IsChecked = !IsChecked;
            }
        }

        // Component overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        // Required by the Component Designer. 
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Component Designer. It can be modified using the Component Designer.
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
