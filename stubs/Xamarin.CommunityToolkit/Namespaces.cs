// Part of the Xamarin.CommunityToolkit stand-in: namespaces (and the static class GridRowsColumns)
// that the callers import but take nothing from, so they only need to exist.
namespace Xamarin.CommunityToolkit.UI.Views.Internals
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Effects.Touch
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Markup
{
    /// <summary>
    /// Imported with <c>using static</c>; none of its grid helpers is called.
    /// </summary>
    public static class GridRowsColumns
    {
    }
}
