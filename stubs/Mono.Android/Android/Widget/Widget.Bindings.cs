// Stands in for the Android.Widget types bound libraries name (GridView, SeekBar, ImageView, PopupWindow): a
// peer made from a handle of the stand-in's Java side; nothing is drawn.
using System;
using Android.Runtime;

namespace Android.Widget
{
    public partial class GridView : Android.Views.ViewGroup
    {
        protected GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class SeekBar : Android.Views.View
    {
        protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class ImageView : Android.Views.View
    {
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class PopupWindow : Java.Lang.Object
    {
        protected PopupWindow(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
