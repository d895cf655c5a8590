// Stands in for the Xamanimation package: the callers import its namespaces (and name it in XAML)
// but use none of its animations, so the namespaces only need to exist.
namespace Xamanimation
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamanimation.Orientation
{
    internal static class NamespaceMarker
    {
    }
}
