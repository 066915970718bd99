// Stand-in for System.Printing.LocalPrintServer, written from this library's calls.

namespace System.Printing
{
	/// <summary>
	/// The print server of this machine. Here the machine's own print system serves the
	/// printers that System.Drawing.Printing lists, so opening it always succeeds.
	/// </summary>
	public class LocalPrintServer
	{
		/// <summary>
		/// Opens the print server of this machine.
		/// </summary>
		public LocalPrintServer()
		{
		}
	}
}
