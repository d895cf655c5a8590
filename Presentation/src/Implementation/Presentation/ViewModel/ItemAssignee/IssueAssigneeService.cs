/*
 * Runs assignee operations for the issue held by the injected issue context: reading the current
 * assignee, watching assignee lists, setting a team and users, and checking permission. Each call
 * reads _issueContext.Issue when it runs. The two permission-driven observables capture a fresh
 * permission context per subscription and scope it to the issue context. They put it in one
 * CompositeDisposable with the inner subscription, so disposing the subscription releases both.
 */
namespace Presentation.Implementation.Presentation.ViewModel.ItemAssignee
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using global::Business.Contract.Model.Assignee;
    using global::Business.Contract.Model.Issue;
    using global::Business.Contract.Model.Permission.Issue;
    using global::Business.Contract.Model.Team;
    using global::Business.Contract.Model.User;
    using global::Business.Contract.Service.Assignee;
    using global::Business.Contract.Service.Issue;
    using global::Business.Contract.Service.Permission.Issue;
    using global::Business.Contract.Service.Permission.PermissionContext;
    using global::Business.Contract.Service.Team;
    using global::Common.Extension;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.ViewModel.ItemAssign;

    public class IssueAssigneeService : IItemAssigneeService
    {
        private readonly ITeamService _teamService;
        private readonly IIssueAssigneeService _issueAssigneeService;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssueContext _issueContext;

        public IssueAssigneeService(
            ITeamService teamService,
            IIssueAssigneeService issueAssigneeService,
            IIssuePermissionService issuePermissionService,
            IPermissionContextHelper permissionContextHelper,
            IIssueContext issueContext)
        {
            teamService.AssertNotNull(nameof(teamService));
            issueAssigneeService.AssertNotNull(nameof(issueAssigneeService));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issueContext.AssertNotNull(nameof(issueContext));

            _teamService = teamService;
            _issueAssigneeService = issueAssigneeService;
            _issuePermissionService = issuePermissionService;
            _permissionContextHelper = permissionContextHelper;
            _issueContext = issueContext;
        }

        /// <summary>
        /// Nothing is captured or queried until someone subscribes, and each subscriber gets its
        /// own permission context; the Assign answers are forwarded unchanged.
        /// </summary>
        public IObservable<bool> CanChangeAssignee => Observable.Create<bool>(obs =>
        {
            CompositeDisposable disposables = new CompositeDisposable();
            IConfigurableGlobalPermissionContext permissionContext = CapturePermissionContext().DisposeWith(disposables);

            _issuePermissionService.IsActionAllowed(IssuePermissionAction.Assign, permissionContext)
                .Subscribe(obs)
                .DisposeWith(disposables);

            return disposables;
        });

        public async Task<IAssignee> ChangeAssigneeAsync(ITeam assignedTeam, IEnumerable<IUser> assignedUsers)
        {
            assignedUsers.AssertNotNull(nameof(assignedUsers));

            // The users are copied with ToList so the update holds a fixed list even if the caller
            // passed a lazy sequence; assignedTeam is passed as given, with no null check.
            return await _issueAssigneeService.SetAssigneeAsync(
                _issueContext.Issue,
                new AssigneeUpdateInfo { AssignedTeam = assignedTeam, AssignedUsers = assignedUsers.ToList() });
        }

        public async Task<IAssignee> GetCurrentAssigneeAsync()
        {
            return await _issueAssigneeService.GetCurrentAssigneeAsync(_issueContext.Issue);
        }

        /// <summary>
        /// Not wrapped in Create, so the issue is read once when this method is called, not at each
        /// subscription.
        /// </summary>
        public IObservable<IEnumerable<IAssignee>> ObserveAssignees()
        {
            return _issueAssigneeService.ObserveAssignees(_issueContext.Issue);
        }

        public IObservable<IEnumerable<ITeam>> ObservePossibleAssignedTeams() =>
            Observable.Create<IEnumerable<ITeam>>(obs =>
            {
                CompositeDisposable disposables = new CompositeDisposable();
                IConfigurableGlobalPermissionContext permissionContext = CapturePermissionContext().DisposeWith(disposables);

                // CombineLatest emits only after both sources have a value, then again whenever
                // the filter changes; the teams come from one GetAllTeamsAsync call made at
                // subscription. Example: teams A, B, C with a filter allowing A and C gives the
                // subscriber [A, C].
                Observable.CombineLatest(
                        _issuePermissionService.ActionOptionFilter<ITeam>(
                            IssuePermissionAction.Assign,
                            permissionContext),
                        _teamService.GetAllTeamsAsync().ToObservable(),
                        (filter, teams) => teams.Where(filter).ToList())
                    .Subscribe(obs)
                    .DisposeWith(disposables);

                return disposables;
            });

        /// <summary>
        /// Both callers dispose the returned context through their CompositeDisposable.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext() => _permissionContextHelper
            .CaptureContext()
            .WithIssueContext(_issueContext);
    }
}
