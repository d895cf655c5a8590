// Stands in for Android.Views.Window (the Forms platform's pieces): the status bar colour set is kept.
namespace Android.Views
{
    public partial class Window : Java.Lang.Object
    {
        public Window(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; }

        public Android.Graphics.Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;
    }
}
