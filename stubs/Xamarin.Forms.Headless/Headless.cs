// Stands in for a Xamarin.Forms platform's Forms.Init, for running Forms without a screen.
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Headless
{
    public static class Headless
    {
        private static bool _initialized;

        /// <summary>
        /// Sets the platform services and system resources Forms needs, and lets ReactiveUI activate
        /// pages and cells; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            // DependencyService looks for the XAML resource loader in the assemblies loaded at its start.
            _ = typeof(Xaml.Extensions).Assembly;
            Device.PlatformServices = new HeadlessPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
            Locator.CurrentMutable.Register(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
        }
    }
}
