/*
 * A tool strip that pairs three view-option toggle buttons (Locals, All, Favorites) with a filter
 * text box, and exposes ViewOption and FilterText as properties that raise PropertyChanged. Edits
 * in the box flow through OnFilterTextChanged into the FilterText setter, which turns the gray
 * prompt text into an empty filter, swaps the box's far image and notifies listeners. ViewOption
 * can be changed by button clicks, keyboard shortcuts, ShowFilterOption or EnableFilterOption. A
 * new option other than All is accepted only when its button is enabled and available. Shortcuts
 * come from a static key table that ProcessCmdKey consults while the bar is visible.
 */
using Mivotor.Common.Utilities;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls
{
    public class FilterBar : ToolStrip, INotifyPropertyChanged
    {
        /// <summary>
        /// Null until first set; the FilterText getter reports null as an empty string.
        /// </summary>
        private string m_FilterText;
        private ToolStripButton m_ButtonViewLocals;
        private ToolStripButton m_ButtonViewAll;
        private ToolStripButton m_ButtonViewFavorites;
        private ToolStripTextBoxExt m_TextBoxFilter;

        private FilterBarViewOption m_ViewOption = FilterBarViewOption.All;
        private bool m_FilterTextValid = true;
        /// <summary>
        /// Holds the PropertyChanged subscribers; both property setters raise their change notices
        /// through it.
        /// </summary>
        private readonly PropertyChangeManager m_PropertyChangeManager = new PropertyChangeManager();

        public FilterBar()
        {
            // Must run first, because the buttons and text box that the following lines hook into
            // are created here.
            InitializeComponent();

            OverflowButton.VisibleChanged += OnOverflowButtonVisibleChanged;

            m_TextBoxFilter.Enter += this.OnTextBoxFilterEnter;
            m_TextBoxFilter.Leave += this.OnTextBoxFilterLeave;
            // FilterText is still empty, so the box starts out showing the gray prompt.
            ShowFilterPrompt();
        }

        private void OnTextBoxFilterLeave(object sender, System.EventArgs e)
        {
            ShowFilterPrompt();
        }

        private void ShowFilterPrompt()
        {
            // Checks the stored filter, not the box text, so the prompt never counts as a filter.
            if (string.IsNullOrEmpty(FilterText))
            {
                m_TextBoxFilter.ForeColor = m_PromptFilterTextColor;
                m_TextBoxFilter.Text = Resources.FilterPrompt;
            }
        }

        private void OnTextBoxFilterEnter(object sender, System.EventArgs e)
        {
            // Clears the box only when it shows exactly the prompt, so a real filter is kept when
            // the box regains focus.
            if (Resources.FilterPrompt == this.m_TextBoxFilter.Text)
            {
                this.m_TextBoxFilter.Text = string.Empty;
                this.m_TextBoxFilter.ForeColor = m_ValidFilterTextColor;
            }
        }


        /// <summary>
        /// gets or sets the ViewOption
        /// </summary>
        [DefaultValue(FilterBarViewOption.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Appearance")]
        public FilterBarViewOption ViewOption
        {
            get { return this.m_ViewOption; }
            set
            {
                if (value != m_ViewOption)
                {
                    // All is accepted even when its button is unavailable; any other option is
                    // ignored unless its button is enabled and available, e.g. Ctrl+Shift+L while
                    // Locals is hidden leaves the option unchanged.
                    var button = this.GetAssociatedButton(value);
                    if ((button.Enabled && button.Available) || FilterBarViewOption.All == value)
                    {
                        m_ViewOption = value;
                        m_PropertyChangeManager.RaiseEvent("ViewOption", this);
                    }
                }
                // Runs even when nothing changed: clicking the already checked All button unchecks
                // it through CheckOnClick, then OnViewAll sets the same value and this call checks
                // it again.
                UpdateViewOptionButtons();
            }
        }

        /// <summary>
        /// gets or sets the FilterText
        /// </summary>
        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public string FilterText
        {
            get { return this.m_FilterText ?? string.Empty; }
            set
            {
                // The prompt text is treated as an empty filter, so showing the prompt never
                // becomes a filter.
                string filterText = (Resources.FilterPrompt == value) ? string.Empty : value;
                if (filterText != m_FilterText)
                {
                    m_FilterText = filterText;
                    // Only writes to the box when the value came from code; values that came from
                    // the box's own TextChanged already match it, which stops a feedback loop.
                    if (value != m_TextBoxFilter.Text)
                    {
                        m_TextBoxFilter.ForeColor = m_FilterTextValid ? m_ValidFilterTextColor : m_InvalidFilterTextColor;
                        m_TextBoxFilter.Text = FilterText;
                        // An empty filter set from code while the box is unfocused brings back the
                        // prompt.
                        if (!m_TextBoxFilter.Focused)
                        {
                            ShowFilterPrompt();
                        }
                    }
                    m_PropertyChangeManager.RaiseEvent("FilterText", this);
                    // With text present, the far image becomes a close icon that the mouse
                    // handlers treat as a clear button.
                    if (string.IsNullOrEmpty(m_FilterText))
                    {
                        m_TextBoxFilter.FarImage = Resources.Filter_16x16;
                    }
                    else
                    {
                        m_TextBoxFilter.FarImage = Resources.CloseFlat_16x16;
                    }
                }
            }
        }

        /// <summary>
        /// sets filter text red if not valid, otherwise black
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool FilterTextValid
        {
            get { return m_FilterTextValid; }
            set
            {
                if (value != m_FilterTextValid)
                {
                    m_FilterTextValid = value;
                    // Recolors at once so the current text shows red or normal without retyping.
                    m_TextBoxFilter.ForeColor = m_FilterTextValid ? m_ValidFilterTextColor : m_InvalidFilterTextColor;
                }
            }
        }

        /// <summary>
        /// shows/hides one or more filter options ('locals', 'favorites', etc.)
        /// </summary>
        /// <param name="show">true - show option(s), false - hide option(s)</param>
        /// <param name="options">option(s) to show or hide</param>
        public void ShowFilterOption(bool show, params FilterBarViewOption[] options)
        {
            foreach (FilterBarViewOption option in options)
            {
                var button = GetAssociatedButton(option);
                button.Visible = show;
                // Hiding the current option moves the selection back to All.
                if (!show && option == ViewOption)
                {
                    ViewOption = FilterBarViewOption.All;
                }
            }
        }

        /// <summary>
        /// enables/disables one or more filter options ('locals', 'favorites', etc.)
        /// </summary>
        /// <param name="enable">true - enable option(s), false - disable option(s)</param>
        /// <param name="options">option(s) to enable or disable</param>
        public void EnableFilterOption(bool enable, params FilterBarViewOption[] options)
        {
            foreach (FilterBarViewOption option in options)
            {
                var button = GetAssociatedButton(option);
                button.Enabled = enable;
                if (!enable && option == ViewOption)
                {
                    ViewOption = FilterBarViewOption.All;
                }
            }
        }

        /// <summary>
        /// Always returns false, so the overriding ProcessCmdKey still passes every key on to the
        /// base tool strip.
        /// </summary>
        public bool ProcessCmdKey(Keys keyData)
        {
            if (this.Visible)
            {
                if (m_FilterBarShortcuts.ContainsKey(keyData))
                {
                    m_FilterBarShortcuts[keyData](this);
                }
            }
            return false;
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            return ProcessCmdKey(keyData) || base.ProcessCmdKey(ref m, keyData);
        }

        /// <summary>
        /// implements event as defined in INotifyPropertyChanged
        /// </summary>
        [Category("PropertyChanged")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Subscriptions are stored in the property change manager rather than a plain event
            // field.
            add { m_PropertyChangeManager.Add(value); }
            remove { m_PropertyChangeManager.Remove(value); }
        }

        /// <summary>
        /// initializes the necessary components
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterBar));
            this.m_ButtonViewLocals = new System.Windows.Forms.ToolStripButton();
            this.m_ButtonViewAll = new System.Windows.Forms.ToolStripButton();
            this.m_ButtonViewFavorites = new System.Windows.Forms.ToolStripButton();
            this.m_TextBoxFilter = new ToolStripTextBoxExt();
            this.SuspendLayout();
            // 
            // m_ButtonViewLocals
            // 
            this.m_ButtonViewLocals.CheckOnClick = true;
            this.m_ButtonViewLocals.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ButtonViewLocals.Image = global::Mivotor.Common.Controls.Properties.Resources.Locals_16x16;
            resources.ApplyResources(this.m_ButtonViewLocals, "m_ButtonViewLocals");
            this.m_ButtonViewLocals.Name = "m_ButtonViewLocals";
            this.m_ButtonViewLocals.Click += new System.EventHandler(this.OnViewLocals);
            // 
            // m_ButtonViewAll
            // 
            this.m_ButtonViewAll.Checked = true;
            this.m_ButtonViewAll.CheckOnClick = true;
            this.m_ButtonViewAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ButtonViewAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ButtonViewAll.Image = global::Mivotor.Common.Controls.Properties.Resources.Globe_16x16;
            resources.ApplyResources(this.m_ButtonViewAll, "m_ButtonViewAll");
            this.m_ButtonViewAll.Name = "m_ButtonViewAll";
            this.m_ButtonViewAll.Click += new System.EventHandler(this.OnViewAll);
            // 
            // m_ButtonViewFavorites
            // 
            this.m_ButtonViewFavorites.CheckOnClick = true;
            this.m_ButtonViewFavorites.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ButtonViewFavorites.Image = global::Mivotor.Common.Controls.Properties.Resources.Favorites_16x16;
            resources.ApplyResources(this.m_ButtonViewFavorites, "m_ButtonViewFavorites");
            this.m_ButtonViewFavorites.Name = "m_ButtonViewFavorites";
            this.m_ButtonViewFavorites.Click += new System.EventHandler(this.OnViewFavorites);
            // 
            // m_TextBoxFilter
            // 
            this.m_TextBoxFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.m_TextBoxFilter, "m_TextBoxFilter");
            this.m_TextBoxFilter.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.m_TextBoxFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_TextBoxFilter.CornerRadius = 5;
            this.m_TextBoxFilter.FarImage = global::Mivotor.Common.Controls.Properties.Resources.Filter_16x16;
            this.m_TextBoxFilter.Name = "m_TextBoxFilter";
            this.m_TextBoxFilter.NearImage = null;
            this.m_TextBoxFilter.TextBox.TextChanged += new System.EventHandler(this.OnFilterTextChanged);
            this.m_TextBoxFilter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnFilterTextMouseMove);
            this.m_TextBoxFilter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnFilterTextMouseDown);
            // 
            // FilterBar
            // 
            this.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ButtonViewLocals,
            this.m_ButtonViewAll,
            this.m_ButtonViewFavorites,
            this.m_TextBoxFilter});
            this.ResumeLayout(false);

        }

        private void OnOverflowButtonVisibleChanged(object sender, EventArgs e)
        {
            // When the overflow button hides while the bar is shown, the bar is hidden and shown
            // again within this handler.
            if (this.Visible && (!this.OverflowButton.Visible))
            {
                Visible = false;
                Visible = true;
            }
        }

        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            // Every box edit, including writing or clearing the prompt, passes through the
            // FilterText setter.
            FilterText = m_TextBoxFilter.Text;
        }

        private void OnFilterTextMouseMove(object sender, MouseEventArgs e)
        {
            Rectangle contentRect = m_TextBoxFilter.ContentRectangle;
            if (contentRect.Contains(e.Location))
            {
                // Hand means there is filter text and the pointer is inside the item but outside
                // the inner TextBox, such as over the far image.
                Cursor = (!string.IsNullOrEmpty(FilterText)) && (!m_TextBoxFilter.TextBox.DisplayRectangle.Contains(e.Location))
                    ? Cursors.Hand
                    : Cursors.IBeam;
            }
        }

        private void OnFilterTextMouseDown(object sender, MouseEventArgs e)
        {
            // Relies on the cursor set by the mouse-move handler; clearing the inner TextBox
            // raises TextChanged, which empties FilterText.
            if (Cursor == Cursors.Hand)
            {
                m_TextBoxFilter.TextBox.Text = string.Empty;
                Cursor = Cursors.IBeam;
            }
        }

        private void OnViewAll(object sender, EventArgs e)
        {
            ViewOption = FilterBarViewOption.All;
        }

        private void OnViewFavorites(object sender, EventArgs e)
        {
            ViewOption = FilterBarViewOption.Favorites;
        }

        private void OnViewLocals(object sender, EventArgs e)
        {
            ViewOption = FilterBarViewOption.Locals;
        }

        private void UpdateViewOptionButtons()
        {
            // Exactly one of the three buttons ends up checked, matching the current option.
            m_ButtonViewAll.Checked = (ViewOption == FilterBarViewOption.All);
            m_ButtonViewFavorites.Checked = (ViewOption == FilterBarViewOption.Favorites);
            m_ButtonViewLocals.Checked = (ViewOption == FilterBarViewOption.Locals);
        }
        /// <summary>
        /// returns the button that is associated with the option passed in the parameter
        /// </summary>
        /// <param name="option">option</param>
        /// <returns>associated button, or null if the option is unknown</returns>
        private ToolStripButton GetAssociatedButton(FilterBarViewOption option)
        {
            switch (option)
            {
                case FilterBarViewOption.All:
                    return m_ButtonViewAll;

                case FilterBarViewOption.Favorites:
                    return m_ButtonViewFavorites;

                case FilterBarViewOption.Locals:
                    return m_ButtonViewLocals;

                default:
                    return null;
            }
        }

        #region static members and methods

        private static void HandleEscape(FilterBar bar)
        {
            // Escape clears the filter only while the box has focus, so the key is otherwise
            // ignored here.
            if (bar.m_TextBoxFilter.Focused)
            {
                bar.m_TextBoxFilter.Text = string.Empty;
            }
        }

        private static void SetFocus(FilterBar bar)
        {
            bar.m_TextBoxFilter.Focus();
            // Selects the existing text so typing replaces it; the Ctrl+F shortcut only focuses
            // and leaves the caret in place.
            if (!string.IsNullOrEmpty(bar.m_TextBoxFilter.Text))
            {
                bar.m_TextBoxFilter.TextBox.SelectionStart = 0;
                bar.m_TextBoxFilter.TextBox.SelectionLength = bar.m_TextBoxFilter.Text.Length;
            }
        }

        /// <summary>
        /// Shared by all bars; each action receives the bar whose ProcessCmdKey matched the key
        /// combination.
        /// </summary>
        private static Dictionary<Keys, Action<FilterBar>> m_FilterBarShortcuts = new Dictionary<Keys, Action<FilterBar>>
        {
            { Keys.L | Keys.Shift | Keys.Control, (bar) => { bar.ViewOption = FilterBarViewOption.Locals; } },
            { Keys.A | Keys.Shift | Keys.Control, (bar) => { bar.ViewOption = FilterBarViewOption.All; } },
            { Keys.F | Keys.Shift | Keys.Control, (bar) => { bar.ViewOption = FilterBarViewOption.Favorites; } },
            { Keys.F | Keys.Control, (bar) => { bar.m_TextBoxFilter.Focus(); } },
            { Keys.E | Keys.Control, SetFocus },
            { Keys.Escape, HandleEscape }
        };
        /// <summary>
        /// Normal text color, used when the filter is valid or the user starts typing over the
        /// prompt.
        /// </summary>
        private static Color m_ValidFilterTextColor = SystemColors.WindowText;
        private static Color m_InvalidFilterTextColor = Color.Red;

        private static Color m_PromptFilterTextColor = SystemColors.GrayText;

        #endregion
    }
}
