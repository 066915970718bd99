// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A page of a TabControlAdv; its Text is the tab caption. Close asks the Closing handlers
	/// and, unless they cancel, removes the page from its tab control.
	/// </summary>
	public class TabPageAdv : Panel
	{
		private bool m_TabVisible = true;
		private Color m_TabBackColor = Color.Empty;

		/// <summary>
		/// Occurs before the page is closed; Cancel keeps it.
		/// </summary>
		public event EventHandler<TabPageAdvClosingEventArgs> Closing;

		/// <summary>
		/// Creates a page.
		/// </summary>
		public TabPageAdv()
		{
			BackColor = SystemColors.Window;
		}

		/// <summary>
		/// Creates a page with the caption <paramref name="text"/>.
		/// </summary>
		public TabPageAdv(string text)
			: this()
		{
			Text = text;
		}

		private TabControlAdv TabControl
		{
			get { return Parent as TabControlAdv; }
		}

		/// <summary>Gets or sets whether the page has a tab.</summary>
		public bool TabVisible
		{
			get { return m_TabVisible; }
			set
			{
				if (m_TabVisible != value)
				{
					m_TabVisible = value;
					if (TabControl != null)
					{
						TabControl.LayoutTabs();
					}
				}
			}
		}

		/// <summary>Sets the back colour of the tab.</summary>
		public Color TabBackColor
		{
			set { m_TabBackColor = value; if (TabControl != null) TabControl.Invalidate(); }
		}

		internal Color TabColor
		{
			get { return m_TabBackColor; }
		}

		/// <summary>
		/// Raises Closing and, unless cancelled, removes the page from its tab control.
		/// </summary>
		public void Close()
		{
			TabPageAdvClosingEventArgs args = new TabPageAdvClosingEventArgs();
			EventHandler<TabPageAdvClosingEventArgs> handler = Closing;
			if (handler != null)
			{
				handler(this, args);
			}
			if (!args.Cancel && TabControl != null)
			{
				TabControl.TabPagesCore.Remove(this);
			}
		}

		/// <summary>Updates the tab caption.</summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (TabControl != null)
			{
				TabControl.LayoutTabs();
			}
		}
	}
}
