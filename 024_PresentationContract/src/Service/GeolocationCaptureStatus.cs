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
        Error
    }
}
