/*
 * Guards barcode scanning behind the camera permission, using the shared permission-check base
 * decorator. A scan reaches the inner service only when the status check returns Granted. Every
 * other status goes to the base handler, with null as the fallback string.
 */
using System.Reactive;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media;
using ApplicationService.Contract.Permission;
using Common.Contract.Logger;
using Presentation.Contract.Factory.Dialog;

namespace Presentation.Implementation.ApplicationService.Media
{
    public class PermissionCheckBarcodeScanningServiceDecorator : BasePermissionCheckServiceDecorator<IBarcodeScanningService>, IBarcodeScanningService
    {
        /// <summary>
        /// Passes every dependency to the base class, which holds the inner service and the
        /// permission strategies; this class keeps no state of its own.
        /// </summary>
        public PermissionCheckBarcodeScanningServiceDecorator(ILogger logger,
            IBarcodeScanningService innerService,
            IDevicePermissionService devicePermissionService,
            PermissionRequestStrategy permissionRequestStrategy,
            PermissionHandlingStrategy permissionHandlingStrategy,
            PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory) : base(logger, innerService, devicePermissionService, permissionRequestStrategy, permissionHandlingStrategy, permissionNotGrantedResultStrategy, dialogService, dialogConfigurationFactory)
        {
        }

        public async Task<string> ScanBarcodeAsync(BarcodeScanningConfiguration configuration)
        {
            // ConfigureAwait(true) resumes on the captured context, so the inner scan starts on
            // that context.
            if (await CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.ScanBarcodeAsync(configuration);
            }

            return await HandlePermissionNotGrantedAsync<string>(default);
        }
    }
}
