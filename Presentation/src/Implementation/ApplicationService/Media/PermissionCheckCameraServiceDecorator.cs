/*
 * Guards every camera operation behind the camera permission, using the shared permission-check
 * base decorator. Each of the three methods checks the status first and calls the inner service
 * only on Granted. Otherwise it hands the case to the base handler, with null as the fallback
 * result. Because the check runs on every call, a permission granted or revoked between captures
 * is noticed at the next capture.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Permission;
using Common.Contract.Logger;
using Presentation.Contract.Factory.Dialog;

namespace Presentation.Implementation.ApplicationService.Media
{
    public class PermissionCheckCameraServiceDecorator : BasePermissionCheckServiceDecorator<ICameraService>, ICameraService
    {
        /// <summary>
        /// All dependencies go to the base class, and the decorator itself stores nothing.
        /// </summary>
        public PermissionCheckCameraServiceDecorator(
            ILogger logger,
            ICameraService innerService,
            IDevicePermissionService devicePermissionService,
            PermissionRequestStrategy permissionRequestStrategy,
            PermissionHandlingStrategy permissionHandlingStrategy,
            PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory) : base(
            logger,
            innerService,
            devicePermissionService,
            permissionRequestStrategy,
            permissionHandlingStrategy,
            permissionNotGrantedResultStrategy,
            dialogService,
            dialogConfigurationFactory)
        {
        }

        public async Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            // The status check resumes on the captured context before the inner capture starts.
            if (await CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.TakePictureAsync(configuration);
            }

            return await HandlePermissionNotGrantedAsync<IPhotoCameraResult>(default);
        }

        public async Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            // Video capture is gated by the same camera permission as photos; no separate
            // permission is checked here.
            if (await CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.CaptureVideoAsync(configuration);
            }

            return await HandlePermissionNotGrantedAsync<IVideoCameraResult>(default);
        }

        public async Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration,
            VideoCaptureConfiguration videoConfiguration)
        {
            // One camera check covers both the photo and the video configuration, which are
            // forwarded unchanged.
            if (await CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.CaptureMediaAsync(photoConfiguration, videoConfiguration);
            }

            return await HandlePermissionNotGrantedAsync<ICameraResult>(default);
        }
    }
}
