/*
 * Backs the add-issue-status screen for the one issue held in the injected issue context. It
 * offers reactive streams for the statuses the user may pick, the current and default status,
 * whether the change can be authenticated, and whether saving is allowed. The save check combines
 * the selection, the authentication result and a mandatory-field check built from permission
 * options and field templates. Streams made with Observable.Create own their permission contexts
 * and subscriptions in a CompositeDisposable, so unsubscribing releases them. SaveAsync
 * authenticates first when the authentication service asks for it, and only then appends the new
 * status to the issue's history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.AuthenticatedOperation;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.Issue;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    public class SingleIssueAddIssueStatusViewModelDelegate : IAddIssueStatusViewModelDelegate
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueFieldService _issueFieldService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IMandatoryFieldFilledInEvaluator _mandatoryFieldFilledInEvaluator;
        private readonly IAuthenticatedOperationService<IIssueStatusChangeOperationContext> _issueStatusChangeAuthenticatedOperationService;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        /// <summary>
        /// Supplies the issue, its template, drawing and location that the permission contexts and
        /// service calls below are built from.
        /// </summary>
        private readonly IIssueContext _issueContext;

        public SingleIssueAddIssueStatusViewModelDelegate(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IIssueStatusService issueStatusService,
            IIssueFieldService issueFieldService,
            IPermissionContextHelper permissionContextHelper,
            IIssuePermissionService issuePermissionService,
            IMandatoryFieldFilledInEvaluator mandatoryFieldFilledInEvaluator,
            IAuthenticatedOperationService<IIssueStatusChangeOperationContext> issueStatusChangeAuthenticatedOperationService,
            IFeatureFlagProvider featureFlagProvider,
            IIssueContext issueContext)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueFieldService.AssertNotNull(nameof(issueFieldService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            issueStatusChangeAuthenticatedOperationService.AssertNotNull(nameof(issueStatusChangeAuthenticatedOperationService));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            issueContext.AssertNotNull(nameof(issueContext));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _issueStatusService = issueStatusService;
            _issueFieldService = issueFieldService;
            _permissionContextHelper = permissionContextHelper;
            _issuePermissionService = issuePermissionService;
            _mandatoryFieldFilledInEvaluator = mandatoryFieldFilledInEvaluator;
            _issueStatusChangeAuthenticatedOperationService = issueStatusChangeAuthenticatedOperationService;
            _featureFlagProvider = featureFlagProvider;
            _issueContext = issueContext;
        }

        public IObservable<IEnumerable<IIssueStatus>> ObserveAvailableIssueStatuses()
        {
            return Observable.Create<IEnumerable<IIssueStatus>>(
                obs =>
                    {
                        // Holds both the permission context and the pipeline subscription, so
                        // disposing the subscription returned to the caller releases the context
                        // too.
                        var disposable = new CompositeDisposable();
                        var permissionContext = _permissionContextHelper
                            .GetCurrentContext()
                            .WithIssueContext(_issueContext)
                            .DisposeWith(disposable);

                        // Builds a status predicate that is rebuilt whenever the current status
                        // changes; Switch drops the predicate streams of the previous status.
                        var filteredIssueStatuses =
                            Observable.Switch(
                                ObserveCurrentIssueStatus()
                                    .Select(currentIssueStatus =>
                                    {
                                        // From a terminal status only the ChangeStatus option
                                        // filter applies; a null current status falls through to
                                        // the combined branch below.
                                        if (currentIssueStatus?.IsTerminal == true)
                                        {
                                            return _issuePermissionService.ActionOptionFilter<IIssueStatus>(IssuePermissionAction.ChangeStatus, permissionContext);
                                        }

                                        // A non-terminal current status admits statuses allowed by
                                        // either the ChangeStatus or the Close filter, plus the
                                        // current status itself by Id.
                                        return _issuePermissionService.ActionOptionFilter<IIssueStatus>(IssuePermissionAction.ChangeStatus, permissionContext)
                                            .CombineLatest(
                                                _issuePermissionService.ActionOptionFilter<IIssueStatus>(IssuePermissionAction.Close, permissionContext),
                                                (changeStatusPredicate, closeStatusPredicate) => new Func<IIssueStatus, bool>(
                                                    s => changeStatusPredicate(s) || closeStatusPredicate(s) || s.Id == currentIssueStatus?.Id));
                                    }));

                        // get issue statuses and permissions
                        _issueStatusService.GetIssueStatusesAsync(_issueContext.Issue.IssueTemplate)
                            .ToObservable()
                            .CombineLatest(filteredIssueStatuses, 
                                _issuePermissionService.IsActionAllowed(IssuePermissionAction.ChangeStatus, permissionContext),
                                _issuePermissionService.IsActionAllowed(IssuePermissionAction.Close, permissionContext))
                            .ObserveOn(_schedulerProvider.TaskPoolScheduler)
                            .Select(x =>
                            {
                                // The template's status list arrives once from the task; the
                                // predicate and both action flags can keep changing and retrigger
                                // this projection.
                                var (issueStatuses, predicate, canChange, canClose) = x;
                                return issueStatuses
                                    .Where(predicate)
                                    .Where(s =>
                                    {
                                        // Terminal statuses need the Close action and non-terminal
                                        // ones need ChangeStatus; e.g. with canChange true and
                                        // canClose false only non-terminal statuses that pass the
                                        // predicate remain.
                                        if (s.IsTerminal && canClose)
                                            return true;

                                        if (!s.IsTerminal && canChange)
                                            return true;

                                        return false;
                                    })
                                    .ToList();
                            })
                            .DistinctUntilChanged()
                            .Subscribe(obs)
                            .DisposeWith(disposable);

                        return disposable;
                    });
        }

        public IObservable<bool?> ObserveCanAuthenticate(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Builds an operation context from each new state and asks the authentication service
            // about that state only.
            return stateObservable
                .Select(s =>
                {
                    var operationContext = new IssueStatusChangeOperationContextAdapter(
                        _issueContext.Issue,
                        s);

                    // Emits null first, meaning the answer is still pending, and then the
                    // service's answer; Switch discards answers that belong to an older state.
                    return _issueStatusChangeAuthenticatedOperationService.CanAuthenticate(operationContext)
                        .Select(canAuthenticate => (bool?) canAuthenticate)
                        .StartWith((bool?) null);
                })
                .Switch()
                .DistinctUntilChanged();
        }

        public IObservable<bool> ObserveCanSave(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Emits whether the selected status change may be saved, rechecking on every state or
            // authentication change.
            return Observable.Create<bool>(obs =>
                    {
                        var disposable = new CompositeDisposable();

                        // ObserveCanAuthenticate subscribes to stateObservable on its own, and
                        // CombineLatest waits until both have produced a value.
                        stateObservable
                            .CombineLatest(ObserveCanAuthenticate(stateObservable))
                            .ObserveOn(_schedulerProvider.TaskPoolScheduler)
                            .Select(
                                x =>
                                    {
                                        var (state, canAuthenticate) = x;
                                        // Saving is refused when nothing is selected, when the
                                        // selection has the same Id as the current status, or when
                                        // authentication is not yet known (null) or not possible.
                                        if (state.SelectedIssueStatus == null || state.CurrentIssueStatus?.Id == state.SelectedIssueStatus?.Id || canAuthenticate != true)
                                            return Observable.Return(false);

                                        return ObserveMandatoryFieldCheckingIsRequired(stateObservable)
                                            .Select(
                                                checkingRequired =>
                                                    {
                                                        // When the permission options require mandatory
                                                        // fields, the result follows the filled-in
                                                        // evaluation, with null treated as false; otherwise
                                                        // saving is allowed.
                                                        if (checkingRequired == true)
                                                            return ObserveMandatoryFieldAreFilledIn(stateObservable)
                                                                .Select(x => x == true);

                                                        return Observable.Return(true);
                                                    })
                                            .Switch();
                                    })
                            .Switch()
                            .DistinctUntilChanged()
                            .Subscribe(obs)
                            .DisposeWith(disposable);

                        return disposable;
                    });
        }

        public IObservable<IIssueStatus> ObserveCurrentIssueStatus()
        {
            // Maps the latest status history entry to its status; a null entry yields null.
            return _issueStatusService.ObserveLatestIssueStatusHistory(_issueContext.Issue).Select(h => h?.IssueStatus);
        }

        public IObservable<IIssueStatus> ObserveDefaultIssueStatus()
        {
            // With the flag on, suggests the next status after the current one instead of keeping
            // the current one.
            if (_featureFlagProvider.IssueEditAutoSelectNextStatusEnabled)
            {
                return ObserveCurrentIssueStatus()
                    .CombineLatest(ObserveAvailableIssueStatuses())
                    .Select(x =>
                    {
                        var (currentStatus, availableIssueStatuses) = x;
                        // Takes the lowest-Sort non-draft available status whose Sort is above the
                        // current one; e.g. current Sort 2 with available Sorts 1, 3 (draft) and 5
                        // gives 5, and with none above it the current status is kept.
                        return availableIssueStatuses
                                .OrderBy(s => s.Sort)
                                .FirstOrDefault(s => s.IsDraft == false && s.Sort > currentStatus.Sort) ??
                            currentStatus;
                    });
            }
            
            return ObserveCurrentIssueStatus();
        }

        public IObservable<bool?> ObserveMandatoryFieldAreFilledIn(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Passes the evaluator the state stream together with the templates that must be
            // filled in for the current transition.
            return _mandatoryFieldFilledInEvaluator.ObserveAllMandatoryFilledAreFilledIn(
                stateObservable,
                ObserveRelevantMandatoryFieldTemplates(stateObservable));
        }
        
        public IObservable<bool?> ObserveMandatoryFieldCheckingIsRequired(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Emits whether the permission options for the pending status change demand that
            // mandatory fields be filled in.
            return Observable.Create<bool?>(obs =>
                {
                    var disposable = new CompositeDisposable();

                    // serially dispose the permission context
                    var permissionContextSerialDisposable = new SerialDisposable().DisposeWith(disposable);

                    stateObservable.CombineLatest(
                        ObserveRelevantMandatoryFieldTemplates(stateObservable))
                        .Select(x =>
                        {
                            var (state, templates) = x;
                            // With no relevant mandatory templates there is nothing to enforce, so
                            // false is emitted without querying permissions.
                            if (templates != null && !templates.Any())
                                return Observable.Return<bool?>(false);

                            var operationContext = new IssueStatusChangeOperationContextAdapter(
                                _issueContext.Issue,
                                state);

                            // The context is built for the issue in its current status, because
                            // the options depend on the transition being made from there.
                            var permissionContext = _permissionContextHelper
                                .GetCurrentContext()
                                .With(_issueContext.Drawing)
                                .With(_issueContext.Location)
                                .With(_issueContext.Issue, state.CurrentIssueStatus);
                            
                            permissionContextSerialDisposable.Disposable = permissionContext;

                            // Moving into a terminal status is governed by the Close action, any
                            // other move by ChangeStatus.
                            var permission = state.SelectedIssueStatus?.IsTerminal == true ? IssuePermissionAction.Close : IssuePermissionAction.ChangeStatus;
                            // Checking is reported as required when the
                            // RequiresMandatoryFieldsFilled option is among the static options
                            // for that action.
                            return _issuePermissionService.ObserveStaticOptions(permission, permissionContext, operationContext)
                                .Select(options => (bool?) options.Contains(ActionStaticOption.RequiresMandatoryFieldsFilled));
                        })
                        .Switch()
                        .DistinctUntilChanged()
                        .Subscribe(obs)
                        .DisposeWith(disposable);

                    return disposable;
                });
        }
        
        public async Task SaveAsync(
            IAddIssueStatusState addIssueStatusState,
            string note = null)
        {
            // The adapter reads the issue and the chosen status change that the authentication
            // service decides on.
            var operationContext = new IssueStatusChangeOperationContextAdapter(
                _issueContext.Issue,
                addIssueStatusState);

            // Only the first value of ShouldAuthenticate is awaited, so later changes to it do not
            // affect this save.
            var hasTheUserAlreadyBeenAuthenticated = await _issueStatusChangeAuthenticatedOperationService.ShouldAuthenticate(operationContext)
                .FirstAsync();
            if (hasTheUserAlreadyBeenAuthenticated)
            {
                _logger.Info("Confirming user's identity...");
                // If authentication throws, the exception propagates and the status history below
                // is never written.
                await _issueStatusChangeAuthenticatedOperationService.AuthenticateAsync(operationContext);
                _logger.Info("User's identity confirmed!");
            }
            else
            {
                _logger.Info("User's identity doesn't need to be confirmed!");
            }
            
            // Records the selected status, with the optional note, as a new history entry of the
            // issue.
            await _issueStatusService.AddIssueStatusHistoryAsync(_issueContext.Issue, new IssueStatusHistoryInfo
            {
                IssueStatus = addIssueStatusState.SelectedIssueStatus,
                Note = note
            });
        }

        private IObservable<IEnumerable<IIssueFieldTemplate>> ObserveRelevantMandatoryFieldTemplates(IObservable<IAddIssueStatusState> stateObservable)
        {
            // Emits the mandatory field templates that the pending status change has to check,
            // recomputed on each state.
            return Observable.Create<IEnumerable<IIssueFieldTemplate>>(obs =>
                {
                    var disposable = new CompositeDisposable();

                    // The templates for the issue's template are fetched once and combined with
                    // every later state.
                    stateObservable.CombineLatest(
                            _issueFieldService.GetIssueFieldTemplatesAsync(_issueContext.Issue.IssueTemplate).ToObservable())
                        .ObserveOn(_schedulerProvider.TaskPoolScheduler)
                        .Select(x =>
                        {
                            var (state, templates) = x;

                            // Without both a current and a selected status there is no transition
                            // to check.
                            if (state.CurrentIssueStatus == null || state.SelectedIssueStatus == null)
                                return Enumerable.Empty<IIssueFieldTemplate>();

                            // A template list with no mandatory entries needs no checking at all.
                            if (templates.Any(t => t.IsMandatory) != true)
                                return Enumerable.Empty<IIssueFieldTemplate>();

                            // Only moves forward in Sort order are checked; e.g. moving from Sort
                            // 3 back to Sort 2, or staying at 3, yields no templates.
                            if (state.SelectedIssueStatus.Sort <= state.CurrentIssueStatus.Sort)
                                return Enumerable.Empty<IIssueFieldTemplate>();

                            // Unlike the check above, this context carries the selected status,
                            // since skipping is judged for the target status.
                            var permissionContext = _permissionContextHelper
                                .GetCurrentContext()
                                .With(_issueContext.Drawing)
                                .With(_issueContext.Location)
                                .With(_issueContext.Issue, state.SelectedIssueStatus);

                            // Blocks until the first permission value arrives; the ObserveOn above
                            // runs this on the task pool scheduler.
                            var canSkipMandatoryFieldChecking = _issuePermissionService.IsActionAllowed(IssuePermissionAction.SkipMandatoryField, permissionContext)
                                .FirstAsync()
                                .GetAwaiter()
                                .GetResult();
                            
                            // The context is needed only for this one permission read, so it is
                            // released at once.
                            permissionContext.Dispose();

                            if (canSkipMandatoryFieldChecking)
                            {
                                // Users who may skip mandatory fields are checked only on fields
                                // that are editable now but will no longer be editable in the
                                // selected status.
                                return templates
                                    .Where(t => t.IsMandatory)
                                    .Where(t => t.CanBeEdited(state.CurrentIssueStatus) && !t.CanBeEdited(state.SelectedIssueStatus))
                                    .ToList();
                            }

                            // Everyone else is checked on every mandatory field that can be edited
                            // in the current status.
                            return templates
                                .Where(t => t.IsMandatory)
                                .Where(t => t.CanBeEdited(state.CurrentIssueStatus))
                                .ToList();
                        })
                        .Subscribe(obs)
                        .DisposeWith(disposable);

                    return disposable;
                });
        }

        /// <summary>
        /// Presents the issue and a state as an operation and permission context; its status
        /// properties read the state on each access, so they follow later changes to it.
        /// </summary>
        private class IssueStatusChangeOperationContextAdapter : ReactiveObject, IIssueStatusChangeOperationContext, IIssueOptionPermissionContext
        {
            private readonly IIssue _issue;
            private readonly IAddIssueStatusState _addIssueStatusState;

            public IssueStatusChangeOperationContextAdapter(
                IIssue issue,
                IAddIssueStatusState addIssueStatusState)
            {
                _issue = issue;
                _addIssueStatusState = addIssueStatusState;
            }

            public IIssue Issue => _issue;
            public IIssueStatus CurrentIssueStatus => _addIssueStatusState.CurrentIssueStatus;
            /// <summary>
            /// NewIssueStatus and SelectedIssueStatus both return the state's selected status.
            /// </summary>
            public IIssueStatus NewIssueStatus => _addIssueStatusState.SelectedIssueStatus;
            public IIssueStatus SelectedIssueStatus => _addIssueStatusState.SelectedIssueStatus;
        }
    }
}
