/*
 * Decides on a background task whether the device counts as low-memory and, if so, keeps a
 * foreground memory-monitoring service bound to the main activity. Every five seconds while
 * MainActivity.Instance is non-null, it binds through a new connection when the service is not
 * started. Once connected, it pushes fresh memory info through the connection to the service. The
 * connection is stored in a field shared with the activity's Destroyed handler, which unbinds it.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Android.Content;
using ApplicationService.Contract.Device;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Provider;

namespace TalreRen.Forms.Droid.Initializer
{
    /// <summary>
    /// Initializer used specificly to mange a note that it is running on a low memory mode android phone
    /// </summary>
    public class LowMemoryModeServiceManagerBoostrapperAppInitializer : IBoostrapperAppInitializer
    {
        /// <summary>
        /// 1024 * 2 = 2048 is compared directly against TotalDeviceMemory, so that value must use
        /// the same unit. A device reporting exactly 2048 still counts as low-memory because the
        /// check is &lt;=.
        /// </summary>
        public const ulong LOW_MEMORY_THRESHOLD = 1024 * 2; // 2GB
        public const int SERVICE_RUNNING_NOTIFICATION_ID = 10000;
        public const string CHANNEL_ID = "low_memory_mode";

        private readonly ILogger _logger;
        private readonly IDeviceMemoryService _deviceMemoryService;

        private MemoryMonitoringConnection _serviceConnection;

        public LowMemoryModeServiceManagerBoostrapperAppInitializer(ILogger logger, IDeviceMemoryService deviceMemoryService)
        {
            logger.AssertNotNull(nameof(logger));
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));

            _logger = logger;
            _deviceMemoryService = deviceMemoryService;
        }

        public int Priority => 0;
        public void Init()
        {
            // Init returns at once; the memory query and the polling loop run on a thread-pool
            // task.
            Task.Run(async () =>
            {
                // Fetch the memory info to determine if device is one of the old ones with low memory
                var memoryInfo = await _deviceMemoryService.GetMemoryInfoAsync();
                if (memoryInfo.TotalDeviceMemory <= LOW_MEMORY_THRESHOLD)
                {
                    var serviceIntent = new Intent(MainActivity.Instance, typeof(MemoryMonitoringService));

                    // The handler reads the field only when the activity is destroyed, so it
                    // unbinds whichever connection was created last.
                    MainActivity.Instance.Destroyed += (_, __) =>
                    {
                        if (_ is ContextWrapper contextWrapper && _serviceConnection != null)
                        {
                            _logger.Info("Unbinding low memory foreground service...");
                            contextWrapper.UnbindService(_serviceConnection);
                        }
                    };

    
                    while (MainActivity.Instance != null)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(5));
    
                        var mainActivity = MainActivity.Instance;
    
                        // IsStarted is false before the first bind and again after the service
                        // stops itself, so both cases bind a fresh connection.
                        if (!MemoryMonitoringService.IsStarted && MainActivity.Instance != null)
                        {
                            _serviceConnection = new MemoryMonitoringConnection();
    
                            _logger.Info("Starting and binding low memory foreground service...");
                            mainActivity.BindService(serviceIntent, _serviceConnection, Bind.AutoCreate | Bind.Important);
                        }
    
                        if (_serviceConnection.IsConnected)
                        {
                            var memoryInfo2 = await _deviceMemoryService.GetMemoryInfoAsync();
                            _serviceConnection.OnMemoryInfo(memoryInfo2);
                        }
                    }
                }
                else
                {
                    _logger.Info("Device has enough memory, not starting low memory foreground service...");
                }
            });
        }
    }
}
