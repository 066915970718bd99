/*
 * Wraps a Syncfusion tab control so that pages are added, inserted, removed and listed through
 * locked methods instead of the raw collection. It keeps a permanent placeholder page at index 0
 * that shows a centered label while no data tab is visible. OnCreateControl inserts that
 * placeholder and swaps in a custom colored add button, whose clicks raise NewTabRequested.
 * Data-page helpers add one to indexes to step past the placeholder, and the control add and
 * remove handlers toggle its tab visibility. Read-only mode turns off tab moving, closing and the
 * add button, and hands each data page to a caller-supplied action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Common.Utilities;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    public class TabControlWithPageManagement : TabControlAdv
    {
        /// <summary>
        /// Recursive entry is permitted, so a member such as Pages can take the lock again on the
        /// same thread if it is reached from a handler like OnControlAdded while AddPage or
        /// InsertPage already holds it.
        /// </summary>
        private ReaderWriterLockSlim m_PageLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Always-present page whose only content is the no-items label; its Closing is cancelled,
        /// and it is left out of DataPages, data hit tests and the close-button decision.
        /// </summary>
        private TabPageAdv m_PlaceholderPage = new TabPageAdv();
        private EventManager m_Manager = new EventManager();
        /// <summary>
        /// Custom add-tab button drawn in the primitives area; its clicks raise NewTabRequested,
        /// and read-only mode disables it.
        /// </summary>
        private TabPrimitiveWithBackgroundColor m_Primitive = new TabPrimitiveWithBackgroundColor(TabPrimitiveType.Button);
        private Label m_LabelNoItemsDefined = new Label()
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter
        };

        /// <summary>
        /// Ready-made action for SetReadOnlyState: it enables or disables only the first child
        /// control of a page, and skips null pages and pages with no controls.
        /// </summary>
        public static readonly Action<TabPageAdv, bool> s_DefaultControlAction =
            (page, readOnly) =>
            {
                if ((page != null) && (page.Controls.Count > 0))
                {
                    page.Controls[0].Enabled = !readOnly;
                }
            };

        #region Events

        /// <summary>
        /// Subscribers are stored in the event manager, which OnTabPrimitiveClick uses to raise the
        /// event when a button primitive is clicked.
        /// </summary>
        public event EventHandler NewTabRequested
        {
            add { m_Manager.Add(value); }
            remove { m_Manager.Remove(value); }
        }

        #endregion

        /// <summary>
        /// Gets or sets the normal background color for button that adds tabs.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the normal background color for button that adds tabs.")]
        public Color NewTabImageNormalBackgroundColor
        {
            get { return m_Primitive.BackgroundNormal; }
            set { m_Primitive.BackgroundNormal = value; }
        }

        /// <summary>
        /// Gets or sets the image for the button that adds tabs.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the image for the button that adds tabs.")]
        [DefaultValue(null)]
        public Image NewTabImage
        {
            get { return m_Primitive.Image; }
            set { m_Primitive.Image = value; }
        }

        /// <summary>
        /// Gets or sets the tooltip for the button that adds tabs.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the tooltip for the button that adds tabs.")]
        [DefaultValue("")]
        public string NewTabToolTip
        {
            get { return m_Primitive.ToolTip; }
            set { m_Primitive.ToolTip = value; }
        }

        /// <summary>
        /// Gets or sets the text to display in the panel area when there are no data tabs visible.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the text to display in the panel area when there are no data tabs visible.")]
        [DefaultValue("")]
        public string NoItemsDefinedText
        {
            get { return m_LabelNoItemsDefined.Text; }
            set { m_LabelNoItemsDefined.Text = value; }
        }

        /// <summary>
        /// Specifies whether close button should be visible for each data tab.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies whether close button should be visible for each data tab.")]
        [DefaultValue(false)]
        public bool ShouldShowTabCloseButton { get; set; }

        /// <summary>
        /// Gets a snapshot list of all tab pages.
        /// </summary>
        public IEnumerable<TabPageAdv> Pages
        {
            get
            {
                try
                {
                    m_PageLock.EnterWriteLock();
                    // Copying into a list lets callers enumerate after the lock is released
                    // without seeing later changes; a null collection yields an empty list rather
                    // than null.
                    return TabPages != null ? TabPages.Cast<TabPageAdv>().ToList() : new List<TabPageAdv>();
                }
                finally
                {
                    m_PageLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Gets a snapshot list of all tab pages excluding the placeholder.
        /// </summary>
        public IEnumerable<TabPageAdv> DataPages
        {
            get
            {
                try
                {
                    m_PageLock.EnterWriteLock();
                    // Same snapshot as Pages, with the placeholder filtered out by reference
                    // comparison.
                    return TabPages != null
                        ? TabPages.Cast<TabPageAdv>().Where(item => item != m_PlaceholderPage).ToList()
                        : new List<TabPageAdv>();
                }
                finally
                {
                    m_PageLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// controlAction is called once per data page after the control-level flags change, and the
        /// placeholder is never passed to it. The close-button setting takes effect at the next
        /// paint, where OnPaint combines it with the placeholder's visibility.
        /// </summary>
        public void SetReadOnlyState(bool readOnly, Action<TabPageAdv, bool> controlAction)
        {
            UserMoveTabs = !readOnly;
            ShouldShowTabCloseButton = !readOnly;
            m_Primitive.Enabled = !readOnly;
            foreach (var page in DataPages)
            {
                controlAction(page, readOnly);
            }
        }

        public void AddPage(TabPageAdv page)
        {
            try
            {
                m_PageLock.EnterWriteLock();
                if (TabPages != null)
                {
                    TabPages.Add(page);
                }
            }
            finally
            {
                m_PageLock.ExitWriteLock();
            }
        }

        public void InsertPage(TabPageAdv page, int index)
        {
            try
            {
                m_PageLock.EnterWriteLock();
                if (TabPages != null)
                {
                    TabPages.Insert(index, page);
                }
            }
            finally
            {
                m_PageLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The index counts data pages only: data index 0 becomes collection index 1, just after
        /// the placeholder that OnCreateControl inserts at 0.
        /// </summary>
        public void InsertDataPage(TabPageAdv page, int index)
        {
            // Need to insert after the placeholder page.
            InsertPage(page, index + 1);
        }

        /// <summary>
        /// Same one-step offset as InsertDataPage, applied to TabIndex: a data index of 2 becomes
        /// 3.
        /// </summary>
        public void SetDataTabIndex(TabPageAdv page, int index)
        {
            // Need to set after the placeholder page.
            page.TabIndex = index + 1;
        }

        /// <summary>
        /// Each page is removed and then disposed, so callers must not reuse pages they pass here.
        /// </summary>
        public void RemovePages(IEnumerable<TabPageAdv> pages)
        {
            try
            {
                m_PageLock.EnterWriteLock();
                if (TabPages != null)
                {
                    foreach (var page in pages)
                    {
                        TabPages.Remove(page);
                        page.Dispose();
                    }
                }
            }
            finally
            {
                m_PageLock.ExitWriteLock();
            }
        }

        private void ClearPagesCore(bool includePlaceholder)
        {
            try
            {
                m_PageLock.EnterWriteLock();
                if (TabPages != null)
                {
                    // Iterates over a copy because closing a page can remove it from the
                    // collection being enumerated.
                    foreach (var page in TabPages.Cast<TabPageAdv>().ToList())
                    {
                        if (includePlaceholder || (page != m_PlaceholderPage))
                        {
                            page.Close();
                            // Only pages that Close actually removed are disposed; the
                            // placeholder's Closing handler cancels its close, so even with
                            // includePlaceholder set it stays in place and is not disposed.
                            if (!TabPages.Cast<TabPageAdv>().Contains(page))
                            {
                                page.Dispose();
                            }
                        }
                    }
                }
            }
            finally
            {
                m_PageLock.ExitWriteLock();
            }
        }

        public void ClearPages()
        {
            ClearPagesCore(true);
        }

        public void ClearDataPages()
        {
            ClearPagesCore(false);
        }

        /// <summary>
        /// Cursor.Position is in screen coordinates, so it is converted to client coordinates
        /// before hit-testing.
        /// </summary>
        public bool TryGetDataTabAtCursor(out TabPageAdv page)
        {
            var point = PointToClient(Cursor.Position);
            return TryGetDataTab(point, out page);
        }

        public bool TryGetDataTab(Point point, out TabPageAdv page)
        {
            page = null;

            if (TabPages != null)
            {
                var index = HitTestTabs(point);
                // A page is reported only when the placeholder tab is hidden, the hit test found a
                // tab (-1 means none), and that tab is not the placeholder itself.
                if ((!m_PlaceholderPage.TabVisible) && (index != -1) && (TabPages[index] != m_PlaceholderPage))
                {
                    page = TabPages[index];
                }
            }

            return page != null;
        }

        /// <summary>
        /// If we use the ShowTabCloseButton property then they actually change the CloseButtonState on the PropertyGrid which messes up our drawing.
        /// Browsable false for that one and use new property name.
        /// </summary>
        [Browsable(false)]
        public new bool ShowTabCloseButton
        {
            get { return base.ShowTabCloseButton; }
            set { base.ShowTabCloseButton = value; }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, and marked obsolete as an
        /// error so that client code uses Pages and the page methods instead.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Obsolete("Client code should use the Pages property or the specialized access methods (AddPage, ClearPages, etc)", true)]
        public override TabPageAdvCollection TabPages
        {
            get { return base.TabPages; }
        }

        #region Event Overrides

        protected override void OnTabPrimitiveClick(TabPrimitiveClickEventArgs e)
        {
            base.OnTabPrimitiveClick(e);
            // The base handler runs for every primitive, but only button-type primitives raise
            // NewTabRequested.
            if (e.TabPrimitive.TabPrimitiveType == TabPrimitiveType.Button)
            {
                m_Manager.RaiseEvent(this);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Recomputed on every paint, so the base close button appears only when data tabs are
            // showing (placeholder hidden) and ShouldShowTabCloseButton is set.
            ShowTabCloseButton = (!m_PlaceholderPage.TabVisible) && (ShouldShowTabCloseButton);
            base.OnPaint(e);
        }

        public override bool OnDrawItem(DrawTabEventArgs eventArgs)
        {
            // Remove the focus state of the placeholder page.
            if (Pages.ElementAt(eventArgs.Index) == m_PlaceholderPage)
            {
                eventArgs.State &= ~DrawItemState.Focus;
            }
            return base.OnDrawItem(eventArgs);
        }

        protected override void OnCreateControl()
        {
            // Done here and not in constructor as designer serializes all properties.
            base.OnCreateControl();

            ShowToolTips = true;
            m_PlaceholderPage.Closing += OnPlaceholderPageClosing;
            // Inserted at index 0 so that the +1 offsets in InsertDataPage and SetDataTabIndex
            // line up with data indexes.
            InsertPage(m_PlaceholderPage, 0);
            m_PlaceholderPage.TabBackColor = Renderer.TabPanelBackColor;
            m_PlaceholderPage.Controls.Add(m_LabelNoItemsDefined);

            // Don't want the framework to render the default button.
            var existingPrimitive = TabPrimitivesHost.TabPrimitives
                .Cast<TabPrimitive>()
                .FirstOrDefault
               (
                   item =>
                       (item.TabPrimitiveType == TabPrimitiveType.Button) &&
                       (item.Bounds == m_Primitive.Bounds) &&
                       (item.Location == m_Primitive.Location)
               );
            // A framework button is removed only if it matches the custom primitive's type, bounds
            // and location; otherwise the custom one is added alongside whatever is there.
            if (existingPrimitive != null)
            {
                TabPrimitivesHost.TabPrimitives.Remove(existingPrimitive);
            }

            TabPrimitivesHost.TabPrimitives.Add(m_Primitive);
            TabPrimitivesHost.Visible = true;
        }

        private void OnPlaceholderPageClosing(object sender, TabPageAdvClosingEventArgs args)
        {
            // Cancelling every close keeps the placeholder in the collection through ClearPages
            // and user close actions.
            args.Cancel = true;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Recomputed whenever a control is added: the placeholder tab shows only while no
            // other page has a visible tab.
            m_PlaceholderPage.TabVisible = !DataTabsVisible;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // Same check after a removal, so removing the last visible data page brings the
            // placeholder and its label back.
            m_PlaceholderPage.TabVisible = !DataTabsVisible;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool DataTabsVisible
        {
            // Reads through Pages and therefore takes the page lock; the placeholder's own
            // TabVisible is ignored here.
            get { return Pages.Any(item => item.TabVisible && (item != m_PlaceholderPage)); }
        }

        #endregion

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// This is a work-around because Syncfusion does not offer the ability to
        /// 'normally' color a button.
        /// </summary>
        private class TabPrimitiveWithBackgroundColor : Syncfusion.Windows.Forms.Tools.TabPrimitive
        {
            private static readonly Color s_BackgroundDefault = Color.FromArgb(255, 252, 214);

            /// <summary>
            /// Fill colour used for the Normal state until BackgroundNormal is assigned.
            /// </summary>
            private Color m_Background = s_BackgroundDefault;

            public TabPrimitiveWithBackgroundColor(TabPrimitiveType type)
                : base(type)
            {
            }

            public Color BackgroundNormal
            {
                get { return m_Background; }
                set { m_Background = value; }
            }

            protected override void DrawBackground(Graphics g)
            {
                base.DrawBackground(g);

                // Only the Normal state is recoloured: the base background is drawn first and then
                // covered with BackgroundNormal over the full bounds, while the other states keep
                // the base look.
                if (State == TabPrimitiveState.Normal)
                {
                    var bounds = Bounds;
                    using (var brush = new SolidBrush(BackgroundNormal))
                    {
                        g.FillRectangle(brush, bounds);
                    }
                }
            }
        }
    }
}
