/*
 * A geographic position: non-nullable latitude and longitude, nullable altitude and horizontal
 * accuracy, and a flag for data from a mock provider.
 */
using Common;

namespace ApplicationService.Contract.Geolocation
{
    public interface ILocation
    {
        double Latitude { get; }

        double Longitude { get; }

        double? Altitude { get; }

        double? HorizontalAccuracy { get; }

        bool IsFromMockProvider { get; }
    }
}
