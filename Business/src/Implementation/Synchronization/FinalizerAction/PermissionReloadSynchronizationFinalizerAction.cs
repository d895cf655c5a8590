/*
 * Reloads permissions for the user and project taken from the synchronization context, as a
 * finalizer action that hands the work to the permission service.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Contract.Service.Permission;
    using Common.Contract.Logger;
    using Common.Extension;
    using System.Threading.Tasks;

    internal class PermissionReloadSynchronizationFinalizerAction : BaseFinalizerAction
    {
        private readonly IPermissionService _permissionService;

        public PermissionReloadSynchronizationFinalizerAction(
            ILogger logger,
            IPermissionService permissionService)
            : base(logger)
        {
            permissionService.AssertNotNull(nameof(permissionService));

            _permissionService = permissionService;
        }

        public override Task ExecuteInternalAsync(Context.IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            Contract.Model.User.IUser user = realmSynchronizationContext.User;
            Contract.Model.Project.IProject project = realmSynchronizationContext.Project;

            // The service's task is returned unawaited, so the timing scope in the base
            // ExecuteAsync covers the reload.
            return _permissionService.ReloadPermissionsAsync(user, project);
        }
    }
}
