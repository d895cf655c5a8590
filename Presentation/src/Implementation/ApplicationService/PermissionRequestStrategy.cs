/*
 * Two-value option, Once or Always; Once is the enum's default value.
 */
namespace Presentation.Implementation.ApplicationService
{
    public enum PermissionRequestStrategy
    {
        Once,
        Always
    }
}
