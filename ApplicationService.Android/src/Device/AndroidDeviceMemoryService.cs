/*
 * Reports device RAM through Android's ActivityManager and relays platform memory-pressure
 * callbacks as the LowMemory event. GetMemoryInfoAsync queries fresh figures on each call and
 * returns them in a task that is already complete. OnTrimMemory and OnLowMemory only raise the
 * event, so subscribers hear nothing unless the app forwards those callbacks.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using ApplicationService.Contract.Device;

namespace ApplicationService.Android.Device
{
    /// <summary>
    /// Process-wide singleton; the app must forward OnTrimMemory and OnLowMemory calls so LowMemory
    /// subscribers are notified.
    /// </summary>
    public class AndroidDeviceMemoryService : IDeviceMemoryService
    {
        #region Instance Properties

        private static AndroidDeviceMemoryService? _instance;

        private AndroidDeviceMemoryService()
        {
        }

        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        public static AndroidDeviceMemoryService Instance => _instance ??= new AndroidDeviceMemoryService();

        /// <summary>
        /// The application context is used, so no activity has to be alive.
        /// </summary>
        private Context Context => global::Android.App.Application.Context;

        #endregion

        #region IDeviceMemoryService

        #region Events

        public event EventHandler? LowMemory;

        #endregion

        public bool IsSupported => true;

        public Task<IMemoryInfo> GetMemoryInfoAsync()
        {
            // GetMemoryInfo fills this object in place, so it has to exist before the call.
            ActivityManager.MemoryInfo outInfo = new ActivityManager.MemoryInfo();
            ((ActivityManager)Context.GetSystemService(Context.ActivityService)!).GetMemoryInfo(outInfo);

            // 0x100000 is 1 MiB, so sizes are whole megabytes rounded down, e.g. 3,221,225,472
            // bytes gives 3072.
            long totalMegs = outInfo.TotalMem / 0x100000L;
            long availableMegs = outInfo.AvailMem / 0x100000L;

            // No asynchronous work happens here; the result is wrapped as a completed task.
            return Task.FromResult<IMemoryInfo>(new MemoryInfo((ulong) totalMegs, (ulong) availableMegs));
        }

        public void OnTrimMemory(TrimMemory level)
        {
            // Only running-low and running-critical trim levels raise LowMemory; other levels are
            // ignored.
            if (level == TrimMemory.RunningLow || level == TrimMemory.RunningCritical)
            {
                LowMemory?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike OnTrimMemory, this raises LowMemory without checking any level.
        /// </summary>
        public void OnLowMemory()
        {
            LowMemory?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Holds values in whole megabytes, not bytes.
        /// </summary>
        private struct MemoryInfo : IMemoryInfo
        {
            public MemoryInfo(ulong totalDeviceMemory, ulong availableDeviceMemory)
            {
                TotalDeviceMemory = totalDeviceMemory;
                AvailableDeviceMemory = availableDeviceMemory;
            }

            public ulong TotalDeviceMemory { get; }

            public ulong AvailableDeviceMemory { get; }
        }

        #endregion
    }
}
