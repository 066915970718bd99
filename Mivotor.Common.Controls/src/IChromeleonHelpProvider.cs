/*
 * Opens help for one of the HelpTopic values.
 */
namespace Mivotor.Common.Controls
{
	public interface IChromeleonHelpProvider
	{
		void InvokeHelp(HelpTopic topic);
	}
}
