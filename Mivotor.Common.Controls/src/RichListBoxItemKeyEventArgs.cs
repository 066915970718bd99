/*
 * Bundles a key event with the list box and item it concerns. Handled starts false and is the only
 * value a handler can change, so whoever raised the event can read it back afterwards.
 */
using System;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public class RichListBoxItemKeyEventArgs : EventArgs
	{
		#region member variables

		private KeyEventArgs m_Key;
		private RichListBox m_ListBox;
		private RichListBoxItem m_Item;
		private bool m_Handled;

		#endregion member variables

		#region properties

		public KeyEventArgs Key{get{return m_Key;}}
		
		public RichListBox ListBox{get{return m_ListBox;}}
		
		public RichListBoxItem Item{get{return m_Item;}}
		
		public bool Handled{get{return m_Handled;}set{m_Handled = value;}}
		
		#endregion properties

		#region methods

		public RichListBoxItemKeyEventArgs(KeyEventArgs key, RichListBox listBox, RichListBoxItem item)
		{
			m_Key = key;
			m_ListBox = listBox;
			m_Item = item;

			m_Handled = false;
		}

		#endregion methods
	}
}
