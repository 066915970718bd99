// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Data for drawing one tab of a TabControlAdv.
	/// </summary>
	public class DrawTabEventArgs : EventArgs
	{
		private readonly int m_Index;

		internal DrawTabEventArgs(Graphics graphics, Rectangle bounds, int index, DrawItemState state)
		{
			Graphics = graphics;
			Bounds = bounds;
			m_Index = index;
			State = state;
		}

		internal Graphics Graphics { get; private set; }

		internal Rectangle Bounds { get; private set; }

		/// <summary>Gets the index of the page in TabPages.</summary>
		public int Index
		{
			get { return m_Index; }
		}

		/// <summary>Gets or sets the state the tab is drawn in.</summary>
		public DrawItemState State { get; set; }
	}
}
