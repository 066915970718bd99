using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// A split container that keeps the first splitter distance it is given and applies it again
	/// once the control is created, when its final size is known; a distance set earlier may have
	/// been changed by the layout in between.
	/// </summary>
	// ------------------------------------------------------------------------------
	public class CustomSplitContainer : SplitContainer
	{
		#region Instance Fields

		private int m_StoredSplitterDistance = int.MinValue;

		#endregion // Instance Fields

		#region Properties

		// ------------------------------------------------------------------------------
		/// <summary>
		/// The splitter distance to apply when the control is created; int.MinValue while none is
		/// stored.
		/// </summary>
		// ------------------------------------------------------------------------------
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int StoredSplitterDistance
		{
			get { return m_StoredSplitterDistance; }
			set { m_StoredSplitterDistance = value; }
		}

		#endregion // Properties

		#region Methods

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Tells whether the container, or one of the controls it sits in, is being edited in a
		/// designer.
		/// </summary>
		/// <returns>True in a designer.</returns>
		// ------------------------------------------------------------------------------
		public bool IsDesignMode()
		{
			for ( Control control = this; control != null; control = control.Parent )
			{
				if ( control.Site != null && control.Site.DesignMode )
				{
					return true;
				}
			}
			return false;
		}

		#endregion // Methods

		#region Implementation

		// ------------------------------------------------------------------------------
		/// <summary>
		/// Applies the stored splitter distance once the control is created; a distance the
		/// current size does not allow is dropped.
		/// </summary>
		// ------------------------------------------------------------------------------
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			if ( m_StoredSplitterDistance != int.MinValue )
			{
				try
				{
					this.SplitterDistance = m_StoredSplitterDistance;
				}
				catch ( ArgumentException )
				{
				}
				catch ( InvalidOperationException )
				{
				}
			}
		}

		#endregion // Implementation
	}
}
