using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Holds the designer host of a control; when none was set, the host of the control's site is used.
	/// </summary>
	public class DesignerHostWrapper
	{
		private readonly Control m_Owner;
		private IDesignerHost m_Host;

		/// <summary>
		/// Initializes a new instance for the owner control.
		/// </summary>
		public DesignerHostWrapper( Control owner )
		{
			m_Owner = owner;
		}

		/// <summary>
		/// Gets or sets the designer host; null when the control is not designed.
		/// </summary>
		public IDesignerHost Host
		{
			get
			{
				if (m_Host == null && m_Owner != null && m_Owner.Site != null)
				{
					return m_Owner.Site.GetService( typeof( IDesignerHost ) ) as IDesignerHost;
				}
				return m_Host;
			}
			set { m_Host = value; }
		}
	}
}
