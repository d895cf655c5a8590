// Stands in for Android.OS.Handler and Looper: the main looper is the Forms main-thread dispatcher
// (Xamarin.Forms.Device.BeginInvokeOnMainThread); before Forms has its platform services, work runs at once on
// the calling thread.
using System;
using System.Threading.Tasks;

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;

        internal static void Post(Action action)
        {
            if (Xamarin.Forms.Device.PlatformServices == null)
            {
                action();
                return;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }

    public partial class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public Looper Looper => Looper.MainLooper;

        public bool Post(Action action)
        {
            Looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Looper.Post(action));
            return true;
        }
    }
}
