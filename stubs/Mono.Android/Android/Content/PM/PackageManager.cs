// Stands in for Android.Content.PM.PackageManager: no other apps are installed here.
namespace Android.Content.PM
{
    public partial class PackageManager : Java.Lang.Object
    {
    }
}
