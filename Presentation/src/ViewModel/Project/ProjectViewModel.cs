/*
 * Backs one project entry with bindable display state (name, status message, unsynchronized change
 * count, last synchronization date, synchronization progress child) and commands to download,
 * synchronize, cancel, abort, open, delete and export the project. A lazily connected replay of
 * the project's status aggregate is shared by the command enablement streams, the activation
 * bindings and the broken-project check, so the project service is observed once for all of them.
 * The private SynchronizationHandle is the other shared state: setting it drives command
 * enablement and the creation and disposal of the progress child view model. The constructor only
 * builds commands; OnFirstActivation picks up an already running synchronization and wires the
 * child view model once, while WhenActivated rebinds display properties on each activation.
 * Starting a synchronization goes through a revocation check, options retrieval and a
 * compatibility check, then runs on the background task service.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Service.Project;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// Subscriptions tied to Disposables last for the view model's lifetime, while those added to
    /// the disposables passed to WhenActivated are scoped to that one activation.
    /// </summary>
    public class ProjectViewModel : ActivableBaseViewModel
    {
        private readonly IProjectSynchronizationService _projectSynchronizationService;
        private readonly IProjectSynchronizationReportingService _projectSynchronizationReportingService;
        private readonly IDialogConfigurationFactory _dialogConfigurationFactory;
        private readonly IDialogService _dialogService;

        private readonly IProject _project;
        private readonly IProjectViewModelDelegate _projectViewModelDelegate;
        private readonly IProjectService _projectService;
        private readonly IProjectArchiverService _projectArchiverService;
        private readonly IProjectSynchronizationCompatibilityService _projectSynchronizationCompatibilityService;
        private readonly IProjectSynchronizationOptionsService _projectSynchronizationOptionsService;

        /// <summary>
        /// Receives this view model when OpenProjectAsync passes both the revocation and the
        /// broken-project checks.
        /// </summary>
        private readonly IObserver<ProjectViewModel> _selectedProjectObserver;
        /// <summary>
        /// Invoked once per non-null handle in OnFirstActivation to build the progress child view
        /// model.
        /// </summary>
        private readonly Func<ISynchronizationHandle, ProjectSynchronizationViewModel> _projectSynchronizationViewModelFactory;

        /// <summary>
        /// Runs the synchronization body and supplies the cancellation token passed to both
        /// Task.Run and BeginSynchronizeProjectAsync.
        /// </summary>
        private readonly IBackgroundTaskService _backgroundTaskService;

        /// <summary>
        /// Built on first access to Value, so the project service is not observed at construction
        /// time; every later reader gets the same connected replay.
        /// </summary>
        private readonly Lazy<IObservable<IProjectStatusAggregate>> _projectLocalDataStatusLazyReplayObservable;

        public ProjectViewModel(
            IProject project,
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProjectViewModelDelegate projectViewModelDelegate,
            IProjectService projectService,
            IProjectSynchronizationService projectSynchronizationService,
            IProjectSynchronizationReportingService projectSynchronizationReportingService,
            IBackgroundTaskService backgroundTaskService,
            IDialogConfigurationFactory dialogConfigurationFactory,
            IDialogService dialogService,
            IProjectArchiverService projectArchiverService,
            IProjectSynchronizationCompatibilityService projectSynchronizationCompatibilityService,
            IProjectSynchronizationOptionsService projectSynchronizationOptionsService,
            IObserver<ProjectViewModel> selectedProjectObserver,
            Func<ISynchronizationHandle, ProjectSynchronizationViewModel> projectSynchronizationViewModelFactory
        )
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Fails fast on null dependencies before any field is assigned or any observable is
            // built.
            projectViewModelDelegate.AssertNotNull(nameof(projectViewModelDelegate));
            projectService.AssertNotNull(nameof(projectService));
            projectSynchronizationService.AssertNotNull(nameof(projectSynchronizationService));
            projectSynchronizationReportingService.AssertNotNull(nameof(projectSynchronizationReportingService));
            backgroundTaskService.AssertNotNull(nameof(backgroundTaskService));
            dialogConfigurationFactory.AssertNotNull(nameof(dialogConfigurationFactory));
            dialogService.AssertNotNull(nameof(dialogService));
            projectArchiverService.AssertNotNull(nameof(projectArchiverService));
            projectSynchronizationCompatibilityService.AssertNotNull(nameof(projectSynchronizationCompatibilityService));
            projectSynchronizationOptionsService.AssertNotNull(nameof(projectSynchronizationOptionsService));
            selectedProjectObserver.AssertNotNull(nameof(selectedProjectObserver));
            projectSynchronizationViewModelFactory.AssertNotNull(nameof(projectSynchronizationViewModelFactory));
            _project = project;
            _projectViewModelDelegate = projectViewModelDelegate;
            _projectService = projectService;
            _projectSynchronizationService = projectSynchronizationService;
            _projectSynchronizationReportingService = projectSynchronizationReportingService;
            _backgroundTaskService = backgroundTaskService;
            _dialogConfigurationFactory = dialogConfigurationFactory;
            _dialogService = dialogService;
            _projectArchiverService = projectArchiverService;
            _projectSynchronizationCompatibilityService = projectSynchronizationCompatibilityService;
            _projectSynchronizationOptionsService = projectSynchronizationOptionsService;
            _selectedProjectObserver = selectedProjectObserver;
            _projectSynchronizationViewModelFactory = projectSynchronizationViewModelFactory;

            _projectLocalDataStatusLazyReplayObservable = new Lazy<IObservable<IProjectStatusAggregate>>(() =>
            {
                // DistinctUntilChanged drops repeated equal aggregates, so bindings and
                // can-execute streams only react to actual changes; Replay(1) makes each new
                // subscriber receive the latest aggregate immediately.
                var observable = _projectService.ObserveProject(_project)
                    .DistinctUntilChanged()
                    .Replay(1);

                // Connect starts the single upstream subscription as soon as Value is first read,
                // not when a subscriber arrives; tying it to Disposables keeps it alive across
                // activations until the view model is disposed.
                observable.Connect().DisposeWith(Disposables);

                return observable;
            });

            // It is not a conventional Android progress bar, but we do know whether the local data is synchronized
            // The observable will not produce value until ObserveProject is being subscribed with the first activation
            var isProjectPartiallySynchronizedObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => _projectLocalDataStatusLazyReplayObservable.Value.Select(agg => agg.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded));

            // The complement of the previous stream: true only while the local data status is
            // NotDownloaded.
            var isProjectNotDownloadedObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => _projectLocalDataStatusLazyReplayObservable.Value.Select(agg => agg.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded));

            // A null handle counts as not synchronizing, as does any handle whose status is not
            // Running; unlike the aggregate-based streams this one watches SynchronizationHandle
            // and its nested Status.
            var isProjectNotBeginningSynchronizationProcessObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => this.WhenAnyValue(vm => vm.SynchronizationHandle, vm => vm.SynchronizationHandle.Status)
                        .Select(x => x.Item1 == null || x.Item2 != SynchronizationStatus.Running),
                    true
                    );

            // True only when a handle exists and its status is Running; this gates the cancel
            // command.
            var isProjectInSynchronizationProcessObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => this.WhenAnyValue(vm => vm.SynchronizationHandle, vm => vm.SynchronizationHandle.Status)
                        .Select(x => x.Item1 != null && x.Item2 == SynchronizationStatus.Running)
                );

            // Open, delete and export share this: some local data exists and no synchronization is
            // running.
            var openProjectCommandCanExecutesObservable = isProjectPartiallySynchronizedObservable
                .And(isProjectNotBeginningSynchronizationProcessObservable);

            // Passed the extra true argument, as is the not-synchronizing stream above; the other
            // deferred streams are not.
            var isProjectNotRevokedObservable = this
                .DeferObservableSubscriptionToFirstActivation(
                    () => _projectLocalDataStatusLazyReplayObservable.Value.Select(agg => agg.ParticipationStatus != ProjectParticipationStatus.Revoked),
                    true
                );

            // Download needs no running synchronization, no local data and a non-revoked
            // participation; for example a NotDownloaded, non-revoked aggregate with a null handle
            // enables download while open stays disabled.
            var downloadProjectCommandCanExecutesObservable = isProjectNotBeginningSynchronizationProcessObservable.And(isProjectNotDownloadedObservable).And(isProjectNotRevokedObservable);

            // Synchronize is the open condition combined with And on the non-revoked stream, so a
            // revoked project with local data can still be opened but not synchronized.
            var synchronizeProjectCommandCanExecutesObservable = openProjectCommandCanExecutesObservable.And(isProjectNotRevokedObservable);

            // Can-execute values are moved to the main thread scheduler before the command sees
            // them.
            _downloadProjectCommand = ReactiveCommand
                .CreateFromTask(DownloadProjectAsync, downloadProjectCommandCanExecutesObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);

            _synchronizeProjectCommand = ReactiveCommand
                .CreateFromTask(SynchronizeProjectAsync, synchronizeProjectCommandCanExecutesObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);

            // Cancel is synchronous and only enabled while the handle reports Running.
            _cancelSynchronizationCommand = ReactiveCommand
                .Create(CancelSynchronization, isProjectInSynchronizationProcessObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);

            // One main-thread stream is shared by the open, delete and export commands.
            var mainThreadOpenProjectCommandCanExecutesObservable = openProjectCommandCanExecutesObservable
                .ObserveOn(SchedulerProvider.MainThreadScheduler);

            _openProjectCommand = ReactiveCommand
                .CreateFromTask(OpenProjectAsync, mainThreadOpenProjectCommandCanExecutesObservable)
                .HandleException(this);

            _deleteProjectCommand = ReactiveCommand
                .CreateFromTask(DeleteProjectAsync, mainThreadOpenProjectCommandCanExecutesObservable)
                .HandleException(this);

            _exportProjectCommand = ReactiveCommand
                .CreateFromTask(ExportProjectAsync, mainThreadOpenProjectCommandCanExecutesObservable)
                .HandleException(this);

            // Abort is enabled whenever any handle is set, whatever its status.
            _abortSynchronizationCommand = ReactiveCommand
                .Create(AbortSynchronization,
                this.WhenAnyValue(x => x.SynchronizationHandle)
                    .Select(h => h != null)
                ).HandleException(this);
        }

        /// <summary>
        /// Runs once, before the per-activation bindings, so lifetime subscriptions here are not
        /// repeated.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Reattaches to a synchronization already running for this project, so the progress
            // child and command states reflect it.
            GetMemorizedSynchronizationIfTheProjectIsBeingSynchronized();

            // Assigning a new child view model to this SerialDisposable disposes the previous one,
            // so at most one child is alive at a time.
            var projectSynchronizationViewModelSerialDisposable = new SerialDisposable()
                .DisposeWith(Disposables);

            // RuntimeException may be thrown when constructing ProjectSynchronizationViewModel as its constructor is right subscribing the observable
            this
                .WhenAnyValue(x => x.SynchronizationHandle)
                .Select(h =>
                {
                    // A null handle yields a null child but leaves the current serial value
                    // untouched, so the previous child is not disposed at this point.
                    if (h == null)
                    {
                        return null;
                    }

                    // The factory runs on whatever thread set the handle, before ObserveOn; when
                    // BeginSynchronizationAsync sets it, that is inside Task.Run.
                    var viewModel = _projectSynchronizationViewModelFactory.Invoke(h);
                    projectSynchronizationViewModelSerialDisposable.Disposable = viewModel;
                    return viewModel;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProjectSynchronizationViewModel)
                .DisposeWith(Disposables);

            // Watches the nested status path; only the four terminal statuses pass, each clearing
            // the child and swapping the serial value to an empty disposable, which disposes the
            // old child.
            this
                .WhenAnyValue(x => x.SynchronizationHandle.Status)
                .Where(s => s == SynchronizationStatus.SucceededPerfectly || s == SynchronizationStatus.SucceededWithNonCriticalErrors || s == SynchronizationStatus.Cancelled || s == SynchronizationStatus.Faulted)
                .Select<SynchronizationStatus, ProjectSynchronizationViewModel>(_ => null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                // Seems ProjectSynchronizationViewModel being switch to null so that UI stops showing the progress bar before SynchronizationHandle aren't set to null.
                .Do(_ => { projectSynchronizationViewModelSerialDisposable.Disposable = System.Reactive.Disposables.Disposable.Empty; })
                .BindTo(this, t => t.ProjectSynchronizationViewModel)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Follows DisplayName on the project instance, so renames made through it reach the
            // bound property on the main thread.
            this.WhenAnyValue(x => x._project.DisplayName)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProjectDisplayName)
                .DisposeWith(disposables);

            // CombineLatest emits only after both the aggregate and RestoringProject have produced
            // a value, then on every change of either.
            _projectLocalDataStatusLazyReplayObservable
                .Value
                .CombineLatest(this.WhenAnyValue(vm => vm.RestoringProject))
                .Select(ConvertProjectStatusToMessageAccordingToDisplayPriority)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProjectStatusMessage)
                .DisposeWith(disposables);

            // Switch drops the previous inner stream whenever the aggregate changes; a downloaded
            // project shows its change count as text (3 becomes "3") or null at zero, while a
            // not-downloaded project shows an empty string.
            _projectLocalDataStatusLazyReplayObservable.Value
                .Select(agg => agg.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded
                    ? _projectService.ObserveUnsynchronizedChanges(_project).Select(c => c > 0 ? c.ToString() : null)
                    : Observable.Return(string.Empty)
                )
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.UnsynchronizedEntityCount)
                .DisposeWith(disposables);

            // Every status change of the handle, mapped to Unit, is passed to the delegate
            // alongside the project.
            _projectViewModelDelegate.ObserveLastSynchronizationDate(_project,
                    this.WhenAnyValue(x => x.SynchronizationHandle.Status).Select(_ => Unit.Default))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.LastSynchronizationDateInformativeMessage)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Priority is restoring, then revoked, then interrupted; for example a revoked aggregate
        /// while restoring is true yields the restore text, and a plain downloaded aggregate yields
        /// null.
        /// </summary>
        private string ConvertProjectStatusToMessageAccordingToDisplayPriority(ValueTuple<IProjectStatusAggregate, bool> tuple)
        {
            var (agg, restoring) = tuple;

            if (restoring)
            {
                return Resources.i18n.Strings.SynchronizationSubjobRestore;
            }

            if (agg.ParticipationStatus == ProjectParticipationStatus.Revoked)
            {
                return Resources.i18n.Strings.ParticipatedProjectRevokedIndicationMessage;
            }

            if (agg.LocalDataStatus == ProjectLocalDataStatus.SynchronizationInterrupted)
            {
                return Resources.i18n.Strings.ParticipatedProjectSynchronizationInterruptedIndicationMessage;
            }

            return null;
        }

        /// <summary>
        /// Only sets the handle when the service reports a running synchronization; otherwise the
        /// handle keeps its current value.
        /// </summary>
        private void GetMemorizedSynchronizationIfTheProjectIsBeingSynchronized()
        {
            if (_projectSynchronizationService.IsProjectSynchronizing(_project))
            {
                SynchronizationHandle = _projectSynchronizationService.GetRunningSynchronizationHandle(_project);
            }
        }

        /// <summary>
        /// Download, synchronize and the forced variant differ only in the tracked event text and
        /// share BeginSynchronizationAsync.
        /// </summary>
        private Task DownloadProjectAsync()
        {
            EventTracker.UserEvent($"Download {_project}");

            return BeginSynchronizationAsync();
        }

        private Task SynchronizeProjectAsync()
        {
            EventTracker.UserEvent($"Synchronize {_project}");

            return BeginSynchronizationAsync();
        }

        /// <summary>
        /// Internal and not a command, so it is not gated by any can-execute stream.
        /// </summary>
        internal Task ForceDownloadOrSynchronizeProjectAsync()
        {
            EventTracker.UserEvent($"Download or Synchronize {_project}");

            return BeginSynchronizationAsync();
        }

        /// <summary>
        /// The steps run in order and each can stop the sequence: revoked project, cancelled
        /// options, then incompatible project.
        /// </summary>
        private async Task BeginSynchronizationAsync()
        {
            // A revoked project has already shown its dialog inside DetectRevokedProjectAsync, so
            // this just returns.
            if (!await DetectRevokedProjectAsync())
            {
                return;
            }

            Logger.Debug($"Getting synchronizationOptions for project {_project}");
            SynchronizationOptions synchronizationOptions;
            // Cancellation from the options service ends the attempt silently; any other exception
            // propagates to the command's exception handling.
            try
            {
                synchronizationOptions = await _projectSynchronizationOptionsService.GetProjectSynchronizationOptionsAsync(_project);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            Logger.Debug($"Getting synchronizationSessionOptions for project {_project}");
            var synchronizationSessionOptions = await _projectViewModelDelegate.GetSynchronizationSessionOptionsAsync(_project);

            // When the compatibility check returns false nothing further happens here.
            if (await _projectSynchronizationCompatibilityService.CheckProjectSynchronizationCompatibilityAsync(_project))
            {
                // Like aborting any previous synchronization
                SynchronizationHandle = null;
                // Clearing both before starting drops any earlier handle and progress child from
                // the bindings.
                this.ProjectSynchronizationViewModel = null;

                // RunTask is not awaited, so the command completes once the task is handed over,
                // not when synchronization ends.
                _backgroundTaskService.RunTask(async ct =>
                    // Task.Run here is necessary due to that I found lots of complex codes running synchronously will block the thread pool and UI
                    // The worse thing is .ConfigureAwait(false) could not save us, because the blocking will happen before the task starts to running
                    // I think it is necessary to keep an eye on the performance of IProjectSynchronizationApplicationService
                    await Task.Run(async () =>
                    {
                        var handle = await _projectSynchronizationService.BeginSynchronizeProjectAsync(
                            _project,
                            synchronizationOptions,
                            synchronizationSessionOptions, ct);

                        // Reporting starts before the handle is published, so the completion
                        // report in the finally block always follows a start report.
                        _projectSynchronizationReportingService.OnProjectSynchronizationStarted(_project, handle);
                        // Set from the thread pool; this triggers the child view model factory and
                        // re-evaluates can-execute streams.
                        SynchronizationHandle = handle;

                        // The finally block reports completion even when FirstAsync throws because
                        // the status stream ended without a terminal value.
                        try
                        {
                            // The synchronization could be finished with tragic error or got canceled
                            // FirstAsync will produce an InvalidOperationException that telling there is no data when the observable seq ends without producing data
                            // Therefore, here uses the FirstAsync.
                            await handle
                                .WhenAnyValue(x => x.Status)
                                .Where(x => x == SynchronizationStatus.SucceededPerfectly ||
                                            x == SynchronizationStatus.SucceededWithNonCriticalErrors ||
                                            x == SynchronizationStatus.Faulted ||
                                            x == SynchronizationStatus.Cancelled)
                                .FirstAsync();
                        }
                        finally
                        {
                            _projectSynchronizationReportingService.OnProjectSynchronizationCompleted(_project, handle);
                        }
                    }, ct)
                );
            }
        }

        /// <summary>
        /// Leaves the handle in place so its terminal status can still clear the child;
        /// AbortSynchronization also nulls it.
        /// </summary>
        private void CancelSynchronization()
        {
            EventTracker.UserEvent($"Cancel synchronization of {_project}");

            SynchronizationHandle?.CancelSynchronization();
        }

        /// <summary>
        /// The broken-project check runs only after the revocation check passes, and may itself
        /// prompt for a restore.
        /// </summary>
        private async Task OpenProjectAsync()
        {
            EventTracker.UserEvent($"Open {_project}");

            if (await DetectRevokedProjectAsync() && await DetectBrokenProjectAsync())
            {
                _selectedProjectObserver.OnNext(this);
            }
        }

        /// <summary>
        /// Deletion only happens when the confirmation returns the "ok" button.
        /// </summary>
        private async Task DeleteProjectAsync()
        {
            EventTracker.UserEvent($"Delete {_project}");

            var dialogConfiguration = _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(
                null,
                Resources.i18n.Strings.ProjectLocalDeleteConfirmationDialogMessage);

            var dialogResult = await _dialogService.ShowAsync(dialogConfiguration);
            // A dismissed dialog with no clicked button yields null and is treated like any other
            // non-ok answer.
            if (dialogResult.ButtonClicked?.Id == "ok")
            {
                await _projectService.LocallyDeleteProjectAsync(_project);
            }
        }

        /// <summary>
        /// Export checks for an interrupted synchronization, but not revocation, and only tracks
        /// the event once that check passes.
        /// </summary>
        private async Task ExportProjectAsync()
        {
            if (!await DetectBrokenProjectAsync())
            {
                return;
            }

            EventTracker.UserEvent($"Export {_project}");

            await _projectArchiverService.ArchiveProjectAsync(_project);
        }

        /// <summary>
        /// Cancels the running synchronization if any, then drops the handle, which disables abort
        /// and clears the progress bindings.
        /// </summary>
        private void AbortSynchronization()
        {
            SynchronizationHandle?.CancelSynchronization();
            SynchronizationHandle = null;
        }

        /// <summary>
        /// Reads the first aggregate from a fresh ObserveProject subscription rather than the
        /// shared replay; returns true when the project may be used.
        /// </summary>
        private async Task<bool> DetectRevokedProjectAsync()
        {
            var agg = await _projectService.ObserveProject(_project).FirstAsync();
            if (agg.ParticipationStatus == ProjectParticipationStatus.Revoked)
            {
                Logger.Info($"Disallow opening revoked {_project}");
                NotifyProjectRevoked();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the shared replay, so the latest known aggregate is read without a new service
        /// subscription.
        /// </summary>
        private async Task<bool> DetectBrokenProjectAsync()
        {
            var agg = await _projectLocalDataStatusLazyReplayObservable.Value.FirstOrDefaultAsync();
            if (agg.LocalDataStatus == ProjectLocalDataStatus.SynchronizationInterrupted)
            {
                Logger.Info($"Suggest restore {_project}");
                // The result of the restore prompt becomes the check result: true after a
                // confirmed restore, false when declined.
                return await RequestRestoreProjectAsync();
            }

            return true;
        }

        /// <summary>
        /// ShowAsync is not awaited, so the caller returns false without waiting for the
        /// acknowledgment.
        /// </summary>
        private void NotifyProjectRevoked()
        {
            var dialogConfiguration = _dialogConfigurationFactory.CreateAcknowledgmentDialog(
                title: Resources.i18n.Strings.ParticipatedProjectCannotOperateRevokedProjectDialogTitle,
                message: Resources.i18n.Strings.ParticipatedProjectCannotOperateRevokedProjectDialogMessage,
                okButtonId: "ok");

            _dialogService.ShowAsync(dialogConfiguration);
        }

        /// <summary>
        /// RestoringProject is raised around the restore so the status message switches to the
        /// restore text through the CombineLatest binding.
        /// </summary>
        private async Task<bool> RequestRestoreProjectAsync()
        {
            var dialogConfiguration = _dialogConfigurationFactory.CreateAreYouSureConfirmationDialog(
                Resources.i18n.Strings.SynchronizationInterruptedProjectNeedRestoreDialogTitle,
                Resources.i18n.Strings.SynchronizationInterruptedProjectNeedRestoreDialogMessage);

            var dialogResult = await _dialogService.ShowAsync(dialogConfiguration);
            if (dialogResult.ButtonClicked?.Id == "ok")
            {
                RestoringProject = true;
                await _projectService.RestoreProjectAsync(_project);
                RestoringProject = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// ReactiveUI.Fody weaves change notification into each [Reactive] property, which the
        /// bindings and WhenAnyValue calls rely on.
        /// </summary>
        [Reactive]
        public string ProjectDisplayName { get; private set; }

        [Reactive]
        public string ProjectStatusMessage { get; private set; }

        /// <summary>
        /// Text rather than a number: null when there are no changes, empty when the project is not
        /// downloaded.
        /// </summary>
        [Reactive]
        public string UnsynchronizedEntityCount { get; private set; }

        private readonly ReactiveCommand<Unit, Unit> _abortSynchronizationCommand;
        public ReactiveCommand<Unit, Unit> DownloadProjectCommand => _downloadProjectCommand;
        private readonly ReactiveCommand<Unit, Unit> _downloadProjectCommand;
        public ReactiveCommand<Unit, Unit> SynchronizeProjectCommand => _synchronizeProjectCommand;
        private readonly ReactiveCommand<Unit, Unit> _synchronizeProjectCommand;
        public ReactiveCommand<Unit, Unit> CancelSynchronizationProjectCommand => _cancelSynchronizationCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelSynchronizationCommand;
        public ReactiveCommand<Unit, Unit> OpenProjectCommand => _openProjectCommand;
        private readonly ReactiveCommand<Unit, Unit> _openProjectCommand;
        public ReactiveCommand<Unit, Unit> DeleteProjectCommand => _deleteProjectCommand;
        private readonly ReactiveCommand<Unit, Unit> _deleteProjectCommand;
        public ReactiveCommand<Unit, Unit> ExportProjectCommand => _exportProjectCommand;
        private readonly ReactiveCommand<Unit, Unit> _exportProjectCommand;
        public ReactiveCommand<Unit, Unit> AbortSynchronizationCommand => _abortSynchronizationCommand;

        [Reactive]
        public InformativeMessage LastSynchronizationDateInformativeMessage { get; private set; }

        /// <summary>
        /// Internal read access to the represented project for other code in the assembly.
        /// </summary>
        internal IProject Project => _project;

        /// <summary>
        /// The progress child for the current handle; null when there is no handle or after a
        /// terminal status.
        /// </summary>
        [Reactive]
        public ProjectSynchronizationViewModel ProjectSynchronizationViewModel { get; private set; }

        /// <summary>
        /// Private but reactive, so WhenAnyValue in this class can track it and its nested Status.
        /// </summary>
        [Reactive]
        private ISynchronizationHandle SynchronizationHandle { get; set; }

        /// <summary>
        /// Combined with the status aggregate to give the restore message top priority.
        /// </summary>
        [Reactive]
        private bool RestoringProject { get; set; }
    }
}
