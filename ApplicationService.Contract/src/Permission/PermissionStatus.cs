/*
 * Permission outcomes; Denied is zero, so default(PermissionStatus) reads as Denied, not Unknown.
 */
namespace ApplicationService.Contract.Permission
{
    public enum PermissionStatus
    {
        Denied = 0,
        Disabled = 1,
        Granted = 2,
        Restricted = 3,
        Unknown = 4
    }
}
