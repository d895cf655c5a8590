/*
 * Wraps a media picker so that picking runs only when the photos permission check reports Granted.
 * Any other status goes to the base class's not-granted handling. The constructor forwards all
 * dependencies to the base class, and InnerService is the wrapped picker. Each PickMediaAsync call
 * awaits a fresh check before picking.
 */
using System.Collections.Generic;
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
    /// Asks for photo library permission before media picking.
    /// </summary>
    public class PermissionCheckMediaLibraryServiceDecorator : BasePermissionCheckServiceDecorator<IMediaLibraryService>, IMediaLibraryService
    {
        /// <summary>
        /// This class adds no state; every dependency goes straight to the base constructor.
        /// </summary>
        public PermissionCheckMediaLibraryServiceDecorator(ILogger logger,
            IMediaLibraryService innerService,
            IDevicePermissionService devicePermissionService,
            PermissionRequestStrategy permissionRequestStrategy,
            PermissionHandlingStrategy permissionHandlingStrategy,
            PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
            IDialogService dialogService,
            IDialogConfigurationFactory dialogConfigurationFactory) : base(logger, innerService, devicePermissionService, permissionRequestStrategy, permissionHandlingStrategy, permissionNotGrantedResultStrategy, dialogService, dialogConfigurationFactory)
        {
        }

        public async Task<IEnumerable<IPickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration)
        {
            // This checks Permission.Photos rather than the Camera permission used by the scanning
            // decorators. ConfigureAwait(true) resumes on the captured context.
            if (await CheckPermissionStatusAsync(Permission.Photos).ConfigureAwait(true) == PermissionStatus.Granted)
            {
                // The inner picker's result is passed back unchanged.
                return await InnerService.PickMediaAsync(configuration);
            }

            // The fallback passed here is null, not an empty list, so callers may receive null.
            return await HandlePermissionNotGrantedAsync<IEnumerable<IPickingMediaResult>>(default);
        }
    }
}
