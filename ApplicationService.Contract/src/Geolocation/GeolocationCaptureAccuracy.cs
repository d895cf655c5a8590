/*
 * Ordered accuracy levels from Low (0) to Best (3), with Low as the default.
 */
namespace ApplicationService.Contract.Geolocation
{
    public enum GeolocationCaptureAccuracy
    {
        Low = 0,

        Medium = 1,

        High = 2,

        Best = 3
    }
}
