/*
 * The app's look can follow the system, or be set to light or dark.
 */
namespace Presentation.Contract.Manager
{
    public enum ApplicationUIStyle
    {
        System,
        Light,
        Dark
    }
}
