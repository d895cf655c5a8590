// Stands in for Android.Net.Uri as bound libraries name it.
namespace Android.Net
{
    public abstract partial class Uri : Java.Lang.Object
    {
    }
}
