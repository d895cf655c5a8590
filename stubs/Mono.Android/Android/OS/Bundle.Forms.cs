// Stands in for Android.OS.Bundle (the Forms platform's pieces).
namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
    }
}
