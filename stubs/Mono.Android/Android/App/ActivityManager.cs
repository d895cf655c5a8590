// Stands in for Android.App.ActivityManager's memory figures: the host's memory as .NET sees it.
using System;

namespace Android.App
{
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

        public partial class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }

            public long TotalMem { get; set; }

            public long Threshold { get; set; }

            public bool LowMemory { get; set; }
        }
    }
}
