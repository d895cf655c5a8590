/*
 * Backs a project list screen by mirroring the projects reported by the project service into
 * sorted, filtered view models, alongside a list of informative messages about free storage and
 * about having no projects. Each project aggregate is wrapped with a lazily created
 * ProjectViewModel. One published pipeline feeds both the displayed collection and a one-time
 * automatic sync of the projects passed to the constructor. Which projects are displayed depends
 * on the name filter text and on AllProjectsShown, whose first value is inferred from the first
 * project snapshot. Selecting a project in a child view model loads it in the background, and each
 * activation clears the current project and binds the archiving and refreshing flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Presentation.ViewModel.Common;
using DynamicData;
using DynamicData.Binding;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Project;
using Presentation.Extension;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.Device;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.ViewModel.Project
{
    public class ProjectListViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Both the low and the critically low storage messages use this id, so a new storage
        /// reading replaces whichever of them is in the list.
        /// </summary>
        private const string _lowDiskSpaceInformativeMessageId = "lowDiskSpaceInformativeMessageId";
        /// <summary>
        /// Id of the warning shown while the project service reports an empty project list; it lets
        /// the next snapshot remove or replace it.
        /// </summary>
        private const string _noProjectAvailableInformativeMessageId = "noProjectAvailableInformativeMessageId";

        private readonly IConstantProvider _constantProvider;
        private readonly IProjectManager _projectManager;
        private readonly IProjectService _projectService;
        private readonly IProjectLoaderService _projectLoaderService;
        private readonly IProjectArchiverService _projectArchiverService;
        /// <summary>
        /// Builds a ProjectViewModel for a project and hands it the observer that forwards the
        /// user's selection to OnProjectSelected.
        /// </summary>
        private readonly Func<IProject, IObserver<ProjectViewModel>, ProjectViewModel> _projectViewModelFactory;
        private readonly IDeviceStorageInfoService _deviceStorageInfoService;
        /// <summary>
        /// May be null; TriggerAutomaticSyncIfNeeded then treats it as an empty set, so nothing is
        /// synced automatically.
        /// </summary>
        private readonly IEnumerable<IProject> _projectsToSyncAutomatically;

        /// <summary>
        /// Both collections are wrapped in Lazy, so the subscriptions set up by
        /// InitInformativeMessages and InitProjects are created when the collection is first
        /// needed, and they are tied to Disposables rather than to one activation.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<InformativeMessage>> _lazyInformativeMessages;
        private readonly Lazy<ReadOnlyObservableCollection<ProjectViewModel>> _lazyDisplayedProjects;

        /// <summary>
        /// Set after the first project snapshot has decided AllProjectsShown, so later snapshots do
        /// not overwrite the value or the user's later choice.
        /// </summary>
        private bool _allProjectsShownPropertyHasBeenInitialized;
        /// <summary>
        /// Guards TriggerAutomaticSyncIfNeeded so the automatic sync runs at most once for the
        /// lifetime of this instance.
        /// </summary>
        private bool _automaticProjectsSyncTriggered;

        private readonly ReactiveCommand<Unit, Unit> _refreshProjectListCommand;
        private readonly ReactiveCommand<bool, bool> _setIsShowingAllProjectsCommand;

        public ProjectListViewModel(ILogger logger,
                                    ISchedulerProvider schedulerProvider,
                                    IEventTracker eventTracker,
                                    IErrorTracker errorTracker,
                                    IConstantProvider constantProvider,
                                    IProjectManager projectManager,
                                    IProjectService projectService,
                                    IProjectLoaderService projectLoaderService,
                                    IProjectArchiverService projectArchiverService,
                                    Func<IProject, IObserver<ProjectViewModel>, ProjectViewModel> projectViewModelFactory,
                                    IDeviceStorageInfoService deviceStorageInfoService,
                                    IEnumerable<IProject>? projectsToSyncAutomatically = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            projectManager.AssertNotNull(nameof(projectManager));
            projectService.AssertNotNull(nameof(projectService));
            projectLoaderService.AssertNotNull(nameof(projectLoaderService));
            projectLoaderService.AssertNotNull(nameof(projectLoaderService));
            projectArchiverService.AssertNotNull(nameof(projectArchiverService));
            projectViewModelFactory.AssertNotNull(nameof(projectViewModelFactory));
            deviceStorageInfoService.AssertNotNull(nameof(deviceStorageInfoService));

            _constantProvider = constantProvider;
            _projectManager = projectManager;
            _projectService = projectService;
            _projectLoaderService = projectLoaderService;
            _projectArchiverService = projectArchiverService;
            _projectViewModelFactory = projectViewModelFactory;
            _deviceStorageInfoService = deviceStorageInfoService;
            _projectsToSyncAutomatically = projectsToSyncAutomatically;

            _allProjectsShownPropertyHasBeenInitialized = false;

            _lazyInformativeMessages = this.CreateLazyReadOnlyObservableCollection(InitInformativeMessages);
            _lazyDisplayedProjects = this.CreateLazyReadOnlyObservableCollection(InitProjects);

            var canSetIsShowingAllProjects = Observable.Return(true);
            // Always executable; it stores the requested value in AllProjectsShown, which
            // re-evaluates the display filter in InitProjects, and returns the same value.
            _setIsShowingAllProjectsCommand = ReactiveCommand.Create((bool showAll) =>
            {
                AllProjectsShown = showAll;
                return showAll;
            },
            canSetIsShowingAllProjects);

            // Its IsExecuting stream drives ProjectRefreshingInProgress in WhenActivated; failures
            // are routed through HandleException with this view model.
            _refreshProjectListCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Refresh participated project list");

                await _projectService.RefreshProjectsAsync();

                Logger.Info("Participated project list successfully refreshed.");
            })
            .HandleException(this);

        }

        /// <summary>
        /// Read in InitProjects through a throttle, so the project list updates only after typing
        /// pauses.
        /// </summary>
        [Reactive] public string ProjectNameFilterText { get; set; }
        [Reactive] public bool AllProjectsShown { get; private set; }
        [Reactive] public bool ProjectArchivingInProgress { get; private set; }
        [Reactive] public bool ProjectRefreshingInProgress { get; private set; }
        [Reactive] public bool ProjectLoadingInProgress { get; private set; }

        public ReadOnlyObservableCollection<ProjectViewModel> Projects => _lazyDisplayedProjects.Value;
        public ReadOnlyObservableCollection<InformativeMessage> InformativeMessages => _lazyInformativeMessages.Value;
        public ReactiveCommand<Unit, Unit> RefreshProjectListCommand => _refreshProjectListCommand;
        public ReactiveCommand<bool, bool> SetIsShowingAllProjectsCommand => _setIsShowingAllProjectsCommand;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Clears the current project on every activation of the list, so no project stays
            // selected once the user is back on this screen.
            _projectManager.CurrentProject = null;

            // True while the archiver reports at least one project being archived; for example, a
            // count going 2, 1, 0 keeps the flag true until the 0 arrives.
            _projectArchiverService.ProjectsBeingArchived
                                   .ObserveCount()
                                   .Select(c => c > 0)
                                   .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                   .BindTo(this, t => t.ProjectArchivingInProgress)
                                   .DisposeWith(disposables);

            _refreshProjectListCommand.IsExecuting
                                      .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                      .BindTo(this, t => t.ProjectRefreshingInProgress)
                                      .DisposeWith(disposables);
        }

        private ReadOnlyObservableCollection<InformativeMessage> InitInformativeMessages()
        {
            var informativeMessageSourceList = new SourceList<InformativeMessage>();

            // StartWith gives an immediate probe instead of waiting one full interval; Switch
            // drops a storage query whose result comes back after a newer tick has started another
            // one.
            Observable.Interval(_constantProvider.StorageMonitoringProbingInterval)
                      .Select(_ => Unit.Default)
                      .StartWith(Unit.Default)
                      .Select(_ => _deviceStorageInfoService.GetStorageInfoAsync().ToObservable())
                      .Switch()
                      .Subscribe(storageInfo =>
                      {
                          InformativeMessage message = null;

                          // The critical threshold is checked first, so a value below both
                          // thresholds yields the Error message; for example, with thresholds of
                          // 100 and 500, a reading of 50 gives Error, 300 gives Info, and 800
                          // gives no message, which removes the existing one.
                          if (storageInfo.FreeDeviceStorageSpace < _constantProvider.StorageFreeSpaceMBCritialThreshold)
                          {
                              message = InformativeMessage.Error(Strings.ExtremelyLowStorageDetectedWarningMessage, id: _lowDiskSpaceInformativeMessageId);
                          }
                          else if (storageInfo.FreeDeviceStorageSpace < _constantProvider.StorageFreeSpaceMBWarningThreshold)
                          {
                              message = InformativeMessage.Info(Strings.LowStorageDetectedWarningMessage, id: _lowDiskSpaceInformativeMessageId);
                          }

                          informativeMessageSourceList.Edit(l =>
                          {
                              // Both the low-space and the critical messages carry this id, so
                              // at most one of them is present at a time and it is removed once
                              // space recovers.
                              var lowDiskSpaceInformativeMessage = l.FirstOrDefault(m => m.Id == _lowDiskSpaceInformativeMessageId);

                              if (lowDiskSpaceInformativeMessage != null)
                              {
                                  l.Remove(lowDiskSpaceInformativeMessage);
                              }

                              if (message != null)
                              {
                                  l.Add(message);
                              }
                          });
                      })
                      .DisposeWith(Disposables);

            // Each project snapshot recomputes the warning: an empty snapshot adds it, and any
            // non-empty snapshot removes it.
            _projectService.ObserveProjects()
                           .Subscribe(projects =>
                           {
                               InformativeMessage message = null;

                               if (!projects.Any())
                               {
                                   message = InformativeMessage.Warning(Strings.ProjectListUserNotPartOfAnyProjectWarningMessage, id: _noProjectAvailableInformativeMessageId);
                               }

                               informativeMessageSourceList.Edit(l =>
                               {
                                   var noProjectAvailableInformativeMessage = l.FirstOrDefault(m => m.Id == _noProjectAvailableInformativeMessageId);

                                   if (noProjectAvailableInformativeMessage != null)
                                   {
                                       l.Remove(noProjectAvailableInformativeMessage);
                                   }

                                   if (message != null)
                                   {
                                       l.Add(message);
                                   }
                               });
                           })
                           .DisposeWith(Disposables);

            // Sorts by Level descending so the most severe message comes first; with
            // resetThreshold 25, a batch of more than 25 changes is applied to the bound
            // collection as a single reset.
            informativeMessageSourceList.Connect()
                                        .Sort(SortExpressionComparer<InformativeMessage>.Descending(p => p.Level))
                                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                        .Bind(out var informativeMessages, resetThreshold: 25)
                                        .Subscribe()
                                        .DisposeWith(Disposables);

            return informativeMessages;
        }

        private ReadOnlyObservableCollection<ProjectViewModel> InitProjects()
        {
            // Passed to every ProjectViewModel, which pushes itself here to request loading
            // through OnProjectSelected.
            var selectedProjectObserver = Observer.Create<ProjectViewModel>(OnProjectSelected);

            // Keys the cache by Project.Id, so a later snapshot containing the same id updates
            // that entry instead of adding a second one.
            _projectService.ObserveProjects()
                           .BindToSourceCache(x => x.Project.Id, out var projectCache)
                           .ObserveOn(SchedulerProvider.MainThreadScheduler)
                           .Subscribe(aggs =>
                           {
                               if (_allProjectsShownPropertyHasBeenInitialized)
                               {
                                   return;
                               }

                               // If every project is NotDownloaded (this is also true for an empty
                               // first snapshot), all projects are shown; if even one has local
                               // data, only projects with local data or a synchronization view
                               // model are shown.
                               AllProjectsShown = aggs.All(agg => agg.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded);
                               _allProjectsShownPropertyHasBeenInitialized = true;
                           })
                           .DisposeWith(Disposables);

            // StartWith supplies an accept-all filter right away, so the first list does not wait
            // for the throttle interval before it appears.
            var nameTextFilter = this.WhenAnyValue(x => x.ProjectNameFilterText)
                                     .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                                     .StartWith(string.Empty)
                                     .Select(projectNameFilterText =>
                                     {
                                         if (string.IsNullOrEmpty(projectNameFilterText))
                                         {
                                             // No filtering in case text is empty.
                                             return (Func<ProjectViewModelWrapper, bool>)(p => true);
                                         }

                                         // Case-insensitive substring match; a project whose
                                         // DisplayName is null is hidden while any filter text is
                                         // set.
                                         return p => p.Aggregate.Project.DisplayName?.Contains(projectNameFilterText, StringComparison.InvariantCultureIgnoreCase) ?? false;
                                     });

            var allProjectsShownFilter = this.WhenAnyValue(x => x.AllProjectsShown)
                                             .Select(allProjectsShown =>
                                             {
                                                 // When not showing all projects, evaluating the
                                                 // filter on a NotDownloaded project reads
                                                 // LazyProjectViewModel.Value, which creates its view
                                                 // model.
                                                 if (allProjectsShown)
                                                 {
                                                     // Display project as soon as there's a view model available.
                                                     return (Func<ProjectViewModelWrapper, bool>)(p => true);
                                                 }

                                                 // Display only projects which have been synchronized.
                                                 return p => p.Aggregate.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded ? p.LazyProjectViewModel.Value.ProjectSynchronizationViewModel != null : true;
                                             });

            // CombineLatest emits only after both filters have a value; both have one immediately,
            // the name filter through StartWith and the other because WhenAnyValue emits the
            // current value. A project must pass both filters to be shown.
            var filter = nameTextFilter.CombineLatest(allProjectsShownFilter)
                                       .Select(x =>
                                       {
                                           var (f1, f2) = x;
                                           return (Func<ProjectViewModelWrapper, bool>)(p => f1(p) && f2(p));
                                       });

            // Each aggregate gets a wrapper whose view model is built only on first access;
            // DisposeMany disposes a wrapper when its project leaves the cache.
            var projectCacheWithPopulatedViewModels = projectCache.Connect()
                                                                  .Transform(agg =>
                                                                  {
                                                                      return new ProjectViewModelWrapper(agg, new Lazy<ProjectViewModel>(() => _projectViewModelFactory(agg.Project, selectedProjectObserver)));
                                                                  })
                                                                  .DisposeMany();

            // Publishing shares one Transform between the auto-sync and display subscribers, so
            // each project gets a single wrapper and a single view model rather than one per
            // subscriber.
            var publishedProjectCache = projectCacheWithPopulatedViewModels.Publish();

            // Sees the full unfiltered set of wrappers, so a project chosen for automatic sync is
            // found even when the current filter hides it.
            publishedProjectCache.ToCollection()
                                 .Subscribe(projectViewModelWrappers =>
                                 {
                                     TriggerAutomaticSyncIfNeeded(projectViewModelWrappers);
                                 })
                                 .DisposeWith(Disposables);

            // Only projects that pass the filter reach Transform, which creates their view models;
            // the results are sorted by DisplayName ascending and bound on the main thread.
            publishedProjectCache.Filter(filter)
                                 .Transform(wrapper => wrapper.LazyProjectViewModel.Value)
                                 .Sort(SortExpressionComparer<ProjectViewModel>.Ascending(p => p.Project.DisplayName))
                                 .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                 .Bind(out var projects)
                                 .Subscribe()
                                 .DisposeWith(Disposables);

            // Connect comes after both subscriptions so that neither misses the initial contents
            // of the cache.
            publishedProjectCache.Connect().DisposeWith(Disposables);

            return projects;
        }

        private void OnProjectSelected(ProjectViewModel projectViewModel)
        {
            // A null selection is ignored.
            if (projectViewModel == null)
            {
                return;
            }

            EventTracker.UserEvent($"Project {projectViewModel.Project.DisplayName} selected");

            // Loading runs on a thread-pool task; ProjectLoadingInProgress is set and cleared from
            // that task rather than from the main thread.
            Task.Run(async () =>
            {
                ProjectLoadingInProgress = true;

                try
                {
                    await _projectLoaderService.LoadProjectAsync(projectViewModel.Project);
                }
                catch (Exception ex)
                {
                    // A failed load is reported through the error tracker and not rethrown;
                    // finally still clears the loading flag.
                    ErrorTracker.NotifyAndTrackError(ex);
                }
                finally
                {
                    ProjectLoadingInProgress = false;
                }
            });
        }

        private void TriggerAutomaticSyncIfNeeded(IEnumerable<ProjectViewModelWrapper>? projectViewModelWrappers)
        {
            // A null or empty collection leaves the flag unset, so the first non-empty snapshot is
            // the one that triggers the sync.
            if (projectViewModelWrappers == null || !projectViewModelWrappers.Any() || _automaticProjectsSyncTriggered)
            {
                return;
            }

            // Set before the loop, so snapshots that arrive while the sync calls are being started
            // do not start them again.
            _automaticProjectsSyncTriggered = true;

            // Matches projects by Id; the ids are collected in a set, so a project listed twice is
            // synced only once.
            var projectToSyncAutomaticallyIds = new HashSet<string>((_projectsToSyncAutomatically ?? Enumerable.Empty<IProject>()).Select(p => p.Id));

            foreach (var viewModelWrapper in projectViewModelWrappers.Where(w => projectToSyncAutomaticallyIds.Contains(w.Aggregate.Project.Id)))
            {
                // Reading Value creates the view model if it does not exist yet; the returned task
                // is not awaited, so the syncs start and this method returns.
                viewModelWrapper.LazyProjectViewModel.Value.ForceDownloadOrSynchronizeProjectAsync();
            }
        }

        /// <summary>
        /// Pairs a project's status aggregate with its lazily built view model, so a view model is
        /// built only for projects that are displayed or synced.
        /// </summary>
        private class ProjectViewModelWrapper : IDisposable
        {
            public ProjectViewModelWrapper(IProjectStatusAggregate aggregate, Lazy<ProjectViewModel> lazyProjectViewModel)
            {
                Aggregate = aggregate;
                LazyProjectViewModel = lazyProjectViewModel;
            }

            public IProjectStatusAggregate Aggregate { get; }
            public Lazy<ProjectViewModel> LazyProjectViewModel { get; }

            public void Dispose()
            {
                // If the view model was never created, disposing does nothing; this avoids
                // building a view model only to dispose it.
                if (!LazyProjectViewModel.IsValueCreated)
                {
                    return;
                }

                LazyProjectViewModel.Value.Dispose();
            }
        }
    }
}
