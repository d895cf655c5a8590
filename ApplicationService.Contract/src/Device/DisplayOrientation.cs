/*
 * Screen orientation values; Unknown is zero, so an unset value reads as Unknown.
 */
namespace ApplicationService.Contract.Device
{
    public enum DisplayOrientation
    {
        Unknown = 0,

        Landscape = 1,

        Portrait = 2,
    }
}
