using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// The root of the property filters: it wraps a control and gives the subclasses the control's
	/// own property descriptors, so that the values they set go through the component model (and,
	/// in a designer, through its change notifications and undo).
	/// </summary>
	// ------------------------------------------------------------------------------
	public class BasicPropertyFilter
	{
		#region Instance Fields

		private Control m_Control;

		#endregion // Instance Fields

		#region Construction and Destruction

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Creates a filter for the given control.
		/// </summary>
		/// <param name="control">The control whose properties are filtered.</param>
		// ------------------------------------------------------------------------------
		public BasicPropertyFilter( Control control )
		{
			m_Control = control;
		}

		#endregion // Construction and Destruction

		#region Properties

		// ------------------------------------------------------------------------------
		/// <summary>
		/// The filtered control, the component the property descriptors write to.
		/// </summary>
		// ------------------------------------------------------------------------------
		[Browsable( false )]
		protected Control Control
		{
			get { return m_Control; }
			set { m_Control = value; }
		}

		// ------------------------------------------------------------------------------
		/// <summary>
		/// The property descriptors of the filtered control as the component model gives them
		/// (a designer's filtered and shadowed ones while the control is sited in a designer).
		/// </summary>
		// ------------------------------------------------------------------------------
		[Browsable( false )]
		protected PropertyDescriptorCollection PropertyCollection
		{
			get { return TypeDescriptor.GetProperties( m_Control ); }
		}

		#endregion // Properties
	}
}
