// Stands in for Android.Animation.StateListAnimator: nothing is animated here.
namespace Android.Animation
{
    public partial class StateListAnimator : Java.Lang.Object
    {
    }
}
