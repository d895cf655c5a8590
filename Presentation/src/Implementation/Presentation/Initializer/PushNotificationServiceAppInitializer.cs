/*
 * Ties push notification setup to the logged-in user and the device token once Init runs. Init
 * starts four independent Rx subscriptions and bundles them into one CompositeDisposable. The
 * first registers the device for push when a user logs in, after checking or requesting
 * permission, and unregisters it on logout. The second keeps project subscriptions matched to the
 * projects the user participates in and has downloaded. The third subscribes push authentication
 * once a token, a registered device and a user are all present. The fourth forwards incoming
 * notifications to the handler and logs exceptions from the push service.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using ApplicationService.Contract.Permission;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.PushNotification;
using ReactiveUI;
using Business.Contract.Service.PushNotification;
using Business.Contract.Service.Project;
using Business.Contract.Service.Authentication;
using Business.Contract.Model.Authentication;

namespace Presentation.Implementation.Presentation.Initializer
{
    /// <summary>
    /// App initializer that only holds its injected services and builds the subscriptions in Init.
    /// </summary>
    public class PushNotificationServiceAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IPushNotificationService _pushNotificationService;
        private readonly IProjectPushNotificationSubscriptionService _projectPushNotificationSubscriptionService;
        private readonly IDevicePermissionService _devicePermissionService;
        private readonly IUserManager _userManager;
        private readonly IProjectService _projectService;
        private readonly IPushAuthenticationSubscriptionService _pushAuthenticationSubscriptionService;
        private readonly IDeviceRegistrationService _deviceRegistrationService;
        private readonly IPushNotificationHandler<IPushNotification> _pushNotificationHandler;

        public PushNotificationServiceAppInitializer(
            ILogger logger,
            IPushNotificationService pushNotificationService,
            IProjectPushNotificationSubscriptionService projectPushNotificationSubscriptionService,
            IDevicePermissionService devicePermissionService,
            IUserManager userManager,
            IProjectService projectService,
            IPushAuthenticationSubscriptionService pushAuthenticationSubscriptionService,
            IDeviceRegistrationService deviceRegistrationService,
            IPushNotificationHandler<IPushNotification> pushNotificationHandler)
        {
            // Every dependency goes through AssertNotNull before it is stored.
            logger.AssertNotNull(nameof(logger));
            pushNotificationService.AssertNotNull(nameof(pushNotificationService));
            projectPushNotificationSubscriptionService.AssertNotNull(nameof(projectPushNotificationSubscriptionService));
            devicePermissionService.AssertNotNull(nameof(devicePermissionService));
            userManager.AssertNotNull(nameof(userManager));
            projectService.AssertNotNull(nameof(projectService));
            pushAuthenticationSubscriptionService.AssertNotNull(nameof(pushAuthenticationSubscriptionService));
            deviceRegistrationService.AssertNotNull(nameof(deviceRegistrationService));
            pushNotificationHandler.AssertNotNull(nameof(pushNotificationHandler));

            _logger = logger;
            _pushNotificationService = pushNotificationService;
            _projectPushNotificationSubscriptionService = projectPushNotificationSubscriptionService;
            _devicePermissionService = devicePermissionService;
            _userManager = userManager;
            _projectService = projectService;
            _pushAuthenticationSubscriptionService = pushAuthenticationSubscriptionService;
            _deviceRegistrationService = deviceRegistrationService;
            _pushNotificationHandler = pushNotificationHandler;
        }

        /// <summary>
        /// Each setup method returns its own disposable, which is added to one composite, so
        /// disposing the returned object stops all four pipelines together.
        /// </summary>
        public IDisposable Init()
        {
            var composite = new CompositeDisposable();

            InitPushNotificationRegistrations().DisposeWith(composite);
            InitSynchronizedProjectPushNotificationSubscriptions().DisposeWith(composite);
            InitPushAuthenticationSubscription().DisposeWith(composite);
            InitPushNotifiationHandling().DisposeWith(composite);

            return composite;
        }

        private IDisposable InitPushNotificationRegistrations()
        {
            // DistinctUntilChanged on the user Id keeps a re-set of the same user from re-running
            // registration. StartWith seeds a null, and Scan turns the stream into a [previous,
            // current] pair. For example, the seed gives [null, null], a login as A gives [null,
            // A], and a logout then gives [A, null]. The same two-slot array is reused and
            // re-emitted on every step.
            return _userManager
                .WhenAnyValue(m => m.LoggedInUser)
                .DistinctUntilChanged(user => user?.Id)
                .StartWith((global::Business.Contract.Model.User.IUser)null)
                .Scan(new[] { default(global::Business.Contract.Model.User.IUser), default(global::Business.Contract.Model.User.IUser) },
                    (acc, p) =>
                    {
                        // Copy out the previous values to another array position.
                        acc[0] = acc[1];
                        acc[1] = p;
                        return acc;
                    })
                .Subscribe(async userHistory =>
                {
                    // A null current user means either the startup seed or a logout.
                    if (userHistory[1] == null)
                    {
                        // Unregistering only happens when there was a previous user, so the
                        // startup [null, null] pair does nothing.
                        if (userHistory[0] != null)
                        {
                            try
                            {
                                // Unregistering and dropping all project subscriptions share one
                                // try, so if the first call fails the second is skipped and only
                                // the error is logged.
                                await _pushNotificationService.UnregisterAsync();
                                await _projectPushNotificationSubscriptionService.UnsubscribeToAllProjectsAsync();
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex);
                            }
                        }

                        return;
                    }

                    var permission = Permission.PushNotifications;
                    var status = await _devicePermissionService.CheckPermissionStatusAsync(permission);
                    // When permission is not granted, the user is asked only if no rationale has
                    // to be shown; otherwise the denial is just logged.
                    if (status != PermissionStatus.Granted)
                    {
                        if (await _devicePermissionService.ShouldShowRequestPermissionRationaleAsync(permission))
                        {
                            _logger.Info("Push notification permission is denied");
                        }
                        else
                        {
                            if (await _devicePermissionService.RequestPermissionAsync(permission) != PermissionStatus.Granted)
                            {
                                _logger.Info("Push notification permission has been denied");
                            }
                            else
                            {
                                _logger.Info("Push notification permission has been granted");
                            }
                        }
                    }


                    // Registration runs whatever the permission outcome, because the code falls
                    // through to here in every case.
                    var registered = await _pushNotificationService.IsRegisteredAsync();

                    // FirstAsync waits for the first value the DeviceToken observable gives, which
                    // may be empty or null.
                    var deviceToken = await _pushNotificationService.DeviceToken.FirstAsync();
                    // The device registers again if it is not registered or has no token yet, so a
                    // registered device with an empty token is registered once more.
                    if (!registered || string.IsNullOrEmpty(deviceToken))
                    {
                        _logger.Debug("Push notification is not yet registered");

                        _logger.Debug("Trying to register...");
                        try
                        {
                            await _pushNotificationService.RegisterAsync();
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex);
                        }
                    }
                    else
                    {
                        _logger.Debug("Push notification is already registered --> " + deviceToken);
                    }
                });
        }

        /// <summary>
        /// Rebuilds the project subscription pipeline for each distinct user. The project list is
        /// also logged whenever the set of subscribed ids changes.
        /// </summary>
        private IDisposable InitSynchronizedProjectPushNotificationSubscriptions()
        {
            var composite = new CompositeDisposable();

            // Assigning a new disposable to the SerialDisposable disposes the previous user's
            // project pipeline. This keeps two users' pipelines from running at once.
            var projectParticipationSerialDisposable = new SerialDisposable().DisposeWith(composite);

            _userManager
                .WhenAnyValue(m => m.LoggedInUser)
                .DistinctUntilChanged(user => user?.Id)
                .Subscribe(user =>
                {
                    // The fresh composite is installed before the null check, so a logout tears
                    // down the old pipeline and leaves an empty one in its place.
                    var disposable = new CompositeDisposable();
                    projectParticipationSerialDisposable.Disposable = disposable;

                    if (user == null)
                    {
                        return;
                    }

                    var deviceTokenObs = _pushNotificationService.DeviceToken.DistinctUntilChanged();

                    // Throttle lets the project list settle for 2 seconds before acting on bursts
                    // of changes. CombineLatest then re-runs the sync whenever either the projects
                    // or the token change, but only after both have emitted at least once.
                    _projectService
                        .ObserveProjects()
                        .Throttle(TimeSpan.FromSeconds(2))
                        .CombineLatest(deviceTokenObs)
                        .Subscribe(async x =>
                        {
                            var (participatedOrNotProjects, deviceToken) = x;

                            // With no token yet, nothing is sent. A later token emission triggers
                            // the sync again through CombineLatest.
                            if (string.IsNullOrEmpty(deviceToken))
                            {
                                _logger.Debug("Device token not yet generated");
                                return;
                            }

                            _logger.Debug("Downloaded project list changed, trying to subscribe to PN...");
                            _logger.Debug("Device token --> " + deviceToken);

                            // Keeps projects the user has participated in and whose local data is
                            // in any state other than NotDownloaded.
                            var participatedAndDownloadedProjects = participatedOrNotProjects
                                .Where(agg => agg.LocalDataStatus != global::Business.Contract.Service.Project.ProjectLocalDataStatus.NotDownloaded
                                    && agg.ParticipationStatus == global::Business.Contract.Service.Project.ProjectParticipationStatus.Participated)
                                .Select(agg => agg.Project)
                                .ToArray();

                            try
                            {
                                // The token is updated before the subscription set, and both calls
                                // share one try. A failed token update skips the subscription
                                // update and only logs the error.
                                await _projectPushNotificationSubscriptionService.UpdateDeviceTokenAsync(deviceToken);
                                _logger.Debug("Device token updated!");

                                // The filtered array is passed as the full desired set, so an
                                // empty array is still sent.
                                await _projectPushNotificationSubscriptionService.SetNotificationSubscriptionsAsync(participatedAndDownloadedProjects);
                                _logger.Debug("Project notification subscriptions updated!");
                            }
                            catch (Exception ex)
                            {
                                _logger.Error(ex);
                            }
                        })
                        .DisposeWith(disposable);
                });

            // Logs the full set of subscribed project ids as a collection each time it changes. An
            // empty set gives a one-line notice instead of a list.
            _projectPushNotificationSubscriptionService
                .SubscribedProjectIds
                .ToObservableChangeSet()
                .ToCollection()
                .Subscribe(coll =>
                {
                    try
                    {
                        if (coll != null && coll.Count == 0)
                        {
                            _logger.Info("The app is not subscribed to any projects");
                            return;
                        }

                        var builder = new StringBuilder();
                        builder.AppendLine("The app is subscribed to PushNotification for projects:");

                        foreach (var item in coll)
                        {
                            builder.AppendLine($"\t- Project [{item}]");
                        }

                        _logger.Info(builder.ToString());
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                    }
                })
                .DisposeWith(composite);

            return composite;
        }

        /// <summary>
        /// Builds one pipeline for push authentication.
        /// </summary>
        private IDisposable InitPushAuthenticationSubscription()
        {
            // The registration-state observable is fetched synchronously through Result while Init
            // is running.
            var deviceRegistrationStateObs = _deviceRegistrationService
                .GetDeviceRegistrationStateObservableAsync().Result;

            // CombineLatest waits for a non-empty distinct token, a registration state and a
            // non-null user. After that it fires whenever any of the three emits. The user stream
            // is not de-duplicated here, so each non-null LoggedInUser change triggers it again.
            return _pushNotificationService
                .DeviceToken
                .Where(x => !string.IsNullOrEmpty(x))
                .DistinctUntilChanged()
                .CombineLatest(
                    deviceRegistrationStateObs,
                    _userManager
                        .WhenAnyValue(x => x.LoggedInUser)
                        .Where(x => x != null))
                .Subscribe(async x =>
                {
                    var (deviceToken, deviceRegistrationState, userAggregate) = x;

                    try
                    {
                        // Only a registered device subscribes, and the token is pushed before
                        // SubscribeAsync is called.
                        if (deviceRegistrationState.IsRegistered)
                        {
                            _logger.Info("Trying to subscribe push authentication.");
                            await _pushAuthenticationSubscriptionService.UpdateDeviceTokenAsync(deviceToken);
                            await _pushAuthenticationSubscriptionService.SubscribeAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                    }
                });
        }

        /// <summary>
        /// Errors surfaced by the push service are logged, and every notification goes straight to
        /// the injected handler.
        /// </summary>
        private IDisposable InitPushNotifiationHandling()
        {
            var composite = new CompositeDisposable();

            _pushNotificationService
                .ThrownExceptions
                .Subscribe(ex =>
                {
                    _logger.Error($"Exception --> {ex}");
                })
                .DisposeWith(composite);

            _pushNotificationService
                .Notifications
                .Subscribe(_pushNotificationHandler.Handle)
                .DisposeWith(composite);

            return composite;
        }
    }
}
