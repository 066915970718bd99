// Stand-in for the Formula One spreadsheet ActiveX (CM7RE interop), written from this library's calls.

namespace CM7RE
{
	/// <summary>A rectangle in twips.</summary>
	public class F1Rect
	{
		internal F1Rect(int left, int top, int width, int height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		/// <summary>Left edge in twips.</summary>
		public int Left { get; private set; }
		/// <summary>Top edge in twips.</summary>
		public int Top { get; private set; }
		/// <summary>Width in twips.</summary>
		public int Width { get; private set; }
		/// <summary>Height in twips.</summary>
		public int Height { get; private set; }
	}
}
