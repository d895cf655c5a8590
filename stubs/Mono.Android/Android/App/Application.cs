// Stands in for Android.App.Application: the app object; its static Context is the application created last,
// or a plain context over the data folder while there is none. Its SynchronizationContext posts to the main thread.
using System;

namespace Android.App
{
    public partial class Application : Android.Content.ContextWrapper
    {
        private static Android.Content.Context _context;

        public Application()
        {
            _context = this;
        }

        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : this()
        {
        }

        public static Android.Content.Context Context => _context ??= new Android.Content.Context();

        /// <summary>
        /// The main thread's synchronization context: work posted to it runs on the main looper.
        /// </summary>
        public static System.Threading.SynchronizationContext SynchronizationContext => Android.OS.Looper.MainLooper.SynchronizationContext;

        public virtual void OnCreate()
        {
        }
    }
}
