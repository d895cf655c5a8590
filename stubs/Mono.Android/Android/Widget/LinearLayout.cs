// Stands in for Android.Widget's layouts (LinearLayout, FrameLayout, RelativeLayout, ScrollView): view groups
// that keep their children and orientation; nothing is measured or drawn.
using Android.Content;

namespace Android.Widget
{
    public partial class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The attribute set is ignored, so XML attributes such as orientation have no effect here;
        /// Android reads them from attrs.
        /// </summary>
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            /// <summary>
            /// Gravity starts at None (0) here, while Android's LinearLayout.LayoutParams starts
            /// gravity at -1, meaning none set.
            /// </summary>
            public Android.Views.GravityFlags Gravity { get; set; }

            public float Weight { get; set; }
        }
    }

    public partial class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, Android.Views.GravityFlags gravity)
                : base(width, height)
            {
                Gravity = gravity;
            }

            public Android.Views.GravityFlags Gravity { get; set; }
        }
    }

    public partial class RelativeLayout : Android.Views.ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public new partial class LayoutParams : Android.Views.ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
