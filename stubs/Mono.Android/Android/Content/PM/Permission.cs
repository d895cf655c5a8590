// Stands in for Android.Content.PM.Permission, the result of a permission request.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
