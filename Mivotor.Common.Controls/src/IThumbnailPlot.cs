/*
 * Renders a thumbnail of a DataItem of type T with a settable brush and pen. The output is either
 * a bitmap Image or a Metafile, and one Metafile overload also takes a styles dictionary.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Mivotor.Common.Controls
{
	public interface IThumbnailPlot<T>
	{
		ThumbnailType ThumbnailType { get; }

		Brush BackgroundBrush { get; set; }

		Pen Pen { get; set; }

		T DataItem { get; set; }

		Image CreateBitmap(int width, int height);

		Metafile CreateMetafile(int width, int height);

		Metafile CreateMetafile(int width, int height, IDictionary<string, object> styles);
	}
}
