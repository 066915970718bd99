/*
 * A cell renderer that is disposable and bound to a settable CellRange.
 */
using System;

namespace Mivotor.Common.Controls
{
	public interface ICellRangeRenderer : ICellRenderer, IDisposable
	{
		CellRange Range { get; set; }
	}
}
