/*
 * Keeps the messenger support service in step with the signed-in user when the feature flag allows
 * it. Init sets up two subscriptions handled on the task-pool scheduler. The first registers a
 * support user built from the logged-in user and unregisters on sign-out. The second rebuilds and
 * updates that support user whenever the user, selected team or current project changes. Both
 * subscriptions live in one composite disposable returned to the caller, so disposing it stops all
 * syncing.
 */
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Initializer;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Initializer
{
    public class MessengerSupportServiceAppInitializer : IAppInitializer
    {
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IFeatureFlagProvider _featureFlagProvider;
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IMessengerSupportService _messengerSupportService;
        private readonly ISupportUserFactory _supportUserFactory;

        public MessengerSupportServiceAppInitializer
        (
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IFeatureFlagProvider featureFlagProvider,
            IUserManager userManager,
            IProjectManager projectManager,
            IMessengerSupportService messengerSupportService,
            ISupportUserFactory supportUserFactory
        )
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            messengerSupportService.AssertNotNull(nameof(messengerSupportService));
            supportUserFactory.AssertNotNull(nameof(supportUserFactory));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _featureFlagProvider = featureFlagProvider;
            _userManager = userManager;
            _projectManager = projectManager;
            _messengerSupportService = messengerSupportService;
            _supportUserFactory = supportUserFactory;
        }

        public IDisposable Init()
        {
            // The flag is read only here: if it is off, no subscription is made, and switching it
            // on later has no effect until Init runs again.
            if (!_featureFlagProvider.MessengerSupportServiceEnabled)
            {
                _logger.Info("Messenger support service is disabled!");
                // Returning an empty disposable lets callers dispose the result the same way
                // whether or not the service is enabled.
                return Disposable.Empty;
            }

            var disposable = new CompositeDisposable();

            // WhenAnyValue emits the current LoggedInUser on subscribe and then each change, so a
            // user already signed in at Init is registered at once.
            _userManager
                .WhenAnyValue(m => m.LoggedInUser)
                .ObserveOn(_schedulerProvider.TaskPoolScheduler)
                .Subscribe(async user =>
                {
                    try
                    {
                        // A null user means sign-out, so the service is unregistered and no
                        // support user is built.
                        if (user is null)
                        {
                            _logger.Debug("Unregister user from support service");

                            await _messengerSupportService.UnRegisterUserAsync();
                            return;
                        }

                        _logger.Debug("Register user to support service");

                        var supportUser = await _supportUserFactory.CreateSupportUserAsync(user);

                        // The registration task is turned into an observable and awaited, so a
                        // failed registration reaches the catch below.
                        await _messengerSupportService
                            .RegisterUserAsync(supportUser)
                            .ToObservable();
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building, registering or unregistering is logged here
                        // rather than escaping the async handler.
                        _logger.Error(ex);
                    }
                })
                .DisposeWith(disposable);

            // Observe the most recent changes to the logged in user and the currently selected team and project
            // Since the selected team can be reset in this case, we need to update the ISupportUser accordingly
            _userManager
                .WhenAnyValue(m => m.LoggedInUser)
                .CombineLatest(_userManager.WhenAnyValue(x => x.SelectedTeam),
                    _projectManager.WhenAnyValue(x => x.CurrentProject))
                .ObserveOn(_schedulerProvider.TaskPoolScheduler)
                .Subscribe(async x =>
                {
                    try
                    {
                        // Team and project are discarded because they only trigger a rebuild, and
                        // the factory is given just the user. CombineLatest emits once all three
                        // sources have a value and then on any change, so switching project for
                        // the same user sends an update.
                        var (user, _, _) = x;

                        // Sign-out is handled by the unregister subscription above, so there is
                        // nothing to update for a null user.
                        if (user is null)
                        {
                            return;
                        }

                        _logger.Debug("Updating user to support service");

                        var supportUser = await _supportUserFactory.CreateSupportUserAsync(user);
                        // Each emission builds a fresh support user, so team or project changes
                        // are sent without registering again.
                        await _messengerSupportService.UpdateUserAsync(supportUser);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex);
                    }
                })
                .DisposeWith(disposable);

            return disposable;
        }
    }
}
