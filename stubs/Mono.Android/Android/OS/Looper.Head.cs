// Stands in for Android.OS.Looper's loop: work posted to the main thread runs on the Forms dispatcher, so the
// main thread's loop waits until it is told to quit.
using System.Threading;

namespace Android.OS
{
    public partial class Looper
    {
        private readonly ManualResetEventSlim _quit = new ManualResetEventSlim();

        /// <summary>
        /// Runs the main looper's loop on the calling thread until it quits.
        /// </summary>
        public static void Loop() => MainLooper._quit.Wait();

        public void Quit() => _quit.Set();
    }
}
