namespace Presentation.Contract.Service.Geolocation
{
    /// <summary>
    /// Direction of appending geolocation wkt to comments
    /// </summary>
    public enum GeolocationCaptureStrategy
    {
        /// <summary>
        /// No location should be captured
        /// </summary>
        NoLocation,

        /// <summary>
        /// Capture a new location if geolocation capture result is available, otherwise continue without geolocation
        /// </summary>
        BestEffort,

        /// <summary>
        /// Capture a new location, and in case of failure cancel everything
        /// </summary>
        Required
    }
}
