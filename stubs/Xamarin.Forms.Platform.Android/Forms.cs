// Stands in for Xamarin.Forms.Forms of the Android platform: Init gives Forms the headless platform services and
// registers the renderers, cells, image source handlers, effects and fonts that the loaded assemblies export.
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
                if (IsInitialized)
                {
                    return;
                }

                Headless.Headless.Init();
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
