// Stands in for the JNI constructors of Android.Views' View, ViewGroup, ContextThemeWrapper and Animation, and
// for MotionEvent and View.IOnTouchListener, as bound libraries name them: a peer made from a handle of the
// stand-in's Java side.
using System;
using Android.Runtime;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public partial interface IOnTouchListener : IJavaObject
        {
        }
    }

    public partial class ViewGroup : View
    {
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Lays out the children; nothing is laid out here, a bound layout overrides it.
        /// </summary>
        protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }

    public partial class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed partial class MotionEvent : Java.Lang.Object
    {
    }
}

namespace Android.Views.Animations
{
    public partial class Animation : Java.Lang.Object
    {
        protected Animation(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
