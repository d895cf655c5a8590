/*
 * Device form factor: phone, tablet, or Unknown as the zero default.
 */
namespace ApplicationService.Contract.Device
{
    public enum Idiom
    {
        Unknown = 0,

        Phone = 1,

        Tablet = 2
    }
}
