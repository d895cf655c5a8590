/*
 * Forces a full, blocking garbage collection of every generation whenever the device memory
 * service raises its low-memory event. Each collection is timed through the logger.
 */
using ApplicationService.Contract.Device;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Initializer;
using System;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.Initializer
{
	public class ForceGarbageCollectionOnMemoryLowAppInitializer : IAppInitializer
	{
		private readonly ILogger _logger;
		private readonly IDeviceMemoryService _deviceMemoryService;

		public ForceGarbageCollectionOnMemoryLowAppInitializer(
			ILogger logger,
			IDeviceMemoryService deviceMemoryService)
		{
			logger.AssertNotNull(nameof(logger));
			deviceMemoryService.AssertNotNull(nameof(deviceMemoryService));

			_logger = logger;
			_deviceMemoryService = deviceMemoryService;
		}

		public IDisposable Init()
		{
			// The handler stays attached to LowMemory until the returned disposable is disposed,
			// so the caller owns the subscription's lifetime.
			return Observable
				.FromEventPattern(
					h => _deviceMemoryService.LowMemory += h,
					h => _deviceMemoryService.LowMemory -= h
				)
				.Subscribe(_ =>
				{
					using (_logger.Time("Collecting garbage..."))
					{
						GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
					}
				});
		}
	}
}
