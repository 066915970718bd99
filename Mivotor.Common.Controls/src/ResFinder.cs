/// <summary>
/// Anchor type outside any namespace, so that <c>[ToolboxBitmap(typeof(ResFinder), name)]</c>
/// finds the embedded resource by exactly the name given.
/// </summary>
internal class ResFinder
{
}
