/*
 * A location extended with the time it was captured, including its offset.
 */
using Common;
using System;

namespace ApplicationService.Contract.Geolocation
{
    public interface ILocationDataPoint : ILocation
    {
        DateTimeOffset CapturedTime { get; }
    }
}
