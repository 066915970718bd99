// Stand-in for the Syncfusion toolkit, written from this library's calls.
namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A named node style.
	/// </summary>
	public class StyleNamePair
	{
		private readonly string m_Name;
		private readonly TreeNodeAdvStyleInfo m_Style;

		/// <summary>
		/// Pairs <paramref name="name"/> with <paramref name="style"/>.
		/// </summary>
		public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
		{
			m_Name = name;
			m_Style = style;
		}
	}
}
