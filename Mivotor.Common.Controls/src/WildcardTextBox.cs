/*
 * Pairs a text box with a button whose context menu lists the wildcards in WildcardList, and
 * choosing an entry inserts that wildcard's pattern into the text. The menu follows the list
 * through the BindingList ListChanged event, so callers edit WildcardList rather than the menu.
 * The control's height is held to the taller of its two child controls.
 */
namespace Mivotor.Common.Controls
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Windows.Forms;

	using Mivotor.Common.Utilities;
    using Mivotor.Common.ControlAdapters;

	[Designer(typeof(WildcardTextBoxDesigner))]
	public class WildcardTextBox : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox m_TextBox;
		private System.Windows.Forms.Button m_PatternChoice;
		private System.Windows.Forms.ContextMenu m_ContextMenu;
		private CustomTableLayoutPanel customTableLayoutPanel1;

		/// <summary>
		/// Kept as a BindingList because the constructor casts it to subscribe to ListChanged.
		/// </summary>
		private IList<IWildcard> m_WildcardList = new BindingList<IWildcard>();

		public WildcardTextBox()
		{
			this.InitializeComponent();

			(this.m_WildcardList as BindingList<IWildcard>).ListChanged += new ListChangedEventHandler(this.OnWildcardTextBoxListChanged);
		}

		public override string Text
		{
			get
			{
				return this.m_TextBox.Text;
			}

			set
			{
				this.m_TextBox.Text = value;
			}
		}

		public IList<IWildcard> WildcardList
		{
			get
			{
				return this.m_WildcardList;
			}
		}

		private void OnWildcardTextBoxListChanged(object sender, ListChangedEventArgs e)
		{
			MenuItem menuItem = null;

			// Each added wildcard becomes a menu item appended at the end, tagged with the
			// wildcard so the click handler can read its pattern.
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				IWildcard wildcard = this.m_WildcardList[e.NewIndex];
				menuItem = new MenuItem(string.Format(CultureInfo.InvariantCulture, "{0} \t {1}", wildcard.Pattern, wildcard.Description));
				menuItem.Click += new EventHandler(this.OnPatternItemClick);
				menuItem.Tag = wildcard;
				menuItem.Name = wildcard.Pattern;
				this.m_ContextMenu.MenuItems.Add(menuItem);
			}

			if (e.ListChangedType == ListChangedType.ItemDeleted)
			{
				// Removal takes the menu item at the deleted wildcard's list index, which relies
				// on menu positions mirroring list positions.
				menuItem = this.m_ContextMenu.MenuItems[e.NewIndex];
				if (menuItem != null)
				{
					menuItem.Click -= this.OnPatternItemClick;
					this.m_ContextMenu.MenuItems.Remove(menuItem);
				}
			}
		}

		private void OnPatternItemClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;

			if (menuItem != null)
			{
				IWildcard wildcard = menuItem.Tag as IWildcard;

				if (wildcard != null)
				{
					int currentInsertPos = this.m_TextBox.SelectionStart;
					// Inserts at the caret: text "ab" with caret 1 and pattern "*" becomes "a*b".
					this.m_TextBox.Text = this.m_TextBox.Text.Insert(currentInsertPos, wildcard.Pattern);
					// The caret then goes to the end of the whole text, not to just after the
					// inserted pattern.
					this.m_TextBox.SelectionStart = this.m_TextBox.Text.Length;
					this.m_TextBox.Focus();
				}
			}
		}

		private void OnPatternChoiceClick(object sender, EventArgs e)
		{
			Point point = new Point();
			// Opens the menu 2 pixels right of the button's right edge, level with its top, in
			// this control's coordinates.
			point.X = this.m_PatternChoice.Location.X + this.m_PatternChoice.Width + 2;
			point.Y = this.m_PatternChoice.Location.Y;
			this.m_ContextMenu.Show(this, point);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// The requested height is ignored; a 20-pixel text box beside a 23-pixel button gives
			// 23.
			base.SetBoundsCore(x, y, width, this.m_TextBox.Height > this.m_PatternChoice.Height ? this.m_TextBox.Height : this.m_PatternChoice.Height, specified);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WildcardTextBox));
			this.m_ContextMenu = new System.Windows.Forms.ContextMenu();
			this.customTableLayoutPanel1 = new Common.Controls.CustomTableLayoutPanel();
			this.m_PatternChoice = new System.Windows.Forms.Button();
			this.m_TextBox = new System.Windows.Forms.TextBox();
			this.customTableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// customTableLayoutPanel1
			// 
			resources.ApplyResources(this.customTableLayoutPanel1, "customTableLayoutPanel1");
			this.customTableLayoutPanel1.Controls.Add(this.m_PatternChoice, 1, 0);
			this.customTableLayoutPanel1.Controls.Add(this.m_TextBox, 0, 0);
			this.customTableLayoutPanel1.Name = "customTableLayoutPanel1";
			// 
			// m_PatternChoice
			// 
			resources.ApplyResources(this.m_PatternChoice, "m_PatternChoice");
			this.m_PatternChoice.Name = "m_PatternChoice";
			this.m_PatternChoice.UseCompatibleTextRendering = true;
			this.m_PatternChoice.UseVisualStyleBackColor = true;
			this.m_PatternChoice.Click += new System.EventHandler(this.OnPatternChoiceClick);
			// 
			// m_TextBox
			// 
			resources.ApplyResources(this.m_TextBox, "m_TextBox");
			this.m_TextBox.Name = "m_TextBox";
			// 
			// WildcardTextBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.customTableLayoutPanel1);
			this.MinimumSize = new System.Drawing.Size(20, 20);
			this.Name = "WildcardTextBox";
			resources.ApplyResources(this, "$this");
			this.customTableLayoutPanel1.ResumeLayout(false);
			this.customTableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
