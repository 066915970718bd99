/*
 * Defines string constants that name four progress node kinds: injection, info, calculation and
 * error.
 */
namespace Mivotor.Common.Controls
{
    public class ProgressNodeType
    {
        public const string InjectionNode = "InjectionNode";
        public const string InfoNode = "InfoNode";
        public const string CalculationNode = "CalculationNode";
        public const string ErrorNode = "ErrorNode";
    }
}
