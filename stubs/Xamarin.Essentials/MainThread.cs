// Stands in for Xamarin.Essentials' MainThread: the main thread is the Forms dispatcher's
// (Xamarin.Forms.Device), through the Mono.Android stand-in's main looper; before Forms has its platform services,
// the calling thread is the main thread.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static partial class MainThread
    {
        public static bool IsMainThread => !global::Android.OS.Looper.HasDispatcher || !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action) => new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(action);

        public static Task InvokeOnMainThreadAsync(Action action) =>
            InvokeOnMainThreadAsync(() =>
            {
                action();
                return true;
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            var completion = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    completion.TrySetResult(func());
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            });
            return completion.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) =>
            InvokeOnMainThreadAsync(async () =>
            {
                await funcTask().ConfigureAwait(false);
                return true;
            });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();
    }
}
