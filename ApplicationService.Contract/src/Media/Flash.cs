/*
 * Flash mode; On is zero, so default(Flash) is On.
 */
namespace ApplicationService.Contract.Media
{
    public enum Flash
    {
        On = 0,

        Off = 1
    }
}
