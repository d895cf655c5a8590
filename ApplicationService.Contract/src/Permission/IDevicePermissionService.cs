/*
 * Contract to check or request a permission, ask whether a rationale should be shown, and open the
 * app settings, which returns a bool.
 */
using System.Threading.Tasks;

namespace ApplicationService.Contract.Permission
{
    public interface IDevicePermissionService
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        Task<PermissionStatus> RequestPermissionAsync(Permission permission);

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        bool OpenAppSettings();
    }
}
