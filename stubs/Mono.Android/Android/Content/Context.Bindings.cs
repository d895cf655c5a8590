// Stands in for the JNI constructors of Android.Content's Context, ContextWrapper and BroadcastReceiver and for
// Intent, as bound libraries name them: a peer made from a handle of the stand-in's Java side.
using System;
using Android.Runtime;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class Intent : Java.Lang.Object
    {
        public Android.OS.Bundle Extras { get; set; }
    }

    /// <summary>
    /// Stands in for Android.Content.BroadcastReceiver: a receiver the app or a library registers.
    /// </summary>
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }
}
