// Stands in for AndroidX.Core.Widget.NestedScrollView: a scroll view.
using Android.Content;

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context context)
            : base(context)
        {
        }
    }
}
