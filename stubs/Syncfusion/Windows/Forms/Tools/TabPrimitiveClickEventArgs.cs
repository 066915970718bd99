// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Data of a click on a tab primitive.
	/// </summary>
	public class TabPrimitiveClickEventArgs : EventArgs
	{
		private readonly TabPrimitive m_TabPrimitive;

		internal TabPrimitiveClickEventArgs(TabPrimitive primitive)
		{
			m_TabPrimitive = primitive;
		}

		/// <summary>Gets the clicked primitive.</summary>
		public TabPrimitive TabPrimitive
		{
			get { return m_TabPrimitive; }
		}
	}
}
