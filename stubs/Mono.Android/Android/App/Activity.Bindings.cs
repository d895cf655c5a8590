// Stands in for the JNI constructor of Android.App.Activity that bound libraries call.
using System;
using Android.Runtime;

namespace Android.App
{
    public partial class Activity : Android.Views.ContextThemeWrapper
    {
        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
