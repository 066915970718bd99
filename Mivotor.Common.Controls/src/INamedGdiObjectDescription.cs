/*
 * A named description of a GDI object that exposes a Changed event.
 */
using System;

namespace Mivotor.Common.Controls
{
	public interface INamedGdiObjectDescription
	{
		string Name { get; }
		event EventHandler Changed;
	}
}
