/*
 * Maps a geolocation-service location onto the business Geolocation value, copying latitude,
 * longitude, altitude and horizontal accuracy in that constructor order.
 */
using ApplicationService.Contract.Geolocation;
using Business.Contract.Model.Common;
using Common.Contract.Converter;

namespace Presentation.Implementation.Presentation.Converter.Geolocation
{
    public class LocationToBusinessGeolocationConverter : IConverter<ILocation, global::Business.Contract.Model.Common.Geolocation?>
    {
        public global::Business.Contract.Model.Common.Geolocation? Convert(ILocation location)
        {
            // A null location yields null rather than a value with empty coordinates.
            if (location == null)
            {
                return null;
            }

            return new global::Business.Contract.Model.Common.Geolocation(location.Latitude, location.Longitude, location.Altitude, location.HorizontalAccuracy);
        }
    }
}
