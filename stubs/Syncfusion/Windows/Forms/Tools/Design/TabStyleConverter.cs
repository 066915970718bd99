// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.Design
{
	/// <summary>
	/// Converter of TabControlAdv.TabStyle.
	/// </summary>
	public class TabStyleConverter : TypeConverter
	{
	}
}
