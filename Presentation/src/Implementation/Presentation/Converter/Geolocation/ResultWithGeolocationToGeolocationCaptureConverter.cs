using ApplicationService.Contract.Geolocation;
using Business.Contract.Model.Common;
using Common.Contract.Converter;
using Common.Extension;
using Presentation.Contract.Service;

namespace Presentation.Implementation.Presentation.Converter.Geolocation
{
    /// <summary>
    /// Turns a capture result into a stored capture status plus position, always marked as
    /// device-sourced.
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
            // No result at all is recorded as an unknown capture with no position.
            if (resultWithGeolocation == null)
            {
                return new GeolocationCapture(global::Business.Contract.Model.Common.CaptureStatus.Unknown, global::Business.Contract.Model.Common.CaptureSource.Device);
            }

            var location = resultWithGeolocation.Geolocation;
            // Success from a mock provider is stored as SuccessMocked; Unavailable and Error map to
            // Error, and any other status to Unknown.
            var captureStatus = resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Success
                ? location.IsFromMockProvider
                    ? CaptureStatus.SuccessMocked
                    : CaptureStatus.Success
                : resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Unavailable
                    ? CaptureStatus.Error
                    : resultWithGeolocation.GeolocationCaptureStatus == GeolocationCaptureStatus.Error
                        ? CaptureStatus.Error
                        : CaptureStatus.Unknown;

            // Position is converted whatever the status, so a failed capture may still carry a
            // location, or null.
            return new GeolocationCapture(captureStatus, CaptureSource.Device, _locationConverter.Convert(location));
        }
    }
}
