// Stands in for Java.Util.Concurrent.IExecutor: the main executor runs work on the main looper.
namespace Java.Util.Concurrent
{
    public partial interface IExecutor
    {
        void Execute(Java.Lang.IRunnable command);
    }

    public partial class MainExecutor : Java.Lang.Object, IExecutor
    {
        public void Execute(Java.Lang.IRunnable command) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(command.Run);
    }
}

namespace Java.Lang
{
    public partial interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }
}
