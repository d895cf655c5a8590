/*
 * Logs a warning on each low-memory event from the device memory service and logs total and
 * available memory at a fixed interval. Both subscriptions are added to the composite returned by
 * Init, so disposing it detaches the event handler and stops the timer.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Device;
using Presentation.Contract.Initializer;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class DeviceMemoryLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;
        private readonly IDeviceMemoryService _deviceMemoryService;

        public DeviceMemoryLoggingAppInitializer(ILogger logger, IConstantProvider constantProvider, IDeviceMemoryService deviceMemoryService)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));

            _logger = logger;
            _constantProvider = constantProvider;
            _deviceMemoryService = deviceMemoryService;
        }

        public IDisposable Init()
        {
            var disposables = new CompositeDisposable();

            Observable.FromEventPattern(h => _deviceMemoryService.LowMemory += h, h => _deviceMemoryService.LowMemory -= h)
                      .Subscribe(_ =>
                                 {
                                     _logger.Warn("Low memory!");
                                 })
                      .DisposeWith(disposables);

            // Each tick starts a memory query; Switch drops the result of any query still running
            // when the next tick arrives, so only the latest reply is logged.
            Observable.Interval(_constantProvider.MemoryMonitoringProbingInterval)
                      .Select(_ => _deviceMemoryService.GetMemoryInfoAsync().ToObservable())
                      .Switch()
                      .Subscribe(memoryInfo =>
                                 {
                                     // The values are logged as the service returns them, labelled
                                     // MiB, with no unit conversion here.
                                     _logger.Info($"Memory info: [TotalMemory: {memoryInfo.TotalDeviceMemory}MiB], [AvailableMemory: {memoryInfo?.AvailableDeviceMemory}MiB]");
                                 })
                      .DisposeWith(disposables);

            return disposables;
        }
    }
}
