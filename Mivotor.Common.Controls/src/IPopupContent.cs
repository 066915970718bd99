/*
 * Popup content that commits or signals Done and Cancelled.
 */
using System;

namespace Mivotor.Common.Controls
{
	public interface IPopupContent
	{
		event EventHandler<EventArgs> Done;
		event EventHandler<EventArgs> Cancelled;

		void Commit();
		void PopupShown();
	}
}
