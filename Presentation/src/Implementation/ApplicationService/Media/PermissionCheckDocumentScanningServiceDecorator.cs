/*
 * Wraps a document scanner so that a scan runs only after the camera permission check reports
 * Granted. Any other status hands the result to the base class's not-granted handling. The
 * constructor forwards every dependency to the base class, which exposes the wrapped scanner as
 * InnerService. The check is awaited again on each scan call.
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
    /// <summary>
    /// Asks for camera permission before document scanning. IsSupported is passed through without
    /// any permission check.
    /// </summary>
    public class PermissionCheckDocumentScanningServiceDecorator : BasePermissionCheckServiceDecorator<IDocumentScanningService>, IDocumentScanningService
    {
        /// <summary>
        /// This class holds no state of its own. The permission strategies and dialog pieces are
        /// only passed on to the base constructor.
        /// </summary>
        public PermissionCheckDocumentScanningServiceDecorator(ILogger logger,
            IDocumentScanningService innerService,
            IDevicePermissionService devicePermissionService,
            PermissionRequestStrategy permissionRequestStrategy,
            PermissionHandlingStrategy permissionHandlingStrategy,
            PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory) : base(logger, innerService, devicePermissionService, permissionRequestStrategy, permissionHandlingStrategy, permissionNotGrantedResultStrategy, dialogService, dialogConfigurationFactory)
        {
        }

        public bool IsSupported => InnerService.IsSupported;

        /// <summary>
        /// Any status other than Granted, such as denied or restricted, goes to the not-granted
        /// handling.
        /// </summary>
        public async Task<IDocumentScanResult> ScanDocumentAsync(DocumentScanningConfiguration configuration)
        {
            // ConfigureAwait(true) resumes on the captured context before the inner scan is
            // started.
            if (await CheckPermissionStatusAsync(Permission.Camera).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                return await InnerService.ScanDocumentAsync(configuration);
            }

            // The fallback for this interface result type is default, which is null.
            return await HandlePermissionNotGrantedAsync<IDocumentScanResult>(default);
        }
    }
}
