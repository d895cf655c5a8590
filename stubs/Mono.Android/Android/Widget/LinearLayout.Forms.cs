// Stands in for Android.Widget.LinearLayout: a view group whose children stand one after the other.
using Android.Content;

namespace Android.Widget
{
    public partial class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
