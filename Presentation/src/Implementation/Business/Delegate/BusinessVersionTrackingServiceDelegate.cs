/*
 * Exposes the version tracking service's version data to the business layer as read-only
 * properties, reading through on every access so values reflect the service at that moment.
 */
using System.Collections.Generic;
using ApplicationService.Contract.VersionTracking;
using Business.Delegate;
using Common.Extension;

namespace Presentation.Implementation.Business.Delegate
{
    /// <inheritdoc />
    public class BusinessVersionTrackingServiceDelegate : IBusinessVersionTrackingServiceDelegate
    {
        /// <summary>
        /// Source of the current, first installed and historical versions and of the first-launch
        /// flags.
        /// </summary>
        private readonly IVersionTrackingService _applicationVersionTrackingService;

        public BusinessVersionTrackingServiceDelegate(IVersionTrackingService applicationVersionTrackingService)
        {
            // A null service is rejected here, so every property can dereference the field without
            // checks.
            applicationVersionTrackingService.AssertNotNull(nameof(applicationVersionTrackingService));
            _applicationVersionTrackingService = applicationVersionTrackingService;
        }

        /// <inheritdoc />
        public string CurrentVersion => _applicationVersionTrackingService.CurrentVersion;

        /// <inheritdoc />
        public string FirstInstalledVersion => _applicationVersionTrackingService.FirstInstalledVersion;

        /// <inheritdoc />
        public bool IsFirstLaunchEver => _applicationVersionTrackingService.IsFirstLaunchEver;

        /// <inheritdoc />
        public bool IsFirstLaunchForCurrentVersion => _applicationVersionTrackingService.IsFirstLaunchForCurrentVersion;

        /// <inheritdoc />
        public IEnumerable<string> VersionHistory => _applicationVersionTrackingService.VersionHistory;
    }
}
