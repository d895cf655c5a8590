using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Permission;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Factory.Dialog;
using Presentation.Exceptions;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.ApplicationService
{
    /// <summary>
    ///     Serves as a base class for concrete permission check service decorators.
    /// </summary>
    /// <typeparam name="TService">The type of the application service to add permission checks to.</typeparam>
    public abstract class BasePermissionCheckServiceDecorator<TService> where TService : class
    {
        private readonly ILogger _logger;

        private readonly TService _innerService;

        private readonly IDevicePermissionService _devicePermissionService;

        private readonly PermissionRequestStrategy _permissionRequestStrategy;

        private readonly PermissionHandlingStrategy _permissionHandlingStrategy;

        private readonly PermissionNotGrantedResultStrategy _permissionNotGrantedResultStrategy;

        private readonly IDialogService _dialogService;

        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;

        public BasePermissionCheckServiceDecorator(ILogger logger, TService innerService,
                                                   IDevicePermissionService devicePermissionService,
                                                   PermissionRequestStrategy permissionRequestStrategy,
                                                   PermissionHandlingStrategy permissionHandlingStrategy,
                                                   PermissionNotGrantedResultStrategy permissionNotGrantedResultStrategy,
                                                   IDialogService dialogService,
                                                   IDialogConfigurationFactory dialogConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            innerService.AssertNotNull(nameof(innerService));
            dialogService.AssertNotNull(nameof(dialogService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            _logger = logger;
            _innerService = innerService;
            _devicePermissionService = devicePermissionService;
            _permissionRequestStrategy = permissionRequestStrategy;
            _permissionHandlingStrategy = permissionHandlingStrategy;
            _permissionNotGrantedResultStrategy = permissionNotGrantedResultStrategy;
            _dialogService = dialogService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
        }

        /// <summary>
        ///     Gets a logger.
        /// </summary>
        protected ILogger Logger => _logger;

        /// <summary>
        ///     Gets an inner service.
        /// </summary>
        protected TService InnerService => _innerService;

        /// <summary>
        ///     Gets the strategy of requesting a permission.
        /// </summary>
        protected PermissionRequestStrategy PermissionRequestStrategy => _permissionRequestStrategy;

        /// <summary>
        ///     Gets the strategy of how to handle a permission, which wasn't granted.
        /// </summary>
        protected PermissionHandlingStrategy PermissionHandlingStrategy => _permissionHandlingStrategy;

        /// <summary>
        ///     Gets the strategy of what to return, when a permission wasn't granted.
        /// </summary>
        protected PermissionNotGrantedResultStrategy PermissionNotGrantedResultStrategy =>
            _permissionNotGrantedResultStrategy;

        /// <summary>
        /// Returns Granted without prompting if permission was already given. Otherwise the user is
        /// asked, unless the rationale check says access must be granted by hand and the strategy
        /// is Default; in that case the current status is returned and no request is made.
        /// </summary>
        protected async Task<PermissionStatus> CheckPermissionStatusAsync(
            global::ApplicationService.Contract.Permission.Permission requestedPermission)
        {
            var status = await _devicePermissionService.CheckPermissionStatusAsync(requestedPermission);

            if (status != PermissionStatus.Granted)
            {
                // On iOS requesting a permission always shows a user the permission dialog, so we have to
                // check first if a rationale should be shown. On android we call ShouldShowRequestPermissionRationaleAsync
                // only to double-check if the permission has been denied, since that status doesn't reflect
                // the current device behaviour.
                if (await _devicePermissionService.ShouldShowRequestPermissionRationaleAsync(requestedPermission))
                {
                    _logger.Warn("The user needs to grant ressource access manually!");
                    // Any strategy other than Once falls through and requests the permission
                    // anyway.
                    if (PermissionRequestStrategy == PermissionRequestStrategy.Once)
                    {
                        return status;
                    }
                }

                status = await _devicePermissionService.RequestPermissionAsync(requestedPermission);
            }

            return status;
        }

        /// <summary>
        /// When the strategy asks for it, shows a dialog that offers to open the app settings. Then
        /// it either returns defaultResult or throws PermissionNotGrantedException, depending on
        /// the result strategy.
        /// </summary>
        protected async Task<TResult> HandlePermissionNotGrantedAsync<TResult>(TResult defaultResult = default)
        {
            _logger.Warn("The user needs to grant ressource access manually!");
            if (PermissionHandlingStrategy == PermissionHandlingStrategy.PromptAppSettingsRedirection)
            {
                var dialogConfiguration = _dialogConfigurationFactory.CreateConfirmationDialog(
                    Strings.PermissionRequiredDialogTitle, Strings.PermissionRequiredRedirectToAppSettingsDialogMessage,
                    "ok", "cancel");

                var dialogResult = await _dialogService.ShowAsync(dialogConfiguration);
                // A dismissed dialog, or one with no clicked button, counts as cancel, so the
                // settings are not opened.
                if (dialogResult.ButtonClicked?.Id == "ok")
                {
                    _devicePermissionService.OpenAppSettings();
                }
            }

            // The dialog is shown before this check, so it appears even when the method then
            // throws.
            if (PermissionNotGrantedResultStrategy == PermissionNotGrantedResultStrategy.Default)
            {
                return defaultResult;
            }

            throw new PermissionNotGrantedException();
        }
    }
}
