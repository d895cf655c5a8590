/*
 * Backs the launch pad screen for one project and one user. It exposes a user view model, a
 * synchronized project view model, the application version, and three live collections
 * (informative messages, feature groups and shortcuts) that come from a delegate. The child view
 * models and collections are created lazily on the first read of their property and registered in
 * Disposables, so they live as long as this view model rather than one activation. Each
 * collection's delegate stream is handed a signal that is true while the page is inactive. The
 * back command pops the page and only then clears the project manager's current project.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using Common.Reactive.Contract.Provider;
using Common.Extension;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Model.Project;
using DynamicData;
using Business.Contract.Model.User;
using Common.Reactive.Extensions;
using Presentation.Extension;
using System.Collections.ObjectModel;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Common;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.EventTracking;
using Common.Contract.Logger;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;

namespace Presentation.ViewModel.Project.LaunchPad
{
    public class ProjectLaunchPadViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IProjectManager _projectManager;
        private readonly Func<IUser, UserViewModel> _userViewModelFactory;
        private readonly Func<IProject, SynchronizedProjectViewModel> _synchronizedProjectViewModelFactory;
        private readonly IUser _user;
        private readonly IProject _project;
        private readonly IProjectLaunchPadViewModelDelegate _projectLaunchPadViewModelDelegate;
        private readonly Func<string> _applicationVersionProvider;
        private readonly Lazy<UserViewModel> _lazyUserViewModel;
        private readonly Lazy<SynchronizedProjectViewModel> _lazyProjectViewModel;
        private readonly Lazy<ReadOnlyObservableCollection<InformativeMessage>> _lazyInformativeMessages;
        private readonly Lazy<ReadOnlyObservableCollection<FeatureGroupViewModel>> _lazyFeatureGroups;
        private readonly Lazy<ReadOnlyObservableCollection<ShortcutItemViewModel>> _lazyShortcuts;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly string _applicationVersion;

        public ProjectLaunchPadViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IProjectManager projectManager,
            Func<IUser, UserViewModel> userViewModelFactory,
            Func<IProject, SynchronizedProjectViewModel> synchronizedProjectViewModelFactory,
            IProjectLaunchPadViewModelDelegate projectLaunchPadViewModelDelegate,
            Func<string> applicationVersionProvider,
            IUser user,
            IProject project)
            : base(logger,
                   schedulerProvider,
                   eventTracker,
                   errorTracker)
        {
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _projectManager = projectManager.AssertNotNull(nameof(projectManager));
            _userViewModelFactory = userViewModelFactory.AssertNotNull(nameof(userViewModelFactory));
            _synchronizedProjectViewModelFactory = synchronizedProjectViewModelFactory.AssertNotNull(nameof(synchronizedProjectViewModelFactory));
            _projectLaunchPadViewModelDelegate = projectLaunchPadViewModelDelegate.AssertNotNull(nameof(projectLaunchPadViewModelDelegate));
            _applicationVersionProvider = applicationVersionProvider.AssertNotNull(nameof(applicationVersionProvider));
            _user = user.AssertNotNull(nameof(user));
            _project = project.AssertNotNull(nameof(project));

            // The provider is called once here, so ApplicationVersion keeps returning this value
            // even if the provider would later give another.
            _applicationVersion = _applicationVersionProvider();

            // The factories run only on the first read of UserViewModel or ProjectViewModel.
            // DisposeWith ties each child to this view model's Disposables, so it is disposed with
            // this view model rather than on deactivation.
            _lazyUserViewModel = new Lazy<UserViewModel>(() => _userViewModelFactory(_user).DisposeWith(Disposables));
            _lazyProjectViewModel = new Lazy<SynchronizedProjectViewModel>(() => _synchronizedProjectViewModelFactory(_project).DisposeWith(Disposables));
            // Each Init method runs at most once, when its collection property is first read (for
            // example by a view binding), not at construction or activation.
            _lazyInformativeMessages = CreateLazyReadOnlyObservableCollection(InitInformativeMessages);
            _lazyFeatureGroups = CreateLazyReadOnlyObservableCollection(InitFeatureGroups);
            _lazyShortcuts = CreateLazyReadOnlyObservableCollection(InitShortcuts);

            // The page is popped before the current project is cleared, so the project's scope
            // does not end under this launch pad while it still runs.
            _backCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                // The event is recorded before navigation starts, so it is logged even if popping
                // the stack then fails.
                EventTracker.UserEvent("Back");
                await _navigationService.PopNavigationStackAsync();
                _projectManager.CurrentProject = null;
            }).HandleException(this);
        }

        #region Properties

        public UserViewModel UserViewModel
        {
            get { return _lazyUserViewModel.Value; }
        }

        public SynchronizedProjectViewModel ProjectViewModel
        {
            get { return _lazyProjectViewModel.Value; }
        }

        public string ApplicationVersion
        {
            get { return _applicationVersion; }
        }

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> BackCommand
        {
            get { return _backCommand; }
        }

        #endregion

        #region Collection Properties

        public ReadOnlyObservableCollection<InformativeMessage> InformativeMessages
        {
            get { return _lazyInformativeMessages.Value; }
        }

        public ReadOnlyObservableCollection<FeatureGroupViewModel> FeatureGroups
        {
            get { return _lazyFeatureGroups.Value; }
        }

        public ReadOnlyObservableCollection<ShortcutItemViewModel> Shortcuts
        {
            get { return _lazyShortcuts.Value; }
        }

        #endregion

        #region BaseViewModel

        /// <summary>
        /// Adds nothing to the base. The collections are not set up here, so their subscriptions
        /// outlive deactivation and stop only when Disposables is disposed. Pausing relies on the
        /// suspend signal passed to the delegate.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);
        }

        #endregion

        #region Init

        private ReadOnlyObservableCollection<InformativeMessage> InitInformativeMessages()
        {
            // Stage one mirrors the delegate's change stream into a source list owned by this view
            // model. The delegate receives the suspend signal, which is true whenever the page is
            // not activated.
            _projectLaunchPadViewModelDelegate.ObserveInformativeMessages(_user, _project, GetSuspendItemObservationObservable())
                .BindToSourceList(out var informativeMessagesSourceList, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // Stage two moves the source list's changes to the main thread before binding, because
            // the returned collection raises change notifications that the UI reads. The bound
            // collection starts empty and fills as changes arrive.
            informativeMessagesSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var informativeMessages)
                .Subscribe()
                .DisposeWith(Disposables);

            return informativeMessages;
        }

        private ReadOnlyObservableCollection<FeatureGroupViewModel> InitFeatureGroups()
        {
            // DisposeMany disposes each feature group view model when it leaves the list or when
            // this subscription is disposed, so groups the delegate removes do not stay alive.
            _projectLaunchPadViewModelDelegate.ObserveFeatureGroups(_user, _project, GetSuspendItemObservationObservable())
                .DisposeMany()
                .BindToSourceList(out var featureGroupsSourceList, false)
                .Subscribe()
                .DisposeWith(Disposables);

            featureGroupsSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var featureGroups)
                .Subscribe()
                .DisposeWith(Disposables);

            return featureGroups;
        }

        private ReadOnlyObservableCollection<ShortcutItemViewModel> InitShortcuts()
        {
            // DisposeMany disposes shortcut view models as they are removed, and disposes all
            // remaining ones when Disposables is disposed.
            _projectLaunchPadViewModelDelegate.ObserveShortcuts(_user, _project, GetSuspendItemObservationObservable())
                .DisposeMany()
                .BindToSourceList(out var shortcutsSourceList, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // The 1 is DynamicData's reset threshold, where the other collections use the default.
            // A change set with more than one change is applied as a single reset. For example,
            // three shortcuts arriving together produce one reset notification instead of three
            // adds.
            shortcutsSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var shortcuts, 1)
                .Subscribe()
                .DisposeWith(Disposables);

            return shortcuts;
        }

        /// <summary>
        /// WhenAnyValue emits the current IsActivated on subscription, so each subscriber learns
        /// the state at once. Before activation it gets true (suspend), then false once activated,
        /// then true again on deactivation. Each call builds a separate observable, one per
        /// collection.
        /// </summary>
        private IObservable<bool> GetSuspendItemObservationObservable()
        {
            return this.WhenAnyValue(x => x.IsActivated)
                .Select(isActivated => !isActivated);
        }

        #endregion
    }
}
