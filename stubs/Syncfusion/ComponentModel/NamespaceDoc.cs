// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.ComponentModel
{
	/// <summary>
	/// The library imports this namespace; nothing of it is used.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
