/*
 * Connects the view-model controller contract to the process-level controller business service,
 * always passing the process held in the injected process context. Each permission stream creates
 * its own global permission context on subscription, scopes it to the process context, and ties
 * its lifetime to the subscription through a CompositeDisposable. Controller reads, updates and
 * change notifications are forwarded unchanged. Candidate controlling teams come from joining the
 * ChangeController permission filter with the list of all teams.
 */
namespace Presentation.Implementation.Presentation.ViewModel.ItemController
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using global::Business.Contract.Model.Controller;
    using global::Business.Contract.Model.Permission.Process;
    using global::Business.Contract.Model.Process;
    using global::Business.Contract.Model.Team;
    using global::Business.Contract.Service.Permission.Process;
    using global::Business.Contract.Service.Process;
    using global::Business.Contract.Service.Team;
    using global::Common.Extension;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.ViewModel.ItemController;

    public class ProcessControllerService : IItemControllerService
    {
        private readonly ITeamService _teamService;
        private readonly IProcessControllerService _processControllerService;
        private readonly IProcessPermissionService _processPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IProcessContext _processContext;

        public ProcessControllerService(
            ITeamService teamService,
            IProcessControllerService processControllerService,
            IProcessPermissionService processPermissionService,
            IPermissionContextHelper permissionContextHelper,
            IProcessContext processContext)
        {
            // The dependencies are asserted one by one before any assignment.
            teamService.AssertNotNull(nameof(teamService));
            processControllerService.AssertNotNull(nameof(processControllerService));
            processPermissionService.AssertNotNull(nameof(processPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            processContext.AssertNotNull(nameof(processContext));

            this._teamService = teamService;
            this._processControllerService = processControllerService;
            this._processPermissionService = processPermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._processContext = processContext;
        }

        /// <inheritdoc />
        public IObservable<bool> CanChangeController =>
            Observable.Create<bool>(obs =>
            {
                // A fresh disposable is built per subscription, holding both the captured context
                // and the inner subscription, so unsubscribing releases them together.
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // The permission result stream is forwarded as is, so each value the permission
                // service emits becomes a value of CanChangeController.
                this._processPermissionService
                    .IsActionAllowed(ProcessPermissionAction.ChangeController, permissionContext)
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });

        /// <inheritdoc />
        public async Task<IController> ChangeControllerAsync(ITeam controllingTeam)
        {
            // The process comes from the context at the moment of the call, and controllingTeam is
            // passed through unchecked.
            return await this._processControllerService
                .SetControllerAsync(this._processContext.Process, controllingTeam);
        }

        /// <inheritdoc />
        public async Task<IController> GetCurrentControllerAsync()
        {
            // No caching happens here. Each call asks the business service again for the process
            // the context currently holds.
            return await this._processControllerService
                .GetCurrentControllerAsync(this._processContext.Process);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<IController>> ObserveControllers()
        {
            return this._processControllerService
                .ObserveControllers(this._processContext.Process);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<ITeam>> ObservePossibleControllingTeams()
        {
            // Each subscription runs its own GetAllTeamsAsync. The task is converted to an
            // observable that yields the list once.
            return Observable.Create<IEnumerable<ITeam>>(obs =>
            {
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // The join waits for both inputs, then reapplies every later filter to the same
                // fetched teams. For example, teams P, Q and R with a filter allowing P and R emit
                // [P, R], and a later filter allowing only Q emits [Q]. ToList fixes each result
                // at emission time.
                this._processPermissionService
                    .ActionOptionFilter<ITeam>(ProcessPermissionAction.ChangeController, permissionContext)
                    .CombineLatest(
                        this._teamService.GetAllTeamsAsync().ToObservable(),
                        (filter, teams) => teams.Where(filter).ToList())
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });
        }

        /// <summary>
        /// The global context is captured anew and narrowed to this process context, and ownership
        /// passes to the caller, which must dispose it.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return this._permissionContextHelper
                .CaptureContext()
                .WithProcessContext(this._processContext);
        }
    }
}
