// Stand-in for the Syncfusion toolkit, written from this library's calls.
using System.Windows.Forms.Design;

namespace Syncfusion.Windows.Forms.Tools.Design
{
	/// <summary>
	/// Designer of ColorPickerUIAdv.
	/// </summary>
	public class ColorPickerUIAdvDesigner : ControlDesigner
	{
	}
}
