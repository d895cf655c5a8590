/*
 * Guards geolocation calls behind the location permission and relies on the shared base decorator
 * to check the status and to deal with a refusal. The enabled-state query needs no permission and
 * goes straight to the inner service. A one-off location read checks the permission before calling
 * the inner service. Tracking defers the check until the stream is subscribed, so each
 * subscription checks again.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Geolocation;
using ApplicationService.Contract.Permission;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Provider;
using ApplicationService.Contract.Dialog;

namespace Presentation.Implementation.ApplicationService.Geolocation
{
    public class PermissionCheckGeolocationServiceDecorator : BasePermissionCheckServiceDecorator<IGeolocationService>, IGeolocationService
    {
        /// <summary>
        /// Location is the only permission this decorator checks.
        /// </summary>
        private const Permission _locationPermission = Permission.Location;

        /// <summary>
        /// Supplies the tracking interval when the caller passes none.
        /// </summary>
        private readonly IConstantProvider _constantProvider;

        public PermissionCheckGeolocationServiceDecorator(ILogger logger,
            IGeolocationService innerService,
            IDevicePermissionService devicePermissionService,
            PermissionRequestStrategy permissionRequestStrategy,
            PermissionHandlingStrategy permissionHandlingStrategy,
            PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IConstantProvider constantProvider) : base(logger, innerService, devicePermissionService, permissionRequestStrategy, permissionHandlingStrategy, permissionNotGrantedResultStrategy, dialogService, dialogConfigurationFactory)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));

            _constantProvider = constantProvider;
        }

        public Task<bool> IsLocationEnabledAsync()
        {
            return InnerService.IsLocationEnabledAsync();
        }

        public async Task<ILocation> GetLocationAsync(GeolocationCaptureConfiguration locationCaptureConfiguration, CancellationToken? cancellationToken = default)
        {
            // For any status other than Granted, the base handler decides the outcome and is given
            // null as the fallback value.
            if (await CheckPermissionStatusAsync(_locationPermission).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.GetLocationAsync(locationCaptureConfiguration, cancellationToken);
            }

            return await HandlePermissionNotGrantedAsync<ILocation>(default);
        }

        public IObservable<ILocationDataPoint> TrackLocation(GeolocationCaptureConfiguration locationCaptureConfiguration, TimeSpan? locationRequestInterval = default)
        {
            // DeferAsync runs the permission check once per subscriber, on a pool thread via
            // Task.Run, and then subscribes to whichever observable the task yields.
            return Observable.DeferAsync(ct => Task.Run(async () =>
            {
                if (await CheckPermissionStatusAsync(_locationPermission).ConfigureAwait(true) == PermissionStatus.Granted)
                {
                    // A null interval falls back to the configured tracking capture interval.
                    return InnerService.TrackLocation(locationCaptureConfiguration, locationRequestInterval ?? _constantProvider.GeolocationTrackingCaptureInterval);
                }

                // Without permission, the fallback handed to the base handler is an empty stream,
                // which completes as soon as it is subscribed if the handler returns it.
                return await HandlePermissionNotGrantedAsync<IObservable<ILocationDataPoint>>(Observable.Empty<ILocationDataPoint>());
            }));
        }
    }
}
