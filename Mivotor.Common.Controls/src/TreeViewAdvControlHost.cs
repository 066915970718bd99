using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
	public class TreeViewAdvControlHost : ToolStripControlHost
	{
		public TreeViewAdvControlHost()
			: base(new TreeViewAdvDropDownItem())
		{
			// Leaving the tree moves focus to the parent strip, which clears the hover highlight.
			AutoSize = true;

			// Lose focus when it is not being interacted with to cancel the hover highlight
			TreeControl.MouseLeave += OnTreeControlMouseLeave;
		}

		void OnTreeControlMouseLeave(object sender, EventArgs e)
		{
			// Lose focus by moving it to the parent
			if (Parent != null)
				Parent.Focus();
		}

		public TreeViewAdvDropDownItem TreeControl { get { return Control as TreeViewAdvDropDownItem; } }

		/// <summary>
		/// Reports the focus of the hosted tree control.
		/// </summary>
		public override bool Focused
		{
			get { return TreeControl.Focused; }
		}
	}
}
