/*
 * Keeps six progress rows in step with a running project synchronization and turns a failed
 * synchronization into an error that can be displayed. CreateAndMaintainSteps gets the mutable
 * state for a handle from the state manager and adds any missing rows. It then marks the rows
 * before the current phase as done and starts two subscriptions on the main thread: one reacts to
 * changes of status and phase, the other ticks every second to refresh elapsed time and transfer
 * details. Both subscriptions write into the same row view models and the same timing records,
 * through start and stop helpers where the first write wins. GetSynchronizationErrorMessage stands
 * apart and builds a title, an icon and a description from the category of the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport;
using Common.Contract.Logger;
using Common.Extension;
using Common.IO;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Formatter;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Helper.Exception;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Implementation.Presentation.Service.Project;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Project;
using ReactiveUI;

namespace Presentation.Implementation.Presentation.ViewModel.Project
{
    /// <summary>
    /// Keeps no state for a given synchronization; all row and timing data lives in the mutable
    /// state from the state manager. If the manager returns the same state for a handle, a later
    /// call reuses its rows, because rows are only added when their id is missing.
    /// </summary>
    public class ProjectSynchronizationViewModelDelegate : IProjectSynchronizationViewModelDelegate
    {
        /// <summary>
        /// Each id must stay distinct, because rows are looked up by id and a shared id would make
        /// two phases resolve to one row.
        /// </summary>
        private const string _initializationStepId = "initializationStep";
        private const string _resourceUploadStepId = "resourceUploadStep";
        private const string _dataUploadStepId = "dataUploadStep";
        private const string _dataDownloadStepId = "dataDownloadStep";
        private const string _resourceDownloadStepId = "resourceDownloadStep";
        private const string _finalizationStepId = "finalizationStep";

        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IProjectSynchronizationViewModelStateManager _projectSynchronizationViewModelStateManager;
        /// <summary>
        /// Called once for each row that is missing from the state, so every row gets its own view
        /// model instance.
        /// </summary>
        private readonly Func<ProjectSynchronizationStepViewModel> _projectSynchronizationStepViewModelFactory;
        private readonly ITimeSpanFormatter _timeSpanFormatter;

        public ProjectSynchronizationViewModelDelegate(ILogger logger,
                                                       ISchedulerProvider schedulerProvider,
                                                       IExceptionHelper exceptionHelper,
                                                       IProjectSynchronizationViewModelStateManager projectSynchronizationViewModelStateManager,
                                                       Func<ProjectSynchronizationStepViewModel> projectSynchronizationStepViewModelFactory,
                                                       ITimeSpanFormatter timeSpanFormatter)
        {
            // Each dependency is checked with AssertNotNull before any field is stored.
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            exceptionHelper.AssertNotNull(nameof(exceptionHelper));
            projectSynchronizationViewModelStateManager.AssertNotNull(nameof(projectSynchronizationViewModelStateManager));
            projectSynchronizationStepViewModelFactory.AssertNotNull(nameof(projectSynchronizationStepViewModelFactory));
            timeSpanFormatter.AssertNotNull(nameof(timeSpanFormatter));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _exceptionHelper = exceptionHelper;
            _projectSynchronizationViewModelStateManager = projectSynchronizationViewModelStateManager;
            _projectSynchronizationStepViewModelFactory = projectSynchronizationStepViewModelFactory;
            _timeSpanFormatter = timeSpanFormatter;
        }

        /// <summary>
        /// Returns a disposable that owns both subscriptions; the caller must keep it while the
        /// rows are shown and dispose it to stop updates. The out list is built once, so it holds
        /// exactly the rows present after initialization.
        /// </summary>
        public IDisposable CreateAndMaintainSteps(ISynchronizationHandle synchronizationHandle, out IReadOnlyList<ProjectSynchronizationStepViewModel> stepViewModels)
        {
            var compositeDisposable = new CompositeDisposable();

            // This state carries rows and timing across calls, which is why the next step only
            // fills in the rows that are missing.
            var projectSynchronizationMutableState = _projectSynchronizationViewModelStateManager.GetMutableState(synchronizationHandle);

            InitProjectSynchronizationMutableStateIfNeeded(projectSynchronizationMutableState);

            // The TakeWhile below assumes this enumeration returns rows in the order they were
            // added, with initialization first and finalization last.
            var steps = projectSynchronizationMutableState.GetAllStepStates().Select(s => s.ProjectSynchronizationStepViewModel).ToList();
            stepViewModels = steps;

            ProjectSynchronizationStepViewModel inProgressStep;
            // Picks the row for the handle's current phase. A phase with no row, such as None,
            // maps to the empty id and falls back to the first row.
            if (projectSynchronizationMutableState.TryGetStepState(GetStepId(synchronizationHandle.SynchronizationProgress.CurrentSynchronizationStep),
                                                                      out var initialStepTuple))
            {
                inProgressStep = initialStepTuple.ProjectSynchronizationStepViewModel;
            }
            else
            {
                inProgressStep = steps.First();
            }

            // Example: if the handle is already in DownloadData, the data download row becomes
            // InProgress and the three rows before it show as completed at 100%.
            inProgressStep.Status = SynchronizationStepStatus.InProgress;

            // This loop gives the earlier rows no stopped time and no extra info, so they show no
            // completed-in line.
            foreach (var step in steps.TakeWhile(x => x != inProgressStep))
            {
                step.Progress = 100.0;
                step.IsProgessIndeterminate = false;
                step.Status = SynchronizationStepStatus.Completed;
            }

            // Starts the initialization timing now if it has no start yet, even when a later phase
            // is current. Other rows get their start time from HandleProgress on the first
            // emission.
            if (projectSynchronizationMutableState.TryGetStepState(_initializationStepId, out var initStepTuple))
            {
                SetStepStartedTimeIfNeeded(projectSynchronizationMutableState, initStepTuple.ProjectSynchronizationStepViewModel);
            }

            // WhenAnyValue emits the current values when subscribed, so the rows update once at
            // once and again on each change of status, phase or percentage. The updates are moved
            // to the main thread because they write view model properties.
            synchronizationHandle.WhenAnyValue(h => h.Status,
                                                   h => h.SynchronizationProgress.CurrentSynchronizationStep,
                                                   h => h.SynchronizationProgress.CurrentSynchronizationStepPercentageComplete)
                                 .ObserveOn(_schedulerProvider.MainThreadScheduler)
                                 .Subscribe(_ =>
                                 {
                                     // The row is found by its status rather than by phase, so
                                     // HandleProgress can close it when the phase moves to another
                                     // row. It is null when no row is InProgress.
                                     var currentInProgressStep = steps.FirstOrDefault(s => s.Status == SynchronizationStepStatus.InProgress);

                                     // When faulted or cancelled, the running row is finalized as
                                     // Failed and no further progress is applied. Status is set
                                     // before GetExtraInfo because that helper returns nothing for
                                     // NotStarted or InProgress rows; the same call records the
                                     // stopped time.
                                     if (synchronizationHandle.Status == SynchronizationStatus.Faulted ||
                                         synchronizationHandle.Status == SynchronizationStatus.Cancelled)
                                     {
                                         if (currentInProgressStep != null)
                                         {
                                             currentInProgressStep.IsProgessIndeterminate = false;
                                             currentInProgressStep.Progress = 100.0;
                                             currentInProgressStep.Status = SynchronizationStepStatus.Failed;
                                             currentInProgressStep.ExtraInfo = GetExtraInfo(projectSynchronizationMutableState, currentInProgressStep);
                                         }

                                         return;
                                     }

                                     // Both success outcomes close the running row as Completed in
                                     // the same way. Once no row is InProgress, later emissions
                                     // with a terminal status change nothing.
                                     if (synchronizationHandle.Status == SynchronizationStatus.SucceededPerfectly ||
                                         synchronizationHandle.Status == SynchronizationStatus.SucceededWithNonCriticalErrors)
                                     {
                                         if (currentInProgressStep != null)
                                         {
                                             currentInProgressStep.IsProgessIndeterminate = false;
                                             currentInProgressStep.Progress = 100.0;
                                             currentInProgressStep.Status = SynchronizationStepStatus.Completed;
                                             currentInProgressStep.ExtraInfo = GetExtraInfo(projectSynchronizationMutableState, currentInProgressStep);
                                         }

                                         return;
                                     }

                                     // While the synchronization is still running, progress goes
                                     // to the row of the current phase; phases that map to no row
                                     // are ignored.
                                     var progress = synchronizationHandle.SynchronizationProgress;

                                     if (projectSynchronizationMutableState.TryGetStepState(GetStepId(progress.CurrentSynchronizationStep),
                                                                                            out var currentStepTuple))
                                     {
                                         HandleProgress(projectSynchronizationMutableState, progress, currentStepTuple.ProjectSynchronizationStepViewModel, currentInProgressStep);
                                     }
                                 })
                                 .DisposeWith(compositeDisposable);

            // Ticks every second, and StartWith gives an immediate first tick, so the elapsed-time
            // line appears without waiting a second.
            Observable.Interval(TimeSpan.FromSeconds(1))
                      .Select(_ => Unit.Default)
                      .StartWith(Unit.Default)
                      .ObserveOn(_schedulerProvider.MainThreadScheduler)
                      .Subscribe(_ =>
                      {
                          // The row is looked up by the current phase, not by the InProgress
                          // status. If the phase has no row, the tick does nothing.
                          if (!projectSynchronizationMutableState.TryGetStepState(GetStepId(synchronizationHandle.SynchronizationProgress.CurrentSynchronizationStep),
                                                                                  out var currentStepTuple))
                          {
                              return;
                          }

                          // ToList below takes a snapshot of these lazily built lines at tick
                          // time, so the row shows the report values current at this tick.
                          var synchronizationStepExtraInfo = GetExtraInfo(synchronizationHandle.SynchronizationProgress.SynchronizationStepExtraInfo);

                          // Once a terminal status has set the "completed in" text on this step,
                          // the tick leaves ExtraInfo untouched.
                          if (currentStepTuple.ProjectSynchronizationStepViewModel.Status == SynchronizationStepStatus.Completed ||
                              currentStepTuple.ProjectSynchronizationStepViewModel.Status == SynchronizationStepStatus.Failed)
                          {
                              return;
                          }

                          // Once the step has a start time, the formatted ElapsedTime of its step
                          // state comes first, followed by the report lines such as speed and
                          // remaining time.
                          if (currentStepTuple.StepState.StartedTime != null)
                          {
                              currentStepTuple.ProjectSynchronizationStepViewModel.ExtraInfo = (synchronizationStepExtraInfo ?? Array.Empty<string>()).Prepend(string.Format(Strings.ProjectSynchronizationStepElapsedTimeMessage, _timeSpanFormatter.Format(currentStepTuple.StepState.ElapsedTime)))
                                                                                                                                               .ToList();
                          }
                          else
                          {
                              // Without a start time, only the report lines are shown.
                              currentStepTuple.ProjectSynchronizationStepViewModel.ExtraInfo = synchronizationStepExtraInfo?.ToList();
                          }
                      })
                      .DisposeWith(compositeDisposable);

            return compositeDisposable;
        }

        /// <summary>
        /// Returns null when there is no exception. Otherwise the description starts with the
        /// failure line for the project's DisplayName, and each matching exception category adds a
        /// blank line and its own complement. Categories are checked in the order network, disk
        /// full, API. When several match, the last one's title and icon win, but all complements
        /// are kept.
        /// </summary>
        public IProjectSynchronizationError GetSynchronizationErrorMessage(IProject project, Exception synchronizationException, IDictionary<string, object> attachments = null)
        {
            if (synchronizationException == null)
            {
                return null;
            }

            // If no category matches, Title stays null and the generic octagon alert icon is used.
            var projectSynchronizationError = new ProjectSynchronizationError
            {
                Title = null,
                Icon = MaterialDesignIconsHelper.FromCode("mdi-alert-octagon-outline")
            };

            var descriptionStringBuilder = new StringBuilder();
            descriptionStringBuilder.AppendLine(string.Format(Strings.ProjectSynchronizationFailedMessage, project.DisplayName));

            if (_exceptionHelper.IsNetworkException(synchronizationException))
            {
                _logger.Warn("Potential network related error");

                projectSynchronizationError.Title = Strings.ProjectSynchronizationFailedNetworkingErrorTitle;
                projectSynchronizationError.Icon = MaterialDesignIconsHelper.FromCode("mdi-network-strength-1-alert");

                descriptionStringBuilder.AppendLine();
                descriptionStringBuilder.AppendLine(Strings.ProjectSynchronizationFailedNetworkingErrorMessageComplement);
            }

            if (_exceptionHelper.IsDiskFullException(synchronizationException))
            {
                projectSynchronizationError.Title = Strings.ProjectSynchronizationFailedDiskFullErrorTitle;
                projectSynchronizationError.Icon = MaterialDesignIconsHelper.FromCode("mdi-gauge-full");

                _logger.Warn("Potential disk full exception error");

                descriptionStringBuilder.AppendLine();
                descriptionStringBuilder.AppendLine(Strings.ProjectSynchronizationFailedDiskFullErrorMessageComplement);
            }

            if (_exceptionHelper.IsAPIException(synchronizationException))
            {
                projectSynchronizationError.Title = Strings.ProjectSynchronizationFailedServerFailedToProcessSyncRequestErrorTitle;
                projectSynchronizationError.Icon = MaterialDesignIconsHelper.FromCode("mdi-server");

                _logger.Warn("Server failed to process the synchronisation request");

                descriptionStringBuilder.AppendLine();
                descriptionStringBuilder.AppendLine(Strings.ProjectSynchronizationFailedFailedToProcessSyncRequestErrorMessageComplement);
            }

            // The description is fixed here, before the correlation id check, so the report id is
            // kept in its own property and never appears in this text.
            projectSynchronizationError.Description = descriptionStringBuilder.ToString();

            // The report id line is added only when the attachments hold the correlation key with
            // a string value; a value of any other type is ignored.
            if (attachments != null &&
                attachments.TryGetValue(ErrorReportingProjectSynchronizationReportingService.ERROR_REPORT_CORRELATION_ID_ATTACHMENT_KEY, out var correlationId) &&
                correlationId is string correlationIdString)
            {
                projectSynchronizationError.ErrorReportId = string.Format(Strings.ProjectSynchronizationFailedCorrelationIdMessageComplement, correlationIdString);
            }

            return projectSynchronizationError;
        }

        /// <summary>
        /// Creates each of the six rows only if its id is absent, so repeated calls never duplicate
        /// rows and keep any existing progress and timing. Rows are added in display order:
        /// initialization, resource upload, data upload, data download, resource download,
        /// finalization.
        /// </summary>
        private void InitProjectSynchronizationMutableStateIfNeeded(ProjectSynchronizationViewModelMutableState projectSynchronizationMutableState)
        {
            if (!projectSynchronizationMutableState.TryGetStepState(_initializationStepId, out _))
            {
                var initializationStep = _projectSynchronizationStepViewModelFactory();
                initializationStep.Id = _initializationStepId;
                initializationStep.Title = Strings.ProjectSynchronizationInitializationStepTitle;
                initializationStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-cog-outline");
                initializationStep.IsProgessIndeterminate = false;
                initializationStep.Progress = 0.0;

                projectSynchronizationMutableState.AddStep(initializationStep);
            }

            if (!projectSynchronizationMutableState.TryGetStepState(_resourceUploadStepId, out _))
            {
                var resourceUploadStep = _projectSynchronizationStepViewModelFactory();
                resourceUploadStep.Id = _resourceUploadStepId;
                resourceUploadStep.Title = Strings.ProjectSynchronizationResourceUploadStepTitle;
                resourceUploadStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-cloud-upload-outline");

                projectSynchronizationMutableState.AddStep(resourceUploadStep);
            }

            if (!projectSynchronizationMutableState.TryGetStepState(_dataUploadStepId, out _))
            {
                var dataUploadStep = _projectSynchronizationStepViewModelFactory();
                dataUploadStep.Id = _dataUploadStepId;
                dataUploadStep.Title = Strings.ProjectSynchronizationDataUploadStepTitle;
                dataUploadStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-database-arrow-up-outline");

                projectSynchronizationMutableState.AddStep(dataUploadStep);
            }

            if (!projectSynchronizationMutableState.TryGetStepState(_dataDownloadStepId, out _))
            {
                var dataDownloadStep = _projectSynchronizationStepViewModelFactory();
                dataDownloadStep.Id = _dataDownloadStepId;
                dataDownloadStep.Title = Strings.ProjectSynchronizationDataDownloadStepTitle;
                dataDownloadStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-database-arrow-down-outline");

                projectSynchronizationMutableState.AddStep(dataDownloadStep);
            }

            if (!projectSynchronizationMutableState.TryGetStepState(_resourceDownloadStepId, out _))
            {
                var resourceDownloadStep = _projectSynchronizationStepViewModelFactory();
                resourceDownloadStep.Id = _resourceDownloadStepId;
                resourceDownloadStep.Title = Strings.ProjectSynchronizationResourceDownloadStepTitle;
                resourceDownloadStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-cloud-download-outline");

                projectSynchronizationMutableState.AddStep(resourceDownloadStep);
            }

            if (!projectSynchronizationMutableState.TryGetStepState(_finalizationStepId, out _))
            {
                var finalizationStep = _projectSynchronizationStepViewModelFactory();
                finalizationStep.Id = _finalizationStepId;
                finalizationStep.Title = Strings.ProjectSynchronizationFinalizationStepTitle;
                finalizationStep.Icon = MaterialDesignIconsHelper.FromCode("mdi-flag-checkered");

                projectSynchronizationMutableState.AddStep(finalizationStep);
            }
        }

        /// <summary>
        /// Several fine-grained synchronization phases map onto one displayed row, for example
        /// Initialization, CreateBackup and SessionInitialization all show as initialization. None and
        /// unknown values map to the empty string, which never matches a row.
        /// </summary>
        private string GetStepId(SynchronizationStepType stepType)
        {
            switch (stepType)
            {
                case SynchronizationStepType.Initialization:
                case SynchronizationStepType.CreateBackup:
                case SynchronizationStepType.SessionInitialization:
                    return _initializationStepId;

                case SynchronizationStepType.UploadData:
                    return _dataUploadStepId;

                case SynchronizationStepType.UploadResources:
                    return _resourceUploadStepId;

                case SynchronizationStepType.DownloadData:
                    return _dataDownloadStepId;

                case SynchronizationStepType.DownloadResource:
                    return _resourceDownloadStepId;

                case SynchronizationStepType.ExtractResource:
                case SynchronizationStepType.DataProjection:
                case SynchronizationStepType.Restore:
                    return _finalizationStepId;

                case SynchronizationStepType.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Moves the display to the given row. If a different row is still InProgress, it is closed
        /// first: stopped time, 100%, Completed, then its completed-in line. Status is set to
        /// Completed before GetExtraInfo, which would otherwise return nothing. When several phases
        /// share a row, as CreateBackup after Initialization, the references match and the row
        /// keeps running.
        /// </summary>
        private void HandleProgress(ProjectSynchronizationViewModelMutableState projectSynchronizationViewModelMutableState,
                                    ISynchronizationProgress progress,
                                    ProjectSynchronizationStepViewModel step,
                                    ProjectSynchronizationStepViewModel inProgressStep)
        {
            if (!ReferenceEquals(inProgressStep, step) && inProgressStep != null)
            {
                SetStepStoppedTimeIfNeeded(projectSynchronizationViewModelMutableState, inProgressStep);
                inProgressStep.Progress = 100.0;
                inProgressStep.IsProgessIndeterminate = false;
                inProgressStep.Status = SynchronizationStepStatus.Completed;
                inProgressStep.ExtraInfo = GetExtraInfo(projectSynchronizationViewModelMutableState, inProgressStep);
            }

            SetStepStartedTimeIfNeeded(projectSynchronizationViewModelMutableState, step);
            step.Status = SynchronizationStepStatus.InProgress;
            // Example: 42.5 gives Progress 42.5 with a determinate bar, while a null percentage
            // gives Progress 0 with an indeterminate bar.
            step.Progress = progress.CurrentSynchronizationStepPercentageComplete ?? 0;
            // DownloadData always shows an indeterminate bar, whatever percentage the handle
            // reports.
            if (progress.CurrentSynchronizationStep == SynchronizationStepType.DownloadData)
            {
                step.IsProgessIndeterminate = true;
            }
            else
            {
                step.IsProgessIndeterminate = !progress.CurrentSynchronizationStepPercentageComplete.HasValue;
            }
        }

        /// <summary>
        /// Builds the upload lines: the speed line is always emitted, even at zero, and the
        /// remaining time only when it is known.
        /// </summary>
        private IEnumerable<string> GetExtraInfo(ISynchronizationStepPushResourceProgressReport progressReport)
        {
            yield return string.Format(Strings.ProjectSynchronizationDataUploadStepUploadSpeedMessage, GetHumanReadableTransferSpeed(progressReport.BytesTransferStat));

            if (progressReport.BytesTransferStat.RemainingTime != null)
            {
                yield return string.Format(Strings.RemainingTimeFormat, _timeSpanFormatter.Format(progressReport.BytesTransferStat.RemainingTime.Value));
            }
        }

        /// <summary>
        /// Builds the download lines: speed when above zero, otherwise transferred size when above
        /// zero, otherwise neither. Processed size and remaining time are optional, and a chunk
        /// count line always comes last. Example: 3 processed chunks of 10 in total use the
        /// over-total message with 3 and 10; with no total, only 3 is shown.
        /// </summary>
        private IEnumerable<string> GetExtraInfo(ISynchronizationStepPullDataProgressReport progressReport)
        {
            if (progressReport.BytesTransferStat.TransferSpeed > 0)
            {
                yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepDownloadSpeedMessage, GetHumanReadableTransferSpeed(progressReport.BytesTransferStat));
            }
            else if (progressReport.BytesTransferStat.TransferredBytes > 0)
            {
                yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepDownloadSizeMessage, new ByteSize(progressReport.BytesTransferStat.TransferredBytes));
            }

            if (progressReport.ProcessedBytes > 0)
            {
                yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepProcessedRawDataSizeMessage, new ByteSize(progressReport.ProcessedBytes));
            }

            if (progressReport.BytesTransferStat.RemainingTime != null)
            {
                yield return string.Format(Strings.RemainingTimeFormat, _timeSpanFormatter.Format(progressReport.BytesTransferStat.RemainingTime.Value));
            }

            if (progressReport.TotalDataChunkCount.HasValue)
            {
                yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepProcessedChunkCountOverTotalMessage, progressReport.ProcessedDataChunkCount, progressReport.TotalDataChunkCount.Value);
            }
            else
            {
                yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepProcessedChunkCountMessage, progressReport.ProcessedDataChunkCount);
            }
        }

        /// <summary>
        /// Builds the archive lines: speed always, remaining time when known, and a resource count
        /// only when the expected total is known, with a missing transferred count shown as 0.
        /// </summary>
        private IEnumerable<string> GetExtraInfo(ISynchronizationStepPullResourceArchiveProgressReport progressReport)
        {
            yield return string.Format(Strings.ProjectSynchronizationDataDownloadStepDownloadSpeedMessage, GetHumanReadableTransferSpeed(progressReport.BytesTransferStat));

            if (progressReport.BytesTransferStat.RemainingTime != null)
            {
                yield return string.Format(Strings.RemainingTimeFormat, _timeSpanFormatter.Format(progressReport.BytesTransferStat.RemainingTime.Value));
            }

            if (progressReport.TotalExpectedResourceCount != null)
            {
                yield return string.Format(Strings.ProjectSynchronizationResourceDownloadProcessedResourceCountMessage,
                                           progressReport.TransferredResourceCount ?? 0,
                                           progressReport.TotalExpectedResourceCount.Value);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type. A report that matches more than one interface yields the
        /// lines of each in the order push, pull data, pull archive. A report that matches none, or
        /// a null report, yields nothing. Being an iterator, it runs only when enumerated.
        /// </summary>
        private IEnumerable<string> GetExtraInfo(ISynchronizationStepBasicProgressReport report)
        {
            if (report is ISynchronizationStepPushResourceProgressReport pushResourceProgressReport)
            {
                foreach (var extraInfo in GetExtraInfo(pushResourceProgressReport))
                {
                    yield return extraInfo;
                }
            }

            if (report is ISynchronizationStepPullDataProgressReport pullDataProgressReport)
            {
                foreach (var extraInfo in GetExtraInfo(pullDataProgressReport))
                {
                    yield return extraInfo;
                }
            }

            if (report is ISynchronizationStepPullResourceArchiveProgressReport pullResourceArchiveProgressReport)
            {
                foreach (var extraInfo in GetExtraInfo(pullResourceArchiveProgressReport))
                {
                    yield return extraInfo;
                }
            }
        }

        /// <summary>
        /// Builds the completed-in line for a finished row. Unlike the report overloads it is not
        /// an iterator, so the stopped time is recorded when it is called. Rows that are NotStarted
        /// or InProgress get no lines and no stopped time. The line appears only if the row id is
        /// in the state and a stopped time exists.
        /// </summary>
        private IEnumerable<string> GetExtraInfo(ProjectSynchronizationViewModelMutableState projectSynchronizationViewModelMutableState,
                                                 ProjectSynchronizationStepViewModel step)
        {
            if (step.Status == SynchronizationStepStatus.NotStarted ||
                step.Status == SynchronizationStepStatus.InProgress)
            {
                return Array.Empty<string>();
            }

            SetStepStoppedTimeIfNeeded(projectSynchronizationViewModelMutableState, step);

            if (projectSynchronizationViewModelMutableState.TryGetStepState(step.Id, out var stepTuple) &&
                stepTuple.StepState.StoppedTime != null)
            {
                return new[] { string.Format(Strings.ProjectSynchronizationStepCompletedInMessage, _timeSpanFormatter.Format(stepTuple.StepState.ElapsedTime)) };
            }

            return Array.Empty<string>();
        }

        /// <summary>
        /// Records only the first start. Later calls leave the time unchanged, so moving back to a
        /// row does not restart its clock. Rows whose id is missing from the state are ignored.
        /// </summary>
        private void SetStepStartedTimeIfNeeded(ProjectSynchronizationViewModelMutableState projectSynchronizationViewModelMutableState,
                                                ProjectSynchronizationStepViewModel step)
        {
            if (projectSynchronizationViewModelMutableState.TryGetStepState(step.Id, out var stepTuple))
            {
                if (stepTuple.StepState.StartedTime == null)
                {
                    stepTuple.StepState.StartedTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Records only the first stop, so the completed-in duration stays fixed once a row is
        /// closed, even if GetExtraInfo is called again for that row.
        /// </summary>
        private void SetStepStoppedTimeIfNeeded(ProjectSynchronizationViewModelMutableState projectSynchronizationViewModelMutableState,
                                                ProjectSynchronizationStepViewModel step)
        {
            if (projectSynchronizationViewModelMutableState.TryGetStepState(step.Id, out var stepTuple))
            {
                if (stepTuple.StepState.StoppedTime == null)
                {
                    stepTuple.StepState.StoppedTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Formats the transfer speed with ByteSize and adds "/s" to its text.
        /// </summary>
        private string GetHumanReadableTransferSpeed(BytesTransferStat bytesTransferStat)
        {
            var perSecondsSpeedUnit = "/s";

            return new ByteSize(bytesTransferStat.TransferSpeed).ToString() + perSecondsSpeedUnit;
        }

        /// <summary>
        /// A plain settable implementation of the returned error. Title may be null, and
        /// ErrorReportId is set only when a correlation id was found.
        /// </summary>
        private class ProjectSynchronizationError : IProjectSynchronizationError
        {
            public IFontBasedIcon Icon { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string ErrorReportId { get; set; }
        }
    }
}
