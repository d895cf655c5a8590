// Stands in for AndroidX.Core.View.ViewCompat (the Forms platform's pieces): the view's own elevation.
namespace AndroidX.Core.View
{
    public static partial class ViewCompat
    {
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
    }
}
