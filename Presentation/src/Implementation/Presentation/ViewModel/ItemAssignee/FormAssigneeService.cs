/*
 * Connects the view-model assignee contract to the form-level assignee business service, binding
 * every call to the form held by the injected form context. Each permission-dependent stream
 * captures a global permission context when it is subscribed, scopes it to the form context, and
 * releases it together with the inner subscription through one CompositeDisposable. Reading,
 * observing and setting the assignee go straight to the business service. The candidate-team
 * stream joins a permission filter with the full team list.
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
    using global::Business.Contract.Model.Form;
    using global::Business.Contract.Model.Permission.Form;
    using global::Business.Contract.Model.Team;
    using global::Business.Contract.Model.User;
    using global::Business.Contract.Service.Assignee;
    using global::Business.Contract.Service.Form;
    using global::Business.Contract.Service.Permission.Form;
    using global::Business.Contract.Service.Team;
    using global::Common.Extension;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.ViewModel.ItemAssign;

    public class FormAssigneeService : IItemAssigneeService
    {
        private readonly ITeamService _teamService;
        private readonly IFormAssigneeService _formAssigneeService;
        private readonly IFormPermissionService _formPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IFormContext _formContext;

        public FormAssigneeService(
            ITeamService teamService,
            IFormAssigneeService formAssigneeService,
            IFormPermissionService formPermissionService,
            IPermissionContextHelper permissionContextHelper,
            IFormContext formContext)
        {
            // All five dependencies are checked before any field is assigned.
            teamService.AssertNotNull(nameof(teamService));
            formAssigneeService.AssertNotNull(nameof(formAssigneeService));
            formPermissionService.AssertNotNull(nameof(formPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            formContext.AssertNotNull(nameof(formContext));

            this._teamService = teamService;
            this._formAssigneeService = formAssigneeService;
            this._formPermissionService = formPermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._formContext = formContext;
        }

        /// <inheritdoc />
        public IObservable<bool> CanChangeAssignee =>
            Observable.Create<bool>(obs =>
            {
                // Observable.Create runs this lambda once per subscriber, so each subscriber gets
                // its own permission context, and disposing its subscription releases both the
                // context and the permission stream.
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // Whatever the permission service emits for the Assign action, including errors
                // and completion, is passed unchanged to the subscriber.
                this._formPermissionService
                    .IsActionAllowed(FormPermissionAction.Assign, permissionContext)
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });

        /// <inheritdoc />
        public async Task<IAssignee> ChangeAssigneeAsync(ITeam assignedTeam, IEnumerable<IUser> assignedUsers)
        {
            // Only the user sequence is asserted, and assignedTeam is passed on as given. ToList
            // takes a snapshot, so a lazy sequence is enumerated once, here, before the update is
            // built.
            assignedUsers.AssertNotNull(nameof(assignedUsers));

            return await this._formAssigneeService
                .SetAssigneeAsync(this._formContext.Form, new AssigneeUpdateInfo
                {
                    AssignedTeam = assignedTeam,
                    AssignedUsers = assignedUsers.ToList(),
                });
        }

        /// <inheritdoc />
        public async Task<IAssignee> GetCurrentAssigneeAsync()
        {
            // The form is read from the context at call time rather than at construction, so the
            // result follows whatever form the context holds when called.
            return await this._formAssigneeService
                .GetCurrentAssigneeAsync(this._formContext.Form);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<IAssignee>> ObserveAssignees()
        {
            return this._formAssigneeService
                .ObserveAssignees(this._formContext.Form);
        }

        /// <inheritdoc />
        public IObservable<IEnumerable<ITeam>> ObservePossibleAssignedTeams()
        {
            // GetAllTeamsAsync is called inside the subscribe lambda, so each subscription starts
            // its own team fetch instead of sharing one.
            return Observable.Create<IEnumerable<ITeam>>(obs =>
            {
                var compositeDisposable = new CompositeDisposable();

                var permissionContext = this.CapturePermissionContext()
                    .DisposeWith(compositeDisposable);

                // CombineLatest emits only after both the filter and the single team list have
                // arrived, and each later filter re-filters that same list. For example, with
                // teams A, B and C and a filter admitting only B, the subscriber gets [B]; if a
                // new filter admits A and B, it gets [A, B]. ToList makes each emitted list fixed
                // rather than lazily re-filtered.
                this._formPermissionService
                    .ActionOptionFilter<ITeam>(FormPermissionAction.Assign, permissionContext)
                    .CombineLatest(
                        this._teamService.GetAllTeamsAsync().ToObservable(),
                        (filter, teams) => teams.Where(filter).ToList())
                    .Subscribe(obs)
                    .DisposeWith(compositeDisposable);

                return compositeDisposable;
            });
        }

        /// <summary>
        /// Returns a new disposable context that the caller owns. Both streams above tie it to
        /// their CompositeDisposable so it lives exactly as long as the subscription.
        /// </summary>
        private IConfigurableGlobalPermissionContext CapturePermissionContext()
        {
            return this._permissionContextHelper
                .CaptureContext()
                .WithFormContext(this._formContext);
        }
    }
}
