/*
 * Clears the FFImageLoading in-memory image cache each time the device memory service raises
 * LowMemory. Init attaches the handler and returns the subscription; disposing that subscription
 * removes the handler again. Each clear runs inside a timed debug-level logging scope.
 */
using ApplicationService.Contract.Device;
using Common.Contract.Logger;
using Common.Extension;
using FFImageLoading;
using Presentation.Contract.Initializer;

using System;
using System.Reactive.Linq;

namespace TalreRen.Forms.Implementation.Presentation.Initializer
{
    /// <summary>
    /// Invalidates the <see cref="ImageService"/> memory cache on <see cref="IDeviceMemoryService.LowMemory"/> event.
    /// </summary> 
    public class InvalidateImageCacheOnMemoryLowAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;

        private readonly IDeviceMemoryService _deviceMemoryService;

        public InvalidateImageCacheOnMemoryLowAppInitializer(ILogger logger, IDeviceMemoryService deviceMemoryService)
        {
            logger.AssertNotNull(nameof(logger));
            deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));

            _logger = logger;

            _deviceMemoryService = deviceMemoryService;
        }

        public IDisposable Init()
        {
            // FromEventPattern adds the LowMemory handler only when Subscribe is called, and
            // removes it when the returned IDisposable is disposed.
            return Observable.FromEventPattern(
                    h => _deviceMemoryService.LowMemory += h,
                    h => _deviceMemoryService.LowMemory -= h
                    )
                .Subscribe(_ =>
                {
                    // The using block makes the timed logging scope cover exactly the cache
                    // invalidation.
                    using (_logger.Time("Clearing image memory cache...", LogLevel.Debug))
                    {
                        ImageService.Instance.InvalidateMemoryCache();
                    }
                });
        }
    }
}
