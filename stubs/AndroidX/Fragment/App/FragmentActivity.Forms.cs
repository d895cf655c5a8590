// Stands in for AndroidX.Fragment.App.FragmentActivity (the Forms platform's pieces).
namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
    }
}
