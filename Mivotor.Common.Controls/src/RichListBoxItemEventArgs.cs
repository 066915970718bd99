/*
 * Carries a mouse or selection notification about a list item, and optionally one control on it,
 * along with the raw mouse arguments and a position. Item, control, action and mouse are fixed at
 * construction; only X and Y can be changed afterwards. The shorter constructors chain to the full
 * one, passing a null control, and the two-argument form also passes a null mouse and -1 for both
 * coordinates.
 */
using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public class RichListBoxItemEventArgs : EventArgs
	{
		#region subclasses

		public enum ActionType
		{
			None,
			ItemLeftClicked,
			ItemMiddleClicked,
			ItemRightClicked,
			ControlLeftClicked,
			ControlMiddleClicked,
			ControlRightClicked,
			ItemLeftDoubleClicked,
			ItemMiddleDoubleClicked,
			ItemRightDoubleClicked,
			ControlLeftDoubleClicked,
			ControlMiddleDoubleClicked,
			ControlRightDoubleClicked,
			SelectedChanged
		}
		
		#endregion subclasses

		#region member variables

		private RichListBoxItem m_Item;
		private RichListBoxItemControl m_Control;
		private ActionType m_Action;
		private MouseEventArgs m_Mouse;
		private int m_X;
		private int m_Y;

		#endregion member variables

		#region properties

		/// <summary>
		/// Read through the item on each access, so it is null when there is no item or the item
		/// has no list box.
		/// </summary>
		public RichListBox ListBox{get{return (m_Item != null ? m_Item.ListBox : null);}}

		public RichListBoxItem Item{get{return m_Item;}}

		public RichListBoxItemControl Control{get{return m_Control;}}

		public ActionType Action{get{return m_Action;}}

		public MouseEventArgs Mouse{get{return m_Mouse;}}

		public int X{get{return m_X;}set{m_X = value;}}

		public int Y{get{return m_Y;}set{m_Y = value;}}
		#endregion properties

		#region methods

		public RichListBoxItemEventArgs(RichListBoxItem item, RichListBoxItemControl control, 
			ActionType action, MouseEventArgs mouse, int x, int y) : base()
		{
			m_Item = item;
			m_Control = control;
			m_Action = action;
			m_Mouse = mouse;
			m_X = x;
			m_Y = y;
		}

		public RichListBoxItemEventArgs(RichListBoxItem item, 
			ActionType action, MouseEventArgs mouse, int x, int y) 
			: this(item, null, action, mouse, x, y){}

		/// <summary>
		/// With no mouse data given, X and Y are -1, so handlers cannot take a position from this
		/// form.
		/// </summary>
		public RichListBoxItemEventArgs(RichListBoxItem item, ActionType action) 
			: this(item, null, action, null, - 1, -1){}
		#endregion methods
	}
}
