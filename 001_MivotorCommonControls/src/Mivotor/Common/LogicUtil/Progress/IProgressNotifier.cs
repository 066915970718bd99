namespace Mivotor.Common.LogicUtil.Progress
{
	/// <summary>
	/// Lets an operation report its progress and learn whether it was cancelled.
	/// </summary>
	public interface IProgressNotifier
	{
		/// <summary>
		/// Whether the user has cancelled the operation.
		/// </summary>
		bool IsCancelled { get; }

		/// <summary>
		/// Reports that <paramref name="percentProgress"/> percent of the operation is done, with an optional text.
		/// </summary>
		void UpdateProgress(double percentProgress, string text = null);
	}
}
