// Stands in for Android.App.Instrumentation: what Android calls to take the application and an activity
// through their lifecycle, for the host (stubs/AndroidHost) and tests to call as Android does.
using Android.OS;

namespace Android.App
{
    public partial class Instrumentation
    {
        public void CallApplicationOnCreate(Application app) => app.OnCreate();

        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();
    }
}
