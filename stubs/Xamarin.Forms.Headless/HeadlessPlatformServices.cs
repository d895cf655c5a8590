// Stands in for a Xamarin.Forms platform's services (what Forms.Init sets on a device): the main
// thread is the platform's where one is given (else the calling thread), timers run on the thread pool, animations tick on the platform's
// main thread where one is given, and nothing is drawn.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Headless
{
    public class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        /// <summary>
        /// Whether the calling thread is not the platform's main thread; never where Forms runs without a platform.
        /// </summary>
        public bool IsInvokeRequired => IsOtherThanMainThread(MainThread);

        /// <summary>
        /// The app's platform is Android, so platform-specific values resolve as they do there.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        /// <summary>
        /// The platform's main thread (its synchronization context), as the Android platform's Forms.Init gives it,
        /// where animations are ticked and work is invoked from other threads; none where Forms runs without a platform.
        /// </summary>
        public static SynchronizationContext MainThread { get; set; }

        /// <summary>
        /// Runs the action at once on the main thread, or posts it there from another thread (after the work posted
        /// before it), as Android's platform does; at once where Forms runs without a platform.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            var mainThread = MainThread;
            if (IsOtherThanMainThread(mainThread))
                mainThread.Post(_ => action(), null);
            else
                action();
        }

        private static bool IsOtherThanMainThread(SynchronizationContext mainThread) => mainThread != null && SynchronizationContext.Current != mainThread;

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using var md5 = MD5.Create();
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", string.Empty).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small or NamedSize.Caption => 12,
                NamedSize.Medium or NamedSize.Body or NamedSize.Subtitle => 16,
                NamedSize.Large => 20,
                NamedSize.Title => 24,
                _ => 14
            };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => HttpClient.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessIsolatedStorageFile();

        /// <summary>
        /// There is no browser here.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
        }

        /// <summary>
        /// Calls back after each interval for as long as the callback answers true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Views have no native size here; their requested sizes still apply.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// Signals animations about sixty times a second while enabled.
        /// </summary>
        private sealed class HeadlessTicker : Ticker
        {
            private Timer _timer;

            private readonly object _signalling = new object();

            private int _posted;

            /// <summary>
            /// Ticks on the main thread where there is one, as Android's do (an animation's end, and the code awaiting
            /// it, then run there), one posted at a time; else on the timer's thread.
            /// </summary>
            protected override void EnableTimer() => _timer = new Timer(_ =>
            {
                if (MainThread == null)
                    Signal();
                else if (Interlocked.Exchange(ref _posted, 1) == 0)
                    MainThread.Post(__ =>
                    {
                        _posted = 0;
                        Signal();
                    }, null);
            }, null, 16, 16);

            /// <summary>
            /// A tick that comes while the last one still runs is skipped: the timer's callbacks may overlap, and an
            /// animation signalled twice at once finishes twice.
            /// </summary>
            private void Signal()
            {
                if (!Monitor.TryEnter(_signalling))
                {
                    return;
                }
                try
                {
                    SendSignals();
                }
                catch (Exception e) when (e is NullReferenceException or InvalidOperationException)
                {
                    // On Android ticks and the code that starts or ends an animation share the main thread; here the
                    // tick runs beside it and may find an animation half ended, or end one that code has just ended
                    // (its task is already completed): the next tick signals the rest.
                }
                finally
                {
                    Monitor.Exit(_signalling);
                }
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
