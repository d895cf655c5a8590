// Stands in for Android.OS.Looper: the main thread's loop. Work posted to the main thread runs on the Forms
// dispatcher, so the loop waits until it is told to quit.
using System.Threading;

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        private readonly ManualResetEventSlim _quit = new ManualResetEventSlim();

        public static Looper MainLooper { get; private set; }

        public static void PrepareMainLooper() => MainLooper ??= new Looper();

        /// <summary>
        /// Runs the main looper's loop on the calling thread until Quit.
        /// </summary>
        public static void Loop() => MainLooper._quit.Wait();

        public void Quit() => _quit.Set();
    }
}
