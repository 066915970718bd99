/*
 * Cloneable brush settings that create a Brush and expose a Changed event.
 */
using System;
using System.Drawing;

namespace Mivotor.Common.Controls
{
	public interface IBrushTypeSettings : ICloneable
	{
		System.Drawing.Brush CreateBrush();
		event EventHandler Changed;
	}
}
