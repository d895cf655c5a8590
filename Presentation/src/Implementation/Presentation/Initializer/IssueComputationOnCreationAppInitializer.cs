/*
 * Runs the field computation on issues as soon as they are created, without any edit screen open.
 * Init follows the project manager's current project and, while one is set, subscribes to the
 * service's created-issue stream, handing each non-null issue to ComputeIssueAsync on the
 * task-pool scheduler. ComputeIssueAsync checks that a computation template exists and that
 * editing is allowed, then builds the same field view models an edit screen would use. It wires
 * them to the shared computation delegate, waits for the run that matches its own trigger, and
 * saves the resulting field values.
 */
namespace Presentation.Implementation.Presentation.Initializer
{
    using System;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Reactive.Threading.Tasks;
    using global::Business.Contract.Model.Issue;
    using global::Business.Contract.Model.Permission.Issue;
    using global::Business.Contract.Service.ComputedField;
    using global::Business.Contract.Service.Issue;
    using global::Business.Contract.Service.Permission.Issue;
    using global::Common.Contract.Logger;
    using global::Common.Extension;
    using global::Common.Reactive.Contract.Provider;
    using global::Presentation.Contract.Manager;
    using global::Presentation.Extension.Entity.Issue;
    using global::Presentation.Extension.Entity.Process;
    using global::Presentation.Extension.Helper.Permission;
    using global::Presentation.Contract.Context;
    using global::Presentation.Contract.Factory.ToastMessage;
    using global::Presentation.Contract.Helper.Permission;
    using global::Presentation.Contract.Initializer;
    using global::Presentation.Resources.i18n;
    using global::Presentation.ViewModel.Issue;
    using global::Presentation.ViewModel.Issue.AddEdit.Field;
    using global::ApplicationService.Contract.Message;
    using ReactiveUI;


    /// <summary>
    /// Application initializer that computes issues after its creation
    /// </summary>
    public class IssueComputationOnCreationAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IProjectManager _projectManager;
        private readonly IIssueService _issueService;
        private readonly IComputedFieldService _computedFieldService;
        /// <summary>
        /// Called once per computed issue, so each computation gets its own edit delegate bound to
        /// that issue's context.
        /// </summary>
        private readonly System.Func<IIssueContext, IIssueEditViewModelDelegate> _issueEditViewModelDelegateFactory;
        private readonly IIssueEditViewModelComputationDelegate _issueEditViewModelComputationDelegate;
        private readonly IIssuePermissionService _issuePermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;


        public IssueComputationOnCreationAppInitializer(ILogger logger, ISchedulerProvider schedulerProvider, IProjectManager projectManager, IIssueService issueService, IComputedFieldService computedFieldService, System.Func<IIssueContext, IIssueEditViewModelDelegate> issueEditViewModelDelegateFactory, IIssueEditViewModelComputationDelegate issueEditViewModelComputationDelegate, IIssuePermissionService issuePermissionService, IPermissionContextHelper permissionContextHelper, ISnackbarMessageService snackbarMessageService, ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            projectManager.AssertNotNull(nameof(projectManager));
            issueService.AssertNotNull(nameof(issueService));
            computedFieldService.AssertNotNull(nameof(computedFieldService));
            issueEditViewModelDelegateFactory.AssertNotNull(nameof(issueEditViewModelDelegateFactory));
            issueEditViewModelComputationDelegate.AssertNotNull(nameof(issueEditViewModelComputationDelegate));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            this._logger = logger;
            this._schedulerProvider = schedulerProvider;
            this._projectManager = projectManager;
            this._issueService = issueService;
            this._computedFieldService = computedFieldService;
            this._issueEditViewModelDelegateFactory = issueEditViewModelDelegateFactory;
            this._issueEditViewModelComputationDelegate = issueEditViewModelComputationDelegate;
            this._issuePermissionService = issuePermissionService;
            this._permissionContextHelper = permissionContextHelper;
            this._snackbarMessageService = snackbarMessageService;
            this._snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
        }


        /// <inheritdoc />
        public System.IDisposable Init()
        {
            // WhenAnyValue emits the current project and then each change; the outer Switch keeps
            // only the latest project's stream subscribed, and disposing the returned subscription
            // stops all watching.
            return this._projectManager
                        .WhenAnyValue(m => m.CurrentProject)
                        .Select(
                            project =>
                            {
                                // Observable.Never keeps the switched stream open but silent, so
                                // no issues are observed until a project is set.
                                if (project == null)
                                {
                                    return Observable.Never<Unit>();
                                }

                                // Synchronize serializes notifications before they move to the
                                // task pool. The inner Switch drops the subscription to an earlier
                                // issue's computation when a newer issue arrives; that task takes
                                // no cancellation token and keeps running, but its completion is
                                // ignored.
                                return this._issueService
                                            .ObserveCreatedIssues()
                                            .Where(issue => issue != null)
                                            .Synchronize()
                                            .ObserveOn(this._schedulerProvider.TaskPoolScheduler)
                                            .Select(issue => this.ComputeIssueAsync(issue)
                                                                 .ToObservable()
                                                                 .Catch<Unit, Exception>(ex =>
                                                                 {
                                                                     // The error is logged and replaced by an empty
                                                                     // sequence so one failed issue does not end the
                                                                     // whole Init subscription, which was made without an
                                                                     // error handler.
                                                                     this._logger.Info($"Computation of {issue.ToLogString()} failed: {ex}");
                                                                     return Observable.Empty<Unit>();
                                                                 }))
                                            .Switch();
                            })
                        .Switch()
                        .Subscribe();
        }


        /// <summary>
        /// Each step can end early: no template, or no edit permission, leads to a logged return
        /// with no snackbar shown.
        /// </summary>
        private async System.Threading.Tasks.Task ComputeIssueAsync(IIssue issue)
        {
            // A null template means the issue's template has no computation set up, so the issue
            // is not even reloaded.
            var template = await this._computedFieldService.GetComputationTemplateAsync(issue.IssueTemplate);
            if (template == null)
            {
                this._logger.Info($"No computation setup for issue {issue.ToLogString()}");
                return;
            }

            // The full issue is loaded by Id, and its context serves both the permission check and
            // the edit delegate.
            var issueAggregate = await this._issueService.GetIssueFromIdAsync(issue.Id);
            var issueContext = issueAggregate.ToIssueContext();
            var permissionContext = this._permissionContextHelper
                                        .CaptureContext(null, null, null, null, null)
                                        .WithIssueContext(issueContext);
            // FirstAsync takes only the current permission answer instead of following later
            // changes.
            var canEditIssue = await this._issuePermissionService.IsActionAllowed(IssuePermissionAction.Edit, permissionContext).FirstAsync();
            // The captured permission context is released right after the check, before either
            // branch.
            permissionContext.Dispose();
            if (!canEditIssue)
            {
                this._logger.Info($"Edit permission is not granted for issue {issue.ToLogString()}");
                return;
            }

            // A single trigger instance identifies this run; results are matched to it by
            // reference.
            var computationTrigger = ComputeAllComputationTrigger.Create();
            var resultSubject = new Subject<ComputationExecutionResult>();
            // The awaiting subscription is made now, before SetupFieldComputation, because a
            // Subject does not replay: a result published during setup would otherwise be missed.
            // Results with a null trigger are also accepted.
            var awaitableComputationResult = resultSubject
                                                .Where(r => (object)r.ComputationTrigger == (object)computationTrigger || r.ComputationTrigger == null)
                                                .FirstAsync()
                                                .ToTask();

            this._logger.Info($"Computing issue {issue.ToLogString()}");
            // The info snackbar names the issue's template title while the computation runs.
            this._snackbarMessageService.Show(
                this._snackbarMessageConfigurationFactory.CreateInfoSnackbarMessage(
                    string.Format(Strings.IssueCreationComputationInProgressMessage, issue.IssueTemplate.Title),
                    null
                )
            );

            var issueEditViewModelDelegate = this._issueEditViewModelDelegateFactory(issueContext);
            // The scope owns the field view models and the computation wiring, so both are
            // disposed once the values are saved.
            using (var disposables = new CompositeDisposable())
            {
                // ToList forces the lazy Select to run once, so each view model is registered for
                // disposal exactly once rather than on every enumeration.
                var issueEditFieldViewModels = (await issueEditViewModelDelegate.ObserveIssueEditFieldViewModels(Observable.Return(false)).FirstOrDefaultAsync()).Select(vm => vm.DisposeWith(disposables)).ToList();
                // The computation reads the issue's current status stream and fires once for the
                // single trigger, publishing its outcome into resultSubject.
                this._issueEditViewModelComputationDelegate.SetupFieldComputation(issue.IssueTemplate,
                                                                                  issueEditFieldViewModels,
                                                                                  issueEditViewModelDelegate.ObserveCurrentStatus(),
                                                                                  Observable.Return(false),
                                                                                  Observable.Return(computationTrigger),
                                                                                  resultSubject)
                                                                  .DisposeWith(disposables);

                // The method does not continue until a result matching this trigger, or one with a
                // null trigger, is published.
                var result = await awaitableComputationResult;
                this._logger.Info($"Computation of {issue.ToLogString()} resulted as [{result.ExecutionStatus}]");

                // Fields are saved whatever the execution status was; the returned flag only
                // reports whether any value actually changed.
                var issueFieldsEdited = await issueEditViewModelDelegate.SaveFieldsValueAsync(issueEditFieldViewModels);
                if (issueFieldsEdited)
                {
                    this._logger.Info("Some issue fields have been updated");
                }
                else
                {
                    this._logger.Debug("No issue field has been updated");
                }
            }

            // The success message is shown only after the scope is disposed; an exception from any
            // earlier await skips it and is caught in Init.
            this._snackbarMessageService.Show(
                this._snackbarMessageConfigurationFactory.CreateSuccessSnackbarMessage(
                    Strings.IssueCreationComputationTerminatedMessage,
                    null
                )
            );
        }
    }
}
