// Stands in for Android.App.Activity: the calls through which Instrumentation runs its lifecycle callbacks.
using Android.OS;

namespace Android.App
{
    public partial class Activity
    {
        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart() => OnStart();

        internal void PerformResume() => OnResume();

        internal void PerformPause() => OnPause();

        internal void PerformStop() => OnStop();

        internal void PerformDestroy() => OnDestroy();
    }
}
