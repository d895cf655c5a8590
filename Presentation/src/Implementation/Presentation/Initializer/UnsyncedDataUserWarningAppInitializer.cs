/*
 * Warns the user, through a scheduled local notification, about projects with local changes that
 * are not yet synchronized when the app goes to the background. The notification is cancelled when
 * the app returns to the foreground. Init wires two subscriptions into one CompositeDisposable.
 * The first reacts to lifecycle state changes. The second reacts to the user opening this
 * notification by sending them to the project list. One fixed notification identifier links
 * scheduling, cancelling and recognising a click. A warning only appears if the app stays in the
 * background for the configured delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Application;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Notification;
using DynamicData;
using Newtonsoft.Json;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Project;
using EntitySynchronizer.Contract.Entity;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class UnsyncedDataUserWarningAppInitializer : IAppInitializer
    {
        /// <summary>
        /// The same identifier is used to schedule, cancel and filter opened notifications.
        /// </summary>
        private const int _notificationId = 4660; // aka 0x1234 in hexadecimal
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IConstantProvider _constantProvider;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IApplicationLifecycleManager _applicationLifecycleManager;
        private readonly ILocalNotificationService _localNotificationService;
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IProjectService _projectService;
        private readonly INavigationService _navigationService;
        private readonly Func<ProjectListViewModel> _projectListViewModelFactory;


        public UnsyncedDataUserWarningAppInitializer(
            ILogger logger,
            IEventTracker eventTracker,
            IConstantProvider constantProvider,
            IFeatureFlagProvider featureFlagProvider,
            IApplicationLifecycleManager applicationLifecycleManager,
            ILocalNotificationService localNotificationService,
            IUserManager userManager,
            IProjectManager projectManager,
            IProjectService projectService,
            INavigationService navigationService,
            Func<ProjectListViewModel> projectListViewModelFactory)
        {
            logger.AssertNotNull(nameof(logger));
            constantProvider.AssertNotNull(nameof(constantProvider));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            applicationLifecycleManager.AssertNotNull(nameof(applicationLifecycleManager));
            localNotificationService.AssertNotNull(nameof(localNotificationService));
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            projectService.AssertNotNull(nameof(projectService));
            navigationService.AssertNotNull(nameof(navigationService));
            projectListViewModelFactory.AssertNotNull(nameof(projectListViewModelFactory));

            _logger = logger;
            _eventTracker = eventTracker;
            _constantProvider = constantProvider;
            _featureFlagProvider = featureFlagProvider;
            _applicationLifecycleManager = applicationLifecycleManager;
            _localNotificationService = localNotificationService;
            _userManager = userManager;
            _projectManager = projectManager;
            _projectService = projectService;
            _navigationService = navigationService;
            _projectListViewModelFactory = projectListViewModelFactory;
        }

        public IDisposable Init()
        {
            // Both subscriptions are added here so a single Dispose on the returned object tears
            // them down together.
            var disposables = new CompositeDisposable();

            // Catch only logs and rethrows; Retry then resubscribes to the lifecycle stream after
            // any error, so state tracking keeps going after a failure.
            _applicationLifecycleManager
                .ApplicationState
                .Catch((Exception e) =>
                {
                    _logger.Error(e);
                    // Do not swallow exception because that would break 
                    // other subscribers. Just rethrow, this is not the right 
                    // place to handle it.
                    throw e;
                })
                .Retry()
                .Subscribe(async state =>
                {
                    // Failures from the async scheduling or cancelling calls are logged here.
                    try
                    {
                        switch (state)
                        {
                            // Returning to the foreground removes any pending warning, so a short
                            // trip to the background produces no notification.
                            case ApplicationState.Foreground:
                                await CancelScheduledLocalNotificationsAsync();
                                break;

                            // States other than Foreground and Background are ignored.
                            case ApplicationState.Background:
                                await ScheduledLocalNotificationAsync();
                                break;
                        }
                    }
                    catch(Exception e)
                    {
                        _logger.Error(e);
                    }
                })
                .DisposeWith(disposables);

            // Other notifications from the same service are filtered out by identifier.
            _localNotificationService.OpenedNotifications
                .Where((notification) => notification.Identifier == _notificationId)
                .Subscribe((notification) =>
                {
                    // The click is tracked before the login check, so it is recorded even when
                    // nothing else happens.
                    _eventTracker.UserEvent("Local notification clicked: " + JsonConvert.SerializeObject(notification));

                    // With no logged-in user there is no project list to show, so the click is
                    // ignored after being tracked.
                    if (_userManager.LoggedInUser == null)
                    {
                        _logger.Debug("App just launched, or user logged out. Doing nothing...");
                        return;
                    }

                    _logger.Info("Redirecting to ProjectListViewModel...");
                    // The current project is cleared before navigating to a newly created project
                    // list view model.
                    _projectManager.CurrentProject = null;
                    _navigationService.NavigateToAsync(_projectListViewModelFactory, true);

                })
                .DisposeWith(disposables);

            return disposables;
        }

        private async Task ScheduledLocalNotificationAsync()
        {
            _logger.Debug("Checking if local notification must be scheduled...");
            // Checks run cheapest first: the feature flag, then the notification permission, then
            // the project queries.
            if (!_featureFlagProvider.UnsyncedDataLocalNotificationWarningEnabled)
            {
                _logger.Debug("Feature flag [UnsyncedDataLocalNotificationWarningEnabled] is set to false");
                return;
            }

            if (!await _localNotificationService.AreNotificationsEnabledAsync())
            {
                _logger.Debug("Local notification are disabled");
                return;
            }

            var projectsWithLocalChanges = await GetUnsyncedProjectsAsync();
            // The null check is defensive: GetUnsyncedProjectsAsync returns an empty sequence on
            // failure or when no user is logged in, and that also stops scheduling here.
            if (projectsWithLocalChanges == null || !projectsWithLocalChanges.Any()) 
            {
                _logger.Debug("No project with unsynced data");
                return;
            }

            var delay = _constantProvider.UnsyncedDataLocalNotificationDelay;
            _logger.Debug($"Local notification will be scheduled to be displayed in [{delay}]");

            // One project uses the singular message with its name. Several projects use the plural
            // message with the names joined by commas and no spaces, for example "Alpha,Beta".
            var body = (projectsWithLocalChanges.Count() == 1) ?
                String.Format(Resources.i18n.Strings.UnsyncedProjectDataLocalNotificationSingularFormMessage, projectsWithLocalChanges.FirstOrDefault()!.DisplayName)
                : String.Format(Resources.i18n.Strings.UnsyncedProjectDataLocalNotificationPluralFormMessage, string.Join(",", projectsWithLocalChanges.Select((p) => p.DisplayName)));

            // The payload is JSON with a ProjectIds array holding each project's entity Id. The
            // opened-notification handler here does not read it.
            var notification = new LocalNotification()
            {
                Identifier = _notificationId,
                Title = Resources.i18n.Strings.UnsyncedProjectDataLocalNotificationTitle,
                Body = body,
                Payload = JsonConvert.SerializeObject(new { ProjectIds = projectsWithLocalChanges.Select(p => ((IEntity)p).Id) })
            };

            // The time is the local clock plus the configured delay; with a 30 minute delay at
            // 10:00, the notification is due at 10:30.
            await _localNotificationService.ScheduleAsync(notification, DateTime.Now.Add(delay));
        }
        
        private Task CancelScheduledLocalNotificationsAsync()
        {
            _logger.Debug("Cancelling local notification...");
            // Cancels by identifier, so it matches whatever ScheduledLocalNotificationAsync last
            // scheduled.
            return _localNotificationService.CancelAsync(_notificationId);
        }

        /// <summary>
        /// Builds the list of projects that have at least one unsynchronized change. On any error
        /// it returns an empty sequence, so the caller skips the warning.
        /// </summary>
        private async Task<IEnumerable<global::Business.Contract.Model.Project.IProject>> GetUnsyncedProjectsAsync()
        {
            try
            {
                if (_userManager.LoggedInUser == null)
                {
                    return Enumerable.Empty<global::Business.Contract.Model.Project.IProject>();
                }
                // FirstAsync takes the current snapshot of the project stream instead of keeping a
                // subscription open.
                var projectStatusAggregates = await _projectService.ObserveProjects().FirstAsync();
                var projectsWithLocalChanges = new List<global::Business.Contract.Model.Project.IProject>();
                // Projects whose local data status is NotDownloaded are not checked.
                foreach (var projectStatusAggregate in projectStatusAggregates.Where(agg => agg.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded))
                {
                    // Change counts are queried one project at a time, each waiting for the first
                    // value of that project's stream.
                    var numberOfChanges = await _projectService.ObserveUnsynchronizedChanges(projectStatusAggregate.Project).FirstAsync();
                    if (numberOfChanges > 0)
                    {
                        projectsWithLocalChanges.Add(projectStatusAggregate.Project);
                    }
                }

                return projectsWithLocalChanges;
            }
            catch(Exception e)
            {
                // The error is logged and swallowed, so a failed query never blocks the lifecycle
                // handler.
                _logger.Error(e);
                return Enumerable.Empty<global::Business.Contract.Model.Project.IProject>();
            }
        }
    }
}
