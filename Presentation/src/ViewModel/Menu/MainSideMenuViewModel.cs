/*
 * The side menu view model shows the logged-in user's name, initial and picture, the current
 * project's name, the app version and a list of menu items. It also offers commands that open
 * account settings as a modal and pick a UI style. User and project values are bound only while
 * the view model is active. Those subscriptions are moved onto the main-thread scheduler and
 * disposed with the activation's disposables. The menu list is built on first read of MenuItems
 * and stays bound until Disposables is disposed. MenuItemViewModel holds one entry: title, icon,
 * optional sub-items, a badge count and a click command whose failures are logged.
 */
namespace Presentation.ViewModel.Menu;

using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Collections.ObjectModel;
using DynamicData;
using ViewModel.Account;
using Contract.EventTracking;
using Contract.ErrorTracking;
using global::Common.Contract.Logger;
using global::Common.Reactive.Contract.Provider;
using global::Common.Extension;
using Contract.Icon;
using Contract.Manager;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Project;

using ApplicationService.Contract.Navigation;
using Contract.Service.UI;

public class MainSideMenuViewModel : ActivableBaseViewModel
{
    private readonly IMenuItemProvider _menuItemProvider;
    private readonly IUserManager _userManager;
    private readonly IProjectManager _projectManager;
    private readonly IMasterDetailNavigationService _masterDetailNavigationService;
    private readonly Func<string> _applicationVersionProvider;
    private readonly Func<UserAccountSettingsViewModel> _userAccountSettingsViewModelFactory;
    private readonly IUIStyleService _uiStyleService;

    private readonly ReactiveCommand<Unit, Unit> _showUserAccountSettingsCommand;
    private readonly ReactiveCommand<Unit, Unit> _changeUIStyleCommand;

    /// <summary>
    /// Created in the constructor, but InitMenuItems runs only when MenuItems is first read, so the
    /// provider subscription starts at that point.
    /// </summary>
    private readonly Lazy<ReadOnlyObservableCollection<MenuItemViewModel>> _lazyReadOnlyObservableCollectionMenuItems;

    public MainSideMenuViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        IMenuItemProvider menuItemProvider,
        IUserManager userManager,
        IProjectManager projectManager,
        IMasterDetailNavigationService masterDetailNavigationService,
        Func<string> applicationVersionProvider,
        Func<UserAccountSettingsViewModel> userAccountSettingsViewModelFactory,
        IUIStyleService uiStyleService)
        : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
    {
        menuItemProvider.AssertNotNull(nameof(menuItemProvider));
        userManager.AssertNotNull(nameof(userManager));
        projectManager.AssertNotNull(nameof(projectManager));
        masterDetailNavigationService.AssertNotNull(nameof(masterDetailNavigationService));
        applicationVersionProvider.AssertNotNull(nameof(applicationVersionProvider));
        userAccountSettingsViewModelFactory.AssertNotNull(nameof(userAccountSettingsViewModelFactory));
        uiStyleService.AssertNotNull(nameof(uiStyleService));

        _menuItemProvider = menuItemProvider;
        _userManager = userManager;
        _projectManager = projectManager;
        _masterDetailNavigationService = masterDetailNavigationService;
        _applicationVersionProvider = applicationVersionProvider;
        _userAccountSettingsViewModelFactory = userAccountSettingsViewModelFactory;
        _uiStyleService = uiStyleService;

        // Read once here; the property is get-only with no change notification, so later values
        // from the provider are never shown.
        ApplicationVersion = _applicationVersionProvider.Invoke();

        _lazyReadOnlyObservableCollectionMenuItems = CreateLazyReadOnlyObservableCollection<MenuItemViewModel>(
            InitMenuItems);

        _showUserAccountSettingsCommand = ReactiveCommand.CreateFromTask(() =>
        {
            EventTracker.UserEvent("Show user account settings");
            // The factory itself is handed over, not an instance, so a settings view model is
            // created for each execution.
            return _masterDetailNavigationService.PresentModalAsync(_userAccountSettingsViewModelFactory, autoDisposeViewModel: true);
        });

        _changeUIStyleCommand = ReactiveCommand.CreateFromTask(() =>
        {
            EventTracker.UserEvent("Change UI style");
            return _uiStyleService.PickAndSetUIStyleAsync();
        });
    }

    [Reactive]
    public Func<Stream>? UserProfilePicture { get; private set; }

    [Reactive]
    public string? UserName { get; private set; }

    [Reactive]
    public string? UserInitials { get; private set; }

    [Reactive]
    public string? ProjectName { get; private set; }

    public string? ApplicationVersion { get; }

    public ReadOnlyObservableCollection<MenuItemViewModel> MenuItems => _lazyReadOnlyObservableCollectionMenuItems.Value;

    public ReactiveCommand<Unit, Unit> ShowUserAccountSettingsCommand => _showUserAccountSettingsCommand;

    public ReactiveCommand<Unit, Unit> ChangeUIStyleCommand => _changeUIStyleCommand;

    protected override void WhenActivated(CompositeDisposable disposables)
    {
        base.WhenActivated(disposables);

        // Bound to UserName on the main thread, because the user manager may raise changes from
        // any thread.
        this.WhenAnyValue(x => x._userManager.LoggedInUser.DisplayName)
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.UserName).DisposeWith(disposables);

        // Takes the first character in upper case, so "xyz" gives "X"; a null or empty name gives
        // "" rather than failing in Substring.
        this.WhenAnyValue(x => x._userManager.LoggedInUser.DisplayName)
            .Select(n => n == null || n.Length == 0 ? "" : n.Substring(0, 1).ToUpperInvariant())
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.UserInitials).DisposeWith(disposables);

        this.WhenAnyValue(x => x._userManager.LoggedInUser.ImageStream)
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.UserProfilePicture).DisposeWith(disposables);

        // Switch drops the previous project's DisplayName subscription whenever CurrentProject
        // changes, so a stale project cannot overwrite the name; a null project yields an empty
        // string.
        _projectManager.WhenAnyValue(m => m.CurrentProject)
            .Select(p => p != null ? p.WhenAnyValue(x => x.DisplayName) : Observable.Return(string.Empty))
            .Switch()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .BindTo(this, t => t.ProjectName).DisposeWith(disposables);
    }

    /// <summary>
    /// Bind assigns menuItems synchronously while the pipeline is built, so the collection exists
    /// on return and fills as the provider's list changes. With a threshold of 25, larger change
    /// sets are applied as a reset. It is tied to Disposables, not to activation, so it keeps
    /// updating while inactive.
    /// </summary>
    private ReadOnlyObservableCollection<MenuItemViewModel> InitMenuItems()
    {
        _menuItemProvider
            .GetMenuItems()
            .Connect()
            .ObserveOn(SchedulerProvider.MainThreadScheduler)
            .Bind(out var menuItems, 25)
            .Subscribe()
            .DisposeWith(Disposables);

        return menuItems;
    }
}

/// <summary>
/// One side menu entry; SubItems is null when the entry has no children.
/// </summary>
public class MenuItemViewModel : ActivableBaseViewModel
{
    private readonly ReactiveCommand<Unit, Unit> _onClickCommand;
    private readonly IFontBasedIcon _icon;
    private readonly string _title;
    private readonly ReadOnlyObservableCollection<MenuItemViewModel>? _subItems;

    public MenuItemViewModel(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IEventTracker eventTracker,
        IErrorTracker errorTracker,
        string title,
        IFontBasedIcon icon,
        Func<MenuItemViewModel, Task> onClickTaskFactory,
        ReadOnlyObservableCollection<MenuItemViewModel>? subItems = null)
        : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
    {
        onClickTaskFactory.AssertNotNull(nameof(onClickTaskFactory));

        // Starts unset; only code in the same assembly can change it, through the internal setter.
        BadgeCount = null;

        // Passes this item to the factory, so one handler can serve several entries and tell them
        // apart.
        _onClickCommand = ReactiveCommand.CreateFromTask(() => onClickTaskFactory?.Invoke(this));
        // Task failures are logged here; without a ThrownExceptions subscriber, ReactiveUI would
        // send them to its default exception handler.
        _onClickCommand.ThrownExceptions.Subscribe((e) =>
        {
            Logger.Error(e.ToString());
        }).DisposeWith(Disposables);

        _title = title;
        _icon = icon;
        _subItems = subItems;
    }

    public IFontBasedIcon Icon => _icon;

    public string Title => _title;

    [Reactive]
    public int? BadgeCount { get; internal set; }

    public ReadOnlyObservableCollection<MenuItemViewModel>? SubItems => _subItems;

    public ReactiveCommand<Unit, Unit> OnClickCommand => _onClickCommand;
}
