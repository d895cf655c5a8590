/*
 * Two-value option, Exception or Default; Exception is the enum's default value.
 */
namespace Presentation.Implementation.ApplicationService
{
    public enum PermissionNotGrantedResultStrategy
    {
        Exception,
        Default
    }
}
