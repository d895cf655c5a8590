// Stands in for Xamarin.Essentials' Geolocation: the host has no position sensor; the position is the one the
// PROGRAM_POSITION setting (environment, "latitude,longitude", read at each request) names, else none is found.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Geolocation
    {
        public const string PositionVariable = "PROGRAM_POSITION";

        /// <summary>
        /// The request's accuracy and the token are ignored and the result is ready at once, so
        /// cancelling has no effect, unlike Essentials, which waits for a fix and honours the
        /// token.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Position());

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Position());

        private static Location Position()
        {
            var position = Environment.GetEnvironmentVariable(PositionVariable)?.Split(',');
            return position?.Length == 2
                ? new Location { Latitude = double.Parse(position[0], CultureInfo.InvariantCulture), Longitude = double.Parse(position[1], CultureInfo.InvariantCulture), Timestamp = DateTimeOffset.UtcNow }
                : null;
        }
    }

    public partial class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public partial class Location
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double? Altitude { get; set; }

        public double? Accuracy { get; set; }

        public bool IsFromMockProvider { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }
}
