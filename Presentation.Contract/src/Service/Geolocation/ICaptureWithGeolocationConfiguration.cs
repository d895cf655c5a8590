using ApplicationService.Contract.Geolocation;
using System;

namespace Presentation.Contract.Service.Geolocation
{
    /// <summary>
    /// This interface is used for configuring an operation that needs to provide <see cref="ILocation" /> object.
    /// </summary>
    public interface ICaptureWithGeolocationConfiguration
    {
        /// <summary>
        /// Gets the geolocation capture configuration - high accuracy, low accuracy, etc.
        /// </summary>
        GeolocationCaptureConfiguration GeolocationCaptureConfiguration { get; }

        /// <summary>
        /// Gets the geolocation capture strategy - BestEffort, Required, NoLocation.
        /// </summary>
        GeolocationCaptureStrategy GeolocationCaptureStrategy { get; }

        /// <summary>
        /// Gets the timeout duration for required location capture.
        /// <remarks>
        /// When <see langword="null" /> the value is taken from <see cref="IConstantProvider"/>.<see cref="IConstantProvider.RequiredGeolocationCaptureTimeout"/>.<br />
        /// This property has an effect only when <see cref="GeolocationCaptureStrategy"/> is equal to <see cref="GeolocationCaptureStrategy.Required"/>.<br />
        /// If required duration expires without completing the geolocation capture, <see cref="GeolocationCaptureStatus.Error"/> status is provided.<br />
        /// </remarks>
        /// </summary>
        public TimeSpan? RequiredLocationCaptureTimeoutDuration { get; }
    }
}
