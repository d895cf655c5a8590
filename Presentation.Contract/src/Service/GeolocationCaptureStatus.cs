namespace Presentation.Contract.Service
{
    /// <summary>
    /// Enumerates geolocation capture statuses
    /// </summary>
    public enum GeolocationCaptureStatus
    {
        /// <summary>
        /// Indicates successful geolocation capture.
        /// </summary>
        Success,
        /// <summary>
        /// Indicates that the user did not grand geolocation permission.
        /// </summary>
        PermissionNotGranted,
        /// <summary>
        /// Indicates that there was an error with geolocation capture.
        /// </summary>
        Error,
        /// <summary>
        /// Indicates that no capture was attempted.
        /// </summary>
        None,
        /// <summary>
        /// Indicates that the capture was left out on purpose.
        /// </summary>
        Skipped,
        /// <summary>
        /// Indicates that the device gave no position.
        /// </summary>
        Unavailable,
        /// <summary>
        /// Indicates that location services are on.
        /// </summary>
        Enabled,
        /// <summary>
        /// Indicates that location services are off.
        /// </summary>
        Disabled
    }
}
