using ApplicationService.Contract.Geolocation;
using Business.Contract.Model.Common;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Service;

namespace Presentation.Implementation.Presentation.Converter.Geolocation
{
    /// <summary>
    /// Turns a capture result into a stored capture status plus position, always marked as
    /// user-sourced.
    /// </summary>
    public class ResultWithGeolocationToGeolocationCaptureConverter : IConverter<IResultWithGeolocation, GeolocationCapture>
    {
        private readonly IConverter<ILocation, global::Business.Contract.Model.Common.Geolocation?> _locationConverter;

        public ResultWithGeolocationToGeolocationCaptureConverter(
            IConverter<ILocation, global::Business.Contract.Model.Common.Geolocation?> locationConverter)
        {
            locationConverter.AssertNotNull(nameof(locationConverter));
            _locationConverter = locationConverter;
        }

        public GeolocationCapture Convert(IResultWithGeolocation resultWithGeolocation)
        {
            // No result at all is recorded as a user cancel with no position.
            if (resultWithGeolocation == null)
            {
                return new GeolocationCapture(global::Business.Contract.Model.Common.CaptureStatus.Canceled, global::Business.Contract.Model.Common.CaptureSource.User);
            }

            var location = resultWithGeolocation.Geolocation;
            // Success from a mock provider is stored as Mocked; Fail maps to Canceled, and any
            // other status to Undefined.
            var captureStatus = resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Success
                ? location.IsFromMockProvider
                    ? CaptureStatus.Mocked
                    : CaptureStatus.Acquired
                : resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Unavailable
                    ? CaptureStatus.Unavailable
                    : resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Error
                        ? CaptureStatus.Canceled
                        : CaptureStatus.Undefined;

            // Position is converted whatever the status, so a failed capture may still carry a
            // location, or null.
            return new GeolocationCapture(captureStatus, CaptureSource.User, _locationConverter.Convert(location));
        }
    }
}
