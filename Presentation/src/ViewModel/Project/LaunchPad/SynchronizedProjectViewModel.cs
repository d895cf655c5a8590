/*
 * Shows a project's display name, its last synchronization date with a relative-date message, and
 * whether it holds unsynchronized data. It also offers a command that leaves the launch pad to
 * synchronize the project. The values are fed by subscriptions made in WhenActivated and disposed
 * with that activation, so they update only while active and otherwise keep the last values
 * received. The command clears the current project and then navigates to a project list built from
 * this project alone.
 */
using System;
using System.Collections.Generic;
using Presentation.Extension.Entity.Project;
using System.Reactive;
using ReactiveUI;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using Presentation.Contract.Manager;
using System.Reactive.Disposables;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using ReactiveUI.Fody.Helpers;
using Presentation.ViewModel.Common;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Extension;
using System.Reactive.Concurrency;

namespace Presentation.ViewModel.Project.LaunchPad
{
    public class SynchronizedProjectViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly Func<IEnumerable<IProject>, ProjectListViewModel> _projectListViewModelFactory;
        private readonly IProjectManager _projectManager;
        private readonly ISynchronizedProjectViewModelDelegate _synchronizedProjectViewModelDelegate;
        private readonly IProject _project;
        private readonly ReactiveCommand<Unit, Unit> _synchronizeProjectCommand;

        public SynchronizedProjectViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IProjectManager projectManager,
            ISynchronizedProjectViewModelDelegate synchronizedProjectViewModelDelegate,
            Func<IEnumerable<IProject>, ProjectListViewModel> projectListViewModelFactory,
            IProject project)
            : base(logger,
                   schedulerProvider,
                   eventTracker,
                   errorTracker)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _projectManager = projectManager.AssertNotNull(nameof(projectManager));
            _synchronizedProjectViewModelDelegate = synchronizedProjectViewModelDelegate.AssertNotNull(nameof(synchronizedProjectViewModelDelegate));
            _projectListViewModelFactory = projectListViewModelFactory.AssertNotNull(nameof(projectListViewModelFactory));
            _project = project.AssertNotNull(nameof(project));

            // Here the current project is cleared before navigation starts, the reverse of the
            // launch pad's back command. The list factory gets a one-element array, so only this
            // project is offered for synchronization.
            _synchronizeProjectCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent($"Exit launch pad and synchronize {_project.ToLogString()}");
                _projectManager.CurrentProject = null;
                return _navigationService.NavigateToAsync(() => _projectListViewModelFactory(new IProject[] { _project }), true);
            }).HandleException(this);
        }

        #region Properties

        /// <summary>
        /// The Reactive attribute makes each set raise a property-changed notification. Because the
        /// setters are private, only the activation subscriptions write these properties. They hold
        /// null or false until the first emission arrives.
        /// </summary>
        [Reactive]
        public string ProjectName { get; private set; }

        [Reactive]
        public string LastSynchronizationDate { get; private set; }

        [Reactive]
        public bool HasUnsyncedData { get; private set; }

        [Reactive]
        public InformativeMessage LastSynchronizationRelativeDateInformativeMessage { get; private set; }

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> SynchronizeProjectCommand
        {
            get { return _synchronizeProjectCommand; }
        }

        #endregion

        #region BaseViewModel

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current display name immediately and then each change. The
            // switch to the main thread is needed because these properties drive UI bindings.
            _project.WhenAnyValue(p => p.DisplayName)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProjectName)
                .DisposeWith(disposables);

            // The delegate emits a pair of values. Both properties are set in one callback, so the
            // date text and its relative-date message always update together.
            _synchronizedProjectViewModelDelegate.ObserveLastSynchronizationDate(_project)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(x =>
                {
                    LastSynchronizationDate = x.lastModifiedDate;
                    LastSynchronizationRelativeDateInformativeMessage = x.syncMessage;
                })
                .DisposeWith(disposables);

            // The unsynced-data flag follows the delegate's stream only while activated. After
            // deactivation it keeps its last value until the next activation resubscribes.
            _synchronizedProjectViewModelDelegate.ObserveHasUnsyncedData(_project)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.HasUnsyncedData)
                .DisposeWith(disposables);
        }

        #endregion
    }
}
