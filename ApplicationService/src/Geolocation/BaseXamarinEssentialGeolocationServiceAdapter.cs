/*
 * Base adapter over Xamarin.Essentials geolocation that leaves the location-enabled check to
 * subclasses. One-off and continuous captures both go through GetLocationDataPointAsync. That
 * method maps the accuracy, runs the platform request on the main thread under a logged timer, and
 * wraps the result in an adapter stamped with the capture time. Tracking starts a new request
 * after each result. Below Best accuracy, it falls back to the last known location while no
 * current fix exists.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using ApplicationService.Contract.Geolocation;
using Common.Contract.Logger;
using Common.Extension;
using Xamarin.Essentials;

namespace ApplicationService.Geolocation {
	public abstract class BaseXamarinEssentialGeolocationServiceAdapter : IGeolocationService {
		private readonly ILogger _logger;
		public abstract Task<Boolean> IsLocationEnabledAsync();

		public BaseXamarinEssentialGeolocationServiceAdapter(ILogger logger) {
			logger.AssertNotNull(nameof(logger));

			this._logger = logger;
		}

		public async Task<ILocation> GetLocationAsync(GeolocationCaptureConfiguration locationCaptureConfiguration, CancellationToken? cancellationToken = null) {
			return await this.GetLocationDataPointAsync(locationCaptureConfiguration, cancellationToken);
		}

		public IObservable<ILocationDataPoint> TrackLocation(GeolocationCaptureConfiguration locationCaptureConfiguration, TimeSpan? locationRequestInterval = null) {
			// Start the capture of the location if anyone is subscribing
			var captureTrigger = new Subject<Unit>();
			var result = captureTrigger.Throttle(locationRequestInterval ?? TimeSpan.FromSeconds(5))
				.StartWith(Unit.Default)
				.Select(_ => this.GetLocationDataPointAsync(locationCaptureConfiguration))
				.Switch()
				.Do(_ => captureTrigger.OnNext(Unit.Default));

			// The last known location starts as null, so CombineLatest emits as soon as the first
			// current result arrives. A null current fix is replaced by the last known one, which
			// is fetched only once per call. Points that are still null are filtered out.
			if (locationCaptureConfiguration.Accuracy != GeolocationCaptureAccuracy.Best) {
				return result
					.CombineLatest(
						this.GetLastKnownLocationDataPointAsync().ToObservable().StartWith((ILocationDataPoint) null),
						(currentLocationPoint, lastKnownLocationPoint) => currentLocationPoint ?? lastKnownLocationPoint)
					.Where(p => p != null);
			}

			return result;
		}

		private Task<ILocationDataPoint> GetLocationDataPointAsync(GeolocationCaptureConfiguration locationCaptureConfiguration, CancellationToken? cancellationToken = null) {
			GeolocationAccuracy nativeAccuracy = Convert(locationCaptureConfiguration.Accuracy);
			var request = new GeolocationRequest(nativeAccuracy);
			// Without a token, the request can't be cancelled. Tracking never passes a token.
			var ct = cancellationToken ?? CancellationToken.None;

			// The platform call and the adapter creation both run on the main thread. A null
			// location is returned as null rather than wrapped.
			return MainThread.InvokeOnMainThreadAsync<ILocationDataPoint>(async () => {
				using (_logger.Time("Capturing location...")) {
					var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(request, ct);

					// For unit tests
					if (location == null) {
						return null;
					} else {
						return new LocationDataPointAdapter(location);
					}
				}
			});
		}

		private Task<ILocationDataPoint> GetLastKnownLocationDataPointAsync() {
			return MainThread.InvokeOnMainThreadAsync<ILocationDataPoint>(async () => {
				using (this._logger.Time("Getting last known location...")) {
					var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

					// For unit tests
					if (location == null) {
						return null;
					} else {
						return new LocationDataPointAdapter(location);
					}
				}
			});
		}

		/// <summary>
		/// Any accuracy value not listed below maps to the platform's Default accuracy.
		/// </summary>
		private static GeolocationAccuracy Convert(GeolocationCaptureAccuracy geolocationCaptureAccuracy) {
			switch (geolocationCaptureAccuracy) {
				case GeolocationCaptureAccuracy.Low:
					return GeolocationAccuracy.Low;
				case GeolocationCaptureAccuracy.Medium:
					return GeolocationAccuracy.Medium;
				case GeolocationCaptureAccuracy.High:
					return GeolocationAccuracy.High;
				case GeolocationCaptureAccuracy.Best:
					return GeolocationAccuracy.Best;
				default:
					return GeolocationAccuracy.Default;
			}
		}

		private class LocationDataPointAdapter : ILocationDataPoint, ILocation {
			private readonly Location _location;

			public LocationDataPointAdapter(Location location) {
				location.AssertNotNull(nameof(location));

				// CapturedTime records when the adapter was created, that is, when the platform
				// call returned, and not the Location's own timestamp. For a last known location
				// it can therefore be later than the actual fix.
				this.CapturedTime = DateTimeOffset.UtcNow;
				this._location = location;
			}

			public double Latitude => this._location.Latitude;
			public double Longitude => this._location.Longitude;
			public double? Altitude => this._location.Altitude;
			public double? HorizontalAccuracy => this._location.Accuracy;
			public Boolean IsFromMockProvider => this._location.IsFromMockProvider;
			public DateTimeOffset CapturedTime { get; }
		}
	}
}
