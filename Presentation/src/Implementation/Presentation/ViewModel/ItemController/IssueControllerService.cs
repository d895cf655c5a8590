/*
 * Connects the view-model controller contract to the issue-level controller business service,
 * binding every call to the issue in the injected issue context. Permission streams capture a
 * global permission context per subscription, scoped to that issue context, and dispose it
 * together with the inner subscription. Getting, observing and setting the controller go directly
 * to the business service. The candidate-team stream filters the full team list through the
 * permission filter for the ChangeController action.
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
    using global::Business.Contract.Model.Issue;
    using global::Business.Contract.Model.Permission.Issue;
    using global::Business.Contract.Model.Team;
    using global::Business.Contract.Service.Issue;
    using global::Business.Contract.Service.Permission.Issue;
    using global::Business.Contract.Service.Team;
    using global::Common.Extension;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.ViewModel.ItemController;

    public class IssueControllerService : IItemControllerService
    {
        private readonly ITeamService _teamService;
        private readonly IIssueControllerService _issueControllerService;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssueContext _issueContext;

        public IssueControllerService(
            ITeamService teamService,
            IIssueControllerService issueControllerService,
            IIssuePermissionService issuePermissionService,
            IPermissionContextHelper permissionContextHelper,
            IIssueContext issueContext)
        {
            // Every dependency is asserted before any field is stored.
            teamService.AssertNotNull(nameof(teamService));
            issueControllerService.AssertNotNull(nameof(issueControllerService));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issueContext.AssertNotNull(nameof(issueContext));

            this._teamService = teamService;
            this._issueControllerService = issueControllerService;
            this._issuePermissionService = issuePermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._issueContext = issueContext;
        }

        /// <inheritdoc />
        public IObservable<bool> CanChangeController =>
            Observable.Create<bool>(obs =>
            {
                // The context and the permission subscription share this disposable, so a single
                // Dispose by the subscriber tears down both, in one step.
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // Emissions, errors and completion of the ChangeController permission check reach
                // the subscriber unchanged.
                this._issuePermissionService
                    .IsActionAllowed(IssuePermissionAction.ChangeController, permissionContext)
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });

        /// <inheritdoc />
        public async Task<IController> ChangeControllerAsync(ITeam controllingTeam)
        {
            // controllingTeam is not checked here and goes to the business service as given,
            // against the issue the context holds at call time.
            return await this._issueControllerService
                .SetControllerAsync(this._issueContext.Issue, controllingTeam);
        }

        /// <inheritdoc />
        public async Task<IController> GetCurrentControllerAsync()
        {
            // The issue is looked up on each call, not cached, so results track the issue
            // currently in the context.
            return await this._issueControllerService
                .GetCurrentControllerAsync(this._issueContext.Issue);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<IController>> ObserveControllers()
        {
            return this._issueControllerService
                .ObserveControllers(this._issueContext.Issue);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<ITeam>> ObservePossibleControllingTeams()
        {
            // Because the fetch sits inside Create, every subscriber triggers a separate
            // GetAllTeamsAsync call, and the fetch starts only on subscription.
            return Observable.Create<IEnumerable<ITeam>>(obs =>
            {
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // Nothing is emitted until both the permission filter and the team list are
                // present. After that, each new filter value yields a freshly filtered,
                // materialised list from the one fetched set. For example, if teams X and Y are
                // fetched and the filter rejects Y, the subscriber receives [X].
                this._issuePermissionService
                    .ActionOptionFilter<ITeam>(IssuePermissionAction.ChangeController, permissionContext)
                    .CombineLatest(
                        this._teamService.GetAllTeamsAsync().ToObservable(),
                        (filter, teams) => teams.Where(filter).ToList())
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });
        }

        /// <summary>
        /// Creates a new context on each call. The returned object must be disposed by the caller,
        /// which both streams do via their CompositeDisposable.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return this._permissionContextHelper
                .CaptureContext()
                .WithIssueContext(this._issueContext);
        }
    }
}
