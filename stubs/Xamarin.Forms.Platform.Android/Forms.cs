// Stands in for Xamarin.Forms.Forms of the Android platform: Init gives Forms the headless platform services, the
// main thread (and ReactiveUI's main-thread scheduler on it), the phone idiom and the device's screen, and registers
// the renderers, cells, image source handlers, effects and fonts that the loaded assemblies export.
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static readonly object _lock = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The activity (or context) Forms was last initialised with.
        /// </summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            lock (_lock)
            {
                Context = activity;
                // The process's main thread (the main looper's), given at each start: Forms invokes there what other
                // threads ask, and ReactiveUI's main-thread scheduler posts there, in order, as ReactiveUI's Android
                // build (which cannot be loaded here) registers it over the main looper.
                Headless.HeadlessPlatformServices.MainThread = global::Android.App.Application.SynchronizationContext;
                ReactiveUI.RxApp.MainThreadScheduler = new System.Reactive.Concurrency.SynchronizationContextScheduler(global::Android.App.Application.SynchronizationContext);
                if (IsInitialized)
                {
                    return;
                }

                Headless.Headless.Init();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.Info = new AndroidDeviceInfo();
                Registrar.RegisterAll(new[]
                {
                    typeof(ExportRendererAttribute),
                    typeof(ExportCellAttribute),
                    typeof(ExportImageSourceHandlerAttribute)
                });
                IsInitialized = true;
            }
        }
    }

    /// <summary>
    /// The device's screen as the platform tells Forms of it: one phone in portrait, 1080 x 2340 pixels at a density
    /// of 2.75 (the display Xamarin.Essentials' stand-in gives).
    /// </summary>
    internal class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

        public override double ScalingFactor => 2.75;
    }

    /// <summary>
    /// Stands in for Xamarin.Forms.Material's FormsMaterial: its renderers are registered by Forms.Init with the
    /// others.
    /// </summary>
    public static class FormsMaterial
    {
        public static void Init(Context context, Bundle bundle)
        {
        }
    }
}
