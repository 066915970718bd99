// Stand-in for the Formula One spreadsheet ActiveX (CM7RE interop), written from this library's calls.

namespace CM7RE
{
	/// <summary>An entry of the built-in number format list, advanced in place by GetNextNumberFormat.</summary>
	public class F1NumberFormat
	{
		internal int Index;

		internal F1NumberFormat(int index, string format, F1FormatTypeConstants type)
		{
			Index = index;
			NumberFormat = format;
			Type = type;
		}

		/// <summary>Gets the format string.</summary>
		public string NumberFormat { get; internal set; }

		/// <summary>Gets the kind of the format.</summary>
		public F1FormatTypeConstants Type { get; internal set; }
	}
}
