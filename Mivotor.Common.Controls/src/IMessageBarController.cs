/*
 * Read-only view of one message bar's text, state, importance and buttons. INotifyPropertyChanged
 * signals changes, and handler methods receive button, help and link responses.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	public interface IMessageBarController : INotifyPropertyChanged
	{
		string Message { get; }
		bool Enabled { get; }
		bool Visible { get; }
		MessageImportance Importance { get; }
		MessageBoxButtons Buttons { get; }
		bool HelpButtonVisible { get; }

		void HandleResponse(DialogResult result);
		void HandleHelpRequest();
		void HandleLinkClicked(string id);
	}
}
