/*
 * Contract to check whether location is enabled, take a single fix with optional cancellation, or
 * track location as an observable sequence of timestamped points at an optional interval.
 */
using System;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Geolocation
{
    public interface IGeolocationService
    {
        Task<bool> IsLocationEnabledAsync();

        Task<ILocation> GetLocationAsync(GeolocationCaptureConfiguration locationCaptureConfiguration, System.Threading.CancellationToken? cancellationToken = null);

        IObservable<ILocationDataPoint> TrackLocation(GeolocationCaptureConfiguration locationCaptureConfiguration, TimeSpan? locationRequestInterval = null);
    }
}
