// Stands in for Xamarin.Essentials' AppActions: the app's shortcuts are kept (no launcher shows them).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class AppActions
    {
        public static IReadOnlyList<AppAction> Actions { get; private set; } = new AppAction[0];

        public static Task SetAsync(params AppAction[] actions)
        {
            // Only the list is stored, so no launcher shortcut is ever created; Essentials
            // registers these as shortcuts and throws FeatureNotSupportedException where they are
            // not supported.
            Actions = actions.ToList();
            return Task.CompletedTask;
        }
    }

    public partial class AppAction
    {
        public AppAction(string id, string title, string subtitle = null, string icon = null)
        {
            Id = id;
            Title = title;
            Subtitle = subtitle;
            Icon = icon;
        }

        public string Id { get; }

        public string Title { get; }

        public string Subtitle { get; }

        public string Icon { get; }
    }
}
