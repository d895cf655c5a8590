/*
 * Two-value option, All or Any; All is the enum's default value.
 */
namespace Presentation.Implementation.Presentation.Extractor
{
    public enum MatchingStrategy
    {
        All,
        Any
    }
}
