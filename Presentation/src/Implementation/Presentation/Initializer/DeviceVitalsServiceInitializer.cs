/*
 * Shows the device vitals heads-up display for CPU usage, memory or both, depending on debug
 * settings. Init starts loading the settings on a thread-pool task and returns a composite right
 * away. The task builds a flag set and, when it is not empty, shows those vitals and registers an
 * action that hides the same vitals when the composite is disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Initializer;
using Presentation.Contract.Service.Debug;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class DeviceVitalsServiceInitializer : IAppInitializer
    {
        private readonly IDebugSettingsService _debugSettingsService;
        private readonly IDeviceVitalsService _deviceVitalsService;

        public DeviceVitalsServiceInitializer(IDebugSettingsService debugSettingsService, IDeviceVitalsService deviceVitalsService)
        {
            debugSettingsService.AssertNotNull(nameof(debugSettingsService));
            deviceVitalsService.AssertNotNull(nameof(deviceVitalsService));

            _debugSettingsService = debugSettingsService;
            _deviceVitalsService = deviceVitalsService;
        }

        public IDisposable Init()
        {
            var disposables = new CompositeDisposable();

            _ = Task.Run(async () =>
            {
                var settings = await _debugSettingsService.GetSettingsAsync();

                // The flags combine, so with both settings on the value is CPUUsage | Memory,
                // passed as one value both to show and later to hide.
                var deviceVitalsToShow = DeviceVitals.None;

                if (settings.ShowCPUUsageInHeadUpDisplay)
                {
                    deviceVitalsToShow |= DeviceVitals.CPUUsage;
                }

                if (settings.ShowMemoryUsageInHeadUpDisplay)
                {
                    deviceVitalsToShow |= DeviceVitals.Memory;
                }

                // With both settings off nothing is shown and no hide action is registered.
                if (deviceVitalsToShow == DeviceVitals.None)
                {
                    return;
                }

                _deviceVitalsService.ShowDeviceVitals(deviceVitalsToShow);

                // This is added after Init has returned, so the composite holds the hide action
                // only once settings have loaded; disposing it then hides exactly the flags that
                // were shown.
                Disposable.Create(() =>
                          {
                              _deviceVitalsService.HideDeviceVitals(deviceVitalsToShow);
                          })
                          .DisposeWith(disposables);
            });

            return disposables;
        }
    }
}
