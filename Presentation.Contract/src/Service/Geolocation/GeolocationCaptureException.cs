/*
 * Geolocation capture failure types. An abstract base with a protected message constructor has
 * three concrete cases, for disabled location, missing permission and timeout, and each case uses
 * a fixed message. Callers can catch the base type to handle any of them in one place.
 */
using System;

namespace Presentation.Contract.Service.Geolocation
{
    public abstract class GeolocationCaptureException : Exception
    {
        protected GeolocationCaptureException(string message) : base(message) { }
    }

    public class GeolocationCaptureLocationDisabledException : GeolocationCaptureException
    {
        public GeolocationCaptureLocationDisabledException() : base($"Failed to capture geolocation. Location is disabled") { }
    }

    public class GeolocationCapturePermissionException : GeolocationCaptureException
    {
        public GeolocationCapturePermissionException() : base($"Failed to capture geolocation. Permission is not granted") { }
    }

    public class GeolocationCaptureTimeoutException : GeolocationCaptureException
    {
        public GeolocationCaptureTimeoutException() : base($"Failed to capture geolocation. Timeout") { }
    }
}
