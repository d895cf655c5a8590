/*
 * Logs total and free device storage at a fixed interval, writing each size in MB or GB. Each tick
 * turns a storage query into an observable, and Switch keeps only the most recent one. The single
 * subscription is added to the composite returned by Init, so disposing it stops the timer.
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
    public class DeviceStorageInfoLoggingAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IConstantProvider _constantProvider;
        private readonly IDeviceStorageInfoService _deviceStorageInfoService;

        public DeviceStorageInfoLoggingAppInitializer(ILogger logger, IConstantProvider constantProvider, IDeviceStorageInfoService deviceStorageInfoService)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            deviceStorageInfoService.AssertNotNull(nameof(deviceStorageInfoService));

            _logger = logger;
            _constantProvider = constantProvider;
            _deviceStorageInfoService = deviceStorageInfoService;
        }

        public IDisposable Init()
        {
            var disposables = new CompositeDisposable();

            Observable.Interval(_constantProvider.StorageMonitoringProbingInterval)
                      .Select(_ => _deviceStorageInfoService.GetStorageInfoAsync().ToObservable())
                      .Switch()
                      .Subscribe(storageInfo =>
                                 {
                                     _logger.Info($"Storage info: [Total: {FormatStorageSpace(storageInfo.TotalDeviceStorageSpace)}], [Free: {FormatStorageSpace(storageInfo.FreeDeviceStorageSpace)}]");
                                 })
                      .DisposeWith(disposables);

            return disposables;
        }

        /// <summary>
        /// The input is taken as megabytes: 1024 or less prints as MB, for example 512 MB; above
        /// that it is divided by 1024 as a float, so 2048 gives 2 GB and 1536 gives 1.5 GB.
        /// </summary>
        private string FormatStorageSpace(ulong storageSpaceMB)
        {
            if (storageSpaceMB > 1024)
            {
                return $"{storageSpaceMB / (float)1024} GB";
            }

            return $"{storageSpaceMB} MB";
        }
    }
}
