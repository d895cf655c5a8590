// Stands in for Android.OS's Handler and Looper: work posted to the main looper runs on the Forms main-thread
// dispatcher.
using System;

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public partial class Handler : Java.Lang.Object
    {
        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
            return true;
        }
    }
}
