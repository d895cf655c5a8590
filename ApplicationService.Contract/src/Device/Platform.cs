/*
 * Operating system family: Android, iOS, or Unknown as the zero default.
 */
namespace ApplicationService.Contract.Device
{
    public enum Platform
    {
        Unknown = 0,

        Android = 1,

        Ios = 2
    }
}
