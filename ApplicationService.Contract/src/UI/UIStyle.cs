/*
 * Light or dark style; Unspecified and NoPreference are aliases of Unknown, which is zero.
 */
namespace ApplicationService.Contract.UI
{
    public enum UIStyle
    {
        Unknown = 0,

        Unspecified = Unknown,

        NoPreference = Unknown,

        Light = 1,

        Dark = 2
    }
}
