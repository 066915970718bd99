namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// A wildcard pattern offered for a text box, with a text that explains it.
	/// </summary>
	public interface IWildcard
	{
		/// <summary>
		/// The pattern, for example "*".
		/// </summary>
		string Pattern { get; }

		/// <summary>
		/// What the pattern matches.
		/// </summary>
		string Description { get; }
	}
}
