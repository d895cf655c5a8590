// Stands in for NativeMedia's Android Platform: Init is given the activity the gallery works from (nothing more
// is needed here; saving goes to the gallery folder under the app's data folder).
namespace NativeMedia
{
    public static partial class Platform
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }
}
