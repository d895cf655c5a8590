/*
 * Classifies a device as physical or virtual, with Unknown as the zero default.
 */
namespace ApplicationService.Contract.Device
{
    public enum DeviceType
    {
        Unknown = 0,

        Physical = 1,

        Virtual = 2,
    }
}
