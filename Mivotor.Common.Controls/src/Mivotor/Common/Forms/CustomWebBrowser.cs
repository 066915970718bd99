using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Forms
{
	// ------------------------------------------------------------------------------
	/// <summary>
	/// A web browser whose start address is given as text, so that it can be edited in a
	/// properties grid and stored.
	/// </summary>
	// ------------------------------------------------------------------------------
	public class CustomWebBrowser : WebBrowser
	{
		#region Instance Fields

		private string m_UriOriginalString;

		#endregion // Instance Fields

		#region Properties

		// ------------------------------------------------------------------------------
		/// <summary>
		/// The start address as it was written. Setting it navigates there; an empty text
		/// navigates nowhere, and a text that is not an absolute URI throws
		/// <see cref="UriFormatException"/> and leaves the address unchanged.
		/// </summary>
		// ------------------------------------------------------------------------------
		[DefaultValue( null )]
		public string UriOriginalString
		{
			get { return m_UriOriginalString; }
			set
			{
				if ( String.IsNullOrEmpty( value ) )
				{
					m_UriOriginalString = value;
					return;
				}

				Uri uri = new Uri( value, UriKind.Absolute );
				m_UriOriginalString = value;
				this.Url = uri;
			}
		}

		#endregion // Properties
	}
}
