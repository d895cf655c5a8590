using ApplicationService.Contract.Geolocation;

namespace Presentation.Contract.Service
{
    /// <summary>
    /// This interface is used for operation results that needs to provide <see cref="ILocation" /> object.
    /// </summary>
    public interface IResultWithGeolocation
    {
        /// <summary>
        /// Gets the geolocation capture status indicating whether the <see cref="Geolocation" /> was captured successfully.
        /// </summary>
        GeolocationCaptureStatus GeolocationCaptureStatus { get; }

        /// <summary>
        /// Gets the captured <see cref="ILocation" />.
        /// </summary>
        ILocation Geolocation { get; }
    }
}
