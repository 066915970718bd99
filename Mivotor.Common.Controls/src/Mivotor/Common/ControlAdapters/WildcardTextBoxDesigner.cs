namespace Mivotor.Common.ControlAdapters
{
	using System.Windows.Forms.Design;

	/// <summary>
	/// Designer of the wildcard text box: its height follows its text box and button, so it can
	/// be sized horizontally only.
	/// </summary>
	public class WildcardTextBoxDesigner : ControlDesigner
	{
		/// <summary>
		/// The sizing handles offered in the designer: all but the top and bottom ones.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get { return base.SelectionRules & ~( SelectionRules.TopSizeable | SelectionRules.BottomSizeable ); }
		}
	}
}
