namespace Mivotor.Common.LogicUtil.Progress
{
	/// <summary>
	/// Lets an operation report its progress and learn whether it was cancelled.
	/// </summary>
	public interface IProgressNotifier
	{
	}
}
