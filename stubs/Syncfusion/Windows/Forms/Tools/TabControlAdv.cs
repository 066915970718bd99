// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tab control: a strip of tabs (one per page whose TabVisible is set) above the selected
	/// page, optional close buttons on the tabs and the primitives of TabPrimitivesHost right of
	/// them. A click on a tab selects its page, on a close button closes the page, on a primitive
	/// calls OnTabPrimitiveClick. Drawn plainly.
	/// </summary>
	public class TabControlAdv : Panel, ISupportInitialize
	{
		private const int c_CloseSize = 12;
		private readonly TabPageAdvCollection m_TabPages;
		private readonly TabPrimitivesHost m_TabPrimitivesHost;
		private readonly TabControlAdvRenderer m_Renderer;
		private readonly Dictionary<TabPageAdv, Rectangle> m_TabBounds = new Dictionary<TabPageAdv, Rectangle>();
		private readonly ToolTip m_ToolTip = new ToolTip();
		private TabPageAdv m_SelectedTab;
		private TabAlignment m_Alignment = TabAlignment.Top;
		private Color m_TabPanelBackColor = SystemColors.Control;
		private Type m_TabStyle = typeof(TabRenderer2D);
		private bool m_HotTrack;
		private bool m_ThemesEnabled;
		private bool m_ShowTabCloseButton;
		private bool m_ShowToolTips;
		private bool m_UserMoveTabs;
		private TabPrimitive m_HotPrimitive;
		private TabPageAdv m_DragPage;
		private string m_ToolTipText = string.Empty;

		/// <summary>
		/// Creates an empty tab control.
		/// </summary>
		public TabControlAdv()
		{
			m_TabPages = new TabPageAdvCollection(this);
			m_TabPrimitivesHost = new TabPrimitivesHost(this);
			m_Renderer = new TabControlAdvRenderer(this);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			PendingIndex = -1;
			Size = new Size(200, 100);
		}

		#region Properties

		/// <summary>Gets the pages.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual TabPageAdvCollection TabPages
		{
			get { return m_TabPages; }
		}

		internal TabPageAdvCollection TabPagesCore
		{
			get { return m_TabPages; }
		}

		/// <summary>The index at which the next added page is inserted (-1: at the end).</summary>
		internal int PendingIndex { get; set; }

		/// <summary>Gets or sets the selected page.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabPageAdv SelectedTab
		{
			get { return m_SelectedTab; }
			set
			{
				if (value != null && m_TabPages.IndexOf(value) < 0)
				{
					return;
				}
				if (m_SelectedTab != value)
				{
					m_SelectedTab = value;
					ShowSelectedPage();
				}
			}
		}

		/// <summary>Gets or sets the index of the selected page (-1: none).</summary>
		public int SelectedIndex
		{
			get { return m_SelectedTab != null ? m_TabPages.IndexOf(m_SelectedTab) : -1; }
			set { SelectedTab = value >= 0 && value < m_TabPages.Count ? m_TabPages[value] : null; }
		}

		/// <summary>Gets or sets where the tabs are (drawn at the top).</summary>
		public TabAlignment Alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; LayoutTabs(); }
		}

		/// <summary>Gets or sets the back colour of the tab panel.</summary>
		public Color TabPanelBackColor
		{
			get { return m_TabPanelBackColor; }
			set { m_TabPanelBackColor = value; Invalidate(); }
		}

		/// <summary>Gets or sets the tab style (a renderer type).</summary>
		public Type TabStyle
		{
			get { return m_TabStyle; }
			set { m_TabStyle = value; Invalidate(); }
		}

		/// <summary>Gets or sets whether tabs light up under the pointer.</summary>
		public bool HotTrack
		{
			get { return m_HotTrack; }
			set { m_HotTrack = value; Invalidate(); }
		}

		/// <summary>Gets or sets whether themes are used.</summary>
		public bool ThemesEnabled
		{
			get { return m_ThemesEnabled; }
			set { m_ThemesEnabled = value; Invalidate(); }
		}

		/// <summary>Gets or sets whether the tabs have close buttons.</summary>
		public bool ShowTabCloseButton
		{
			get { return m_ShowTabCloseButton; }
			set
			{
				if (m_ShowTabCloseButton != value)
				{
					m_ShowTabCloseButton = value;
					LayoutTabs();
				}
			}
		}

		/// <summary>Sets whether tool tips of primitives are shown.</summary>
		public bool ShowToolTips
		{
			set { m_ShowToolTips = value; }
		}

		/// <summary>Sets whether the user can drag tabs to move them.</summary>
		public bool UserMoveTabs
		{
			set { m_UserMoveTabs = value; }
		}

		/// <summary>Gets the colours the control draws with.</summary>
		[Browsable(false)]
		public TabControlAdvRenderer Renderer
		{
			get { return m_Renderer; }
		}

		/// <summary>Gets the primitives of the tab strip.</summary>
		[Browsable(false)]
		public TabPrimitivesHost TabPrimitivesHost
		{
			get { return m_TabPrimitivesHost; }
		}

		private int StripHeight
		{
			get { return Font.Height + 8; }
		}

		#endregion

		#region Pages

		/// <summary>Takes an added page into TabPages.</summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			TabPageAdv page = e.Control as TabPageAdv;
			if (page != null && m_TabPages.IndexOf(page) < 0)
			{
				int index = PendingIndex >= 0 && PendingIndex <= m_TabPages.Count ? PendingIndex : m_TabPages.Count;
				m_TabPages.List.Insert(index, page);
				if (m_SelectedTab == null && page.TabVisible)
				{
					m_SelectedTab = page;
				}
				ShowSelectedPage();
			}
			base.OnControlAdded(e);
		}

		/// <summary>Drops a removed page from TabPages.</summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			TabPageAdv page = e.Control as TabPageAdv;
			if (page != null && m_TabPages.List.Remove(page))
			{
				if (m_SelectedTab == page)
				{
					m_SelectedTab = null;
				}
				ShowSelectedPage();
			}
			base.OnControlRemoved(e);
		}

		private void ShowSelectedPage()
		{
			if (m_SelectedTab != null && !m_SelectedTab.TabVisible)
			{
				m_SelectedTab = null;
			}
			if (m_SelectedTab == null)
			{
				m_SelectedTab = m_TabPages.List.Find(page => page.TabVisible);
			}
			foreach (TabPageAdv page in m_TabPages.List)
			{
				page.Visible = page == m_SelectedTab;
			}
			LayoutTabs();
		}

		/// <summary>
		/// Computes the tab, close button and primitive bounds and places the pages.
		/// </summary>
		internal void LayoutTabs()
		{
			if (m_SelectedTab != null ? !m_SelectedTab.TabVisible : m_TabPages.List.Exists(page => page.TabVisible))
			{
				ShowSelectedPage();
				return;
			}
			m_TabBounds.Clear();
			int x = 2;
			int height = StripHeight;
			foreach (TabPageAdv page in m_TabPages.List)
			{
				if (!page.TabVisible)
				{
					continue;
				}
				int width = TextRenderer.MeasureText(page.Text ?? string.Empty, Font).Width + 12 + (m_ShowTabCloseButton ? c_CloseSize + 4 : 0);
				m_TabBounds[page] = new Rectangle(x, 2, width, height - 2);
				x += width;
			}
			x += 4;
			foreach (TabPrimitive primitive in m_TabPrimitivesHost.TabPrimitives)
			{
				int size = primitive.Image != null ? Math.Max(primitive.Image.Width, primitive.Image.Height) + 4 : height - 6;
				primitive.Bounds = m_TabPrimitivesHost.Visible ? new Rectangle(x, (height - size) / 2 + 1, size, size) : Rectangle.Empty;
				x += size + 2;
			}
			Rectangle display = new Rectangle(1, height, Math.Max(0, Width - 2), Math.Max(0, Height - height - 1));
			foreach (TabPageAdv page in m_TabPages.List)
			{
				page.Bounds = display;
			}
			Invalidate();
		}

		private Rectangle CloseButtonBounds(Rectangle tab)
		{
			return new Rectangle(tab.Right - c_CloseSize - 4, tab.Top + (tab.Height - c_CloseSize) / 2, c_CloseSize, c_CloseSize);
		}

		/// <summary>
		/// Gets the index in TabPages of the tab at <paramref name="point"/>, or -1.
		/// </summary>
		public int HitTestTabs(Point point)
		{
			foreach (KeyValuePair<TabPageAdv, Rectangle> tab in m_TabBounds)
			{
				if (tab.Value.Contains(point))
				{
					return m_TabPages.IndexOf(tab.Key);
				}
			}
			return -1;
		}

		private TabPrimitive PrimitiveAt(Point point)
		{
			if (!m_TabPrimitivesHost.Visible)
			{
				return null;
			}
			foreach (TabPrimitive primitive in m_TabPrimitivesHost.TabPrimitives)
			{
				if (primitive.Bounds.Contains(point))
				{
					return primitive;
				}
			}
			return null;
		}

		#endregion

		#region Events

		/// <summary>Called when a primitive is clicked.</summary>
		protected virtual void OnTabPrimitiveClick(TabPrimitiveClickEventArgs e)
		{
		}

		/// <summary>
		/// Draws a tab in the state of <paramref name="eventArgs"/>; returns true once drawn.
		/// </summary>
		public virtual bool OnDrawItem(DrawTabEventArgs eventArgs)
		{
			TabPageAdv page = m_TabPages[eventArgs.Index];
			Rectangle r = eventArgs.Bounds;
			Graphics g = eventArgs.Graphics;
			bool selected = (eventArgs.State & DrawItemState.Selected) != 0;
			Color back = !page.TabColor.IsEmpty ? page.TabColor : selected ? SystemColors.Window
				: (eventArgs.State & DrawItemState.HotLight) != 0 ? SystemColors.ControlLight : SystemColors.Control;
			using (Brush brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, r);
			}
			g.DrawRectangle(SystemPens.ControlDark, r.Left, r.Top, r.Width - 1, r.Height);
			Rectangle textRect = new Rectangle(r.Left + 6, r.Top, r.Width - 12 - (m_ShowTabCloseButton ? c_CloseSize + 4 : 0), r.Height);
			TextRenderer.DrawText(g, page.Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			if (m_ShowTabCloseButton)
			{
				Rectangle close = CloseButtonBounds(r);
				g.DrawLine(SystemPens.ControlText, close.Left + 2, close.Top + 2, close.Right - 3, close.Bottom - 3);
				g.DrawLine(SystemPens.ControlText, close.Right - 3, close.Top + 2, close.Left + 2, close.Bottom - 3);
			}
			if ((eventArgs.State & DrawItemState.Focus) != 0 && Focused)
			{
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(textRect, 2, -3));
			}
			return true;
		}

		/// <summary>Draws the tab strip.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using (Brush brush = new SolidBrush(m_TabPanelBackColor))
			{
				g.FillRectangle(brush, 0, 0, Width, StripHeight);
			}
			Point mouse = PointToClient(Control.MousePosition);
			foreach (TabPageAdv page in m_TabPages.List)
			{
				Rectangle bounds;
				if (!m_TabBounds.TryGetValue(page, out bounds))
				{
					continue;
				}
				DrawItemState state = DrawItemState.None;
				if (page == m_SelectedTab)
				{
					state |= DrawItemState.Selected | DrawItemState.Focus;
				}
				if (m_HotTrack && bounds.Contains(mouse))
				{
					state |= DrawItemState.HotLight;
				}
				OnDrawItem(new DrawTabEventArgs(g, bounds, m_TabPages.IndexOf(page), state));
			}
			if (m_TabPrimitivesHost.Visible)
			{
				foreach (TabPrimitive primitive in m_TabPrimitivesHost.TabPrimitives)
				{
					primitive.Draw(g);
				}
			}
			g.DrawRectangle(SystemPens.ControlDark, 0, StripHeight, Width - 1, Height - StripHeight - 1);
		}

		/// <summary>Selects, closes or presses what is under the pointer.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			TabPrimitive primitive = PrimitiveAt(e.Location);
			if (primitive != null)
			{
				primitive.State = TabPrimitiveState.Pressed;
				Invalidate();
				return;
			}
			int index = HitTestTabs(e.Location);
			if (index < 0)
			{
				return;
			}
			TabPageAdv page = m_TabPages[index];
			if (m_ShowTabCloseButton && CloseButtonBounds(m_TabBounds[page]).Contains(e.Location))
			{
				page.Close();
				return;
			}
			SelectedTab = page;
			m_DragPage = m_UserMoveTabs ? page : null;
		}

		/// <summary>Clicks a pressed primitive or drops a dragged tab.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			foreach (TabPrimitive primitive in m_TabPrimitivesHost.TabPrimitives)
			{
				if (primitive.State == TabPrimitiveState.Pressed)
				{
					primitive.State = primitive.Bounds.Contains(e.Location) ? TabPrimitiveState.Hot : TabPrimitiveState.Normal;
					Invalidate();
					if (primitive.Enabled && primitive.Bounds.Contains(e.Location))
					{
						OnTabPrimitiveClick(new TabPrimitiveClickEventArgs(primitive));
					}
					return;
				}
			}
			int target = HitTestTabs(e.Location);
			if (m_DragPage != null && target >= 0 && m_TabPages[target] != m_DragPage)
			{
				m_TabPages.List.Remove(m_DragPage);
				m_TabPages.List.Insert(target, m_DragPage);
				LayoutTabs();
			}
			m_DragPage = null;
		}

		/// <summary>Tracks the primitive under the pointer and its tool tip.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			TabPrimitive primitive = PrimitiveAt(e.Location);
			if (primitive != m_HotPrimitive)
			{
				if (m_HotPrimitive != null && m_HotPrimitive.State == TabPrimitiveState.Hot)
				{
					m_HotPrimitive.State = TabPrimitiveState.Normal;
				}
				if (primitive != null && primitive.State == TabPrimitiveState.Normal)
				{
					primitive.State = TabPrimitiveState.Hot;
				}
				m_HotPrimitive = primitive;
				string text = m_ShowToolTips && primitive != null ? primitive.ToolTip : string.Empty;
				if (text != m_ToolTipText)
				{
					m_ToolTipText = text;
					m_ToolTip.SetToolTip(this, text);
				}
				Invalidate();
			}
			else if (m_HotTrack)
			{
				Invalidate(new Rectangle(0, 0, Width, StripHeight));
			}
		}

		/// <summary>Clears the hover state.</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (m_HotPrimitive != null)
			{
				m_HotPrimitive.State = TabPrimitiveState.Normal;
				m_HotPrimitive = null;
			}
			Invalidate();
		}

		/// <summary>Places the pages at the new size.</summary>
		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			LayoutTabs();
		}

		/// <summary>Lays out the tabs for the new font.</summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			LayoutTabs();
		}

		/// <summary>Releases the tool tip.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_ToolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
