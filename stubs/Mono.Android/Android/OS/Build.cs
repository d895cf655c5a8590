// Stands in for Android.OS.Build and SystemClock: the host is an Android 13 (API 33) device, up since the process
// started.
using System.Diagnostics;

namespace Android.OS
{
    public static partial class Build
    {
        /// <summary>
        /// These are fixed here, while on Android they name the device's maker and model.
        /// </summary>
        public static string Manufacturer => "Program";

        public static string Model => "Host";

        public static string Brand => "Program";

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;

            public static string Release => "13";
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Froyo = 8,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Pie = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    public static partial class SystemClock
    {
        private static readonly Stopwatch _sinceStart = Stopwatch.StartNew();

        public static long ElapsedRealtime() => _sinceStart.ElapsedMilliseconds;

        public static long UptimeMillis() => _sinceStart.ElapsedMilliseconds;
    }
}
