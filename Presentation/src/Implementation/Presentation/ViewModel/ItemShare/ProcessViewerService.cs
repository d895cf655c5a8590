/*
 * Connects the view-model sharing contract to the process viewer business service, with every call
 * aimed at the process in the injected process context. The share-permission stream captures a
 * global permission context per subscription, scopes it to the process context, and disposes it
 * together with the inner subscription. Adding viewers sends one update carrying both the teams
 * and the users to add, and reading returns the process's current viewer.
 */
namespace Presentation.Implementation.Presentation.ViewModel.ItemShare
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using global::Business.Contract.Model.Team;
    using global::Business.Contract.Model.Viewer;
    using global::Business.Contract.Service.Permission.Process;
    using global::Business.Contract.Service.Process;
    using global::Business.Contract.Service.Viewer;
    using global::Common.Extension;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.ViewModel.ItemShare;

    public class ProcessViewerService : IItemViewerService
    {
        private readonly IProcessViewerService _processViewerService;
        private readonly IProcessPermissionService _processPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IProcessContext _processContext;

        public ProcessViewerService(
            IProcessViewerService processViewerService,
            IProcessPermissionService processPermissionService,
            IPermissionContextHelper permissionContextHelper,
            IProcessContext processContext)
        {
            // All four dependencies are checked before any field is set.
            processViewerService.AssertNotNull(nameof(processViewerService));
            processPermissionService.AssertNotNull(nameof(processPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            processContext.AssertNotNull(nameof(processContext));

            this._processViewerService = processViewerService;
            this._processPermissionService = processPermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._processContext = processContext;
        }

        /// <inheritdoc />
        public IObservable<bool> CanUpdateViewer =>
            Observable.Create<bool>(obs =>
            {
                // Per-subscription container, so disposing one subscriber's subscription releases
                // that subscriber's permission context and permission stream, and no others.
                var compositeDisposable = new System.Reactive.Disposables.CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // The Share permission check drives CanUpdateViewer, and its values, errors and
                // completion go straight to the subscriber.
                this._processPermissionService
                    .IsActionAllowed(
                        global::Business.Contract.Model.Permission.Process.ProcessPermissionAction.Share,
                        permissionContext)
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });

        /// <inheritdoc />
        public async Task<IViewer> AddViewersAsync(IEnumerable<ITeam> teams, IEnumerable<global::Business.Contract.Model.User.IUser> users)
        {
            // Neither teams nor users is asserted or copied here, so they are handed to the
            // business service exactly as passed and enumerated however that service does. Both go
            // into a single update call rather than separate ones.
            return await this._processViewerService
                .UpdateViewerAsync(
                    this._processContext.Process,
                    new ViewerUpdateInfo
                    {
                        TeamsToAdd = teams,
                        UsersToAdd = users,
                    });
        }

        /// <inheritdoc />
        public async Task<IViewer> GetViewerAsync()
        {
            // The process is read from the context on each call, so the result follows whatever
            // process the context currently holds.
            return await this._processViewerService
                .GetCurrentViewerAsync(
                    this._processContext.Process);
        }

        /// <summary>
        /// Each call yields a new context scoped to the process context. The caller owns it and
        /// must dispose it, as CanUpdateViewer does through its CompositeDisposable.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return this._permissionContextHelper
                .CaptureContext()
                .WithProcessContext(this._processContext);
        }
    }
}
