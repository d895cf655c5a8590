/*
 * Lets the version tracking service start as one of the app initializers, with nothing for the
 * caller to dispose afterwards.
 */
using System;
using System.Reactive.Disposables;
using Common.Extension;
using ApplicationService.Contract.VersionTracking;
using Presentation.Contract.Initializer;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class VersionTrackingServiceAppInitializer : IAppInitializer
    {
        private readonly IVersionTrackingService _versionTrackingService;

        public VersionTrackingServiceAppInitializer(
            IVersionTrackingService versionTrackingService)
        {
            versionTrackingService.AssertNotNull(nameof(versionTrackingService));

            _versionTrackingService = versionTrackingService;
        }

        public IDisposable Init()
        {
            // Disposable.Empty does nothing when disposed, so disposing the result does not stop
            // version tracking.
            _versionTrackingService.Init();
            return Disposable.Empty;
        }
    }
}
