// Stands in for Android.OS.Bundle as bound libraries name it.
namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
    }
}
