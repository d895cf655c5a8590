// Stands in for Android.App.ActivityManager's memory figures: the host's memory as .NET sees it; the app's process
// is in the foreground while one of its activities is resumed.
using System;

namespace Android.App
{
    /// <summary>
    /// Stands in for Android.App.KeyguardManager: the host has no lock screen.
    /// </summary>
    public partial class KeyguardManager : Java.Lang.Object
    {
        public bool IsDeviceSecure => false;

        public bool IsKeyguardSecure => false;
    }

    /// <summary>
    /// Stands in for the platform's own fragment manager (Android.App.FragmentManager), which the app names only
    /// beside AndroidX's.
    /// </summary>
    public partial class FragmentManager : Java.Lang.Object
    {
    }

    public partial class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            var info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
            outInfo.Threshold = info.HighMemoryLoadThresholdBytes;
            outInfo.LowMemory = info.MemoryLoadBytes >= info.HighMemoryLoadThresholdBytes;
        }

        /// <summary>
        /// The app's process: in the foreground while one of its activities is resumed, else cached.
        /// </summary>
        public static void GetMyMemoryState(RunningAppProcessInfo outState) =>
            outState.Importance = Activity.AnyResumed ? Importance.Foreground : Importance.Cached;

        public partial class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
        }

        public partial class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }

            public long TotalMem { get; set; }

            public long Threshold { get; set; }

            public bool LowMemory { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
        Cached = 400
    }
}
