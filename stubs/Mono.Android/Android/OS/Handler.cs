// Stands in for Android.OS.Handler and Looper: the main looper is the Forms main-thread dispatcher
// (Xamarin.Forms.Device.BeginInvokeOnMainThread); before Forms has its platform services, work runs at once on
// the calling thread.
using System;
using System.Threading.Tasks;

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        public static Looper MyLooper() => MainLooper;

        /// <summary>
        /// Whether Forms has its platform services (and so a main-thread dispatcher).
        /// </summary>
        public static bool HasDispatcher
        {
            get
            {
                try
                {
                    return Xamarin.Forms.Device.PlatformServices != null;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        internal static void Post(Action action)
        {
            if (!HasDispatcher)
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
