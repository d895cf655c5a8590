using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Service.Device;
using Business.Contract.Service.PushNotification;
using Common.Collection;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Data.RestApi.Contract.Service.PushNotification;
using Newtonsoft.Json;

namespace Business.Service.PushNotification
{
    /// <summary>
    /// Keeps the set of subscribed project IDs in step with the server, persisted locally and
    /// exposed as a read-only observable collection.
    /// </summary>
    internal class ProjectPushNotificationSubscriptionService : IProjectPushNotificationSubscriptionService
    {
        private class ProjectPushNotificationRegistration : IProjectPushNotificationRegistration
        {
            public string InstallationId { get; set; }
            public string Platform { get; set; }
            public string DeviceHandle { get; set; }
            public System.Collections.Generic.IEnumerable<string> ProjectIds { get; set; }
            public string AppId { get; set; }
        }

        private readonly ILogger _logger;
        private readonly IRestApiPushNotificationService _restApiPushNotificationService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly Func<string> _appIdProvider;
        private readonly IStorageService<string> _installationIdPersister;
        private readonly IStorageService<System.Collections.Generic.IEnumerable<string>> _projectIdsPersister;
        private readonly ObservableRangeCollection<string> _subscribedProjectIdObservableCollection;
        private readonly ReadOnlyObservableCollection<string> _subscribedProjectIdsReadOnlyObservableCollection;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly Context.User.IUserContextProvider _userContextProvider;

        private string _deviceToken = null;

        /// <summary>
        /// Instantiates the project push notification subscription service.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="businessContextManager"></param>
        /// <param name="userContextProvider"></param>
        /// <param name="restApiPushNotificationService"></param>
        /// <param name="deviceInfoService"></param>
        /// <param name="appIdProvider"></param>
        /// <param name="installationIdPersister"></param>
        /// <param name="projectIdsPersister"></param>
        public ProjectPushNotificationSubscriptionService(ILogger logger, IBusinessContextManager businessContextManager, Context.User.IUserContextProvider userContextProvider, IRestApiPushNotificationService restApiPushNotificationService, IDeviceInfoService deviceInfoService, Func<string> appIdProvider, IStorageService<string> installationIdPersister, IStorageService<System.Collections.Generic.IEnumerable<string>> projectIdsPersister)
        {
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            userContextProvider.AssertNotNull(nameof(userContextProvider));
            restApiPushNotificationService.AssertNotNull(nameof(restApiPushNotificationService));
            deviceInfoService.AssertNotNull(nameof(deviceInfoService));
            appIdProvider.AssertNotNull(nameof(appIdProvider));
            installationIdPersister.AssertNotNull(nameof(installationIdPersister));
            projectIdsPersister.AssertNotNull(nameof(projectIdsPersister));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _userContextProvider = userContextProvider;
            _restApiPushNotificationService = restApiPushNotificationService;
            _deviceInfoService = deviceInfoService;
            _appIdProvider = appIdProvider;
            _installationIdPersister = installationIdPersister;
            _projectIdsPersister = projectIdsPersister;
            _subscribedProjectIdObservableCollection = new ObservableRangeCollection<string>();
            _subscribedProjectIdsReadOnlyObservableCollection = new ReadOnlyObservableCollection<string>(_subscribedProjectIdObservableCollection);

            // Runs in the background without being awaited, so the collection can still be empty
            // right after construction, and a restore failure is never seen by the caller.
            Task.Run(() => RestoreSubscribedProjectIdsAsync());
        }

        /// <summary>
        /// Gets all project IDs for which notifications are received.
        /// </summary>
        public ReadOnlyObservableCollection<string> SubscribedProjectIds => _subscribedProjectIdsReadOnlyObservableCollection;

        /// <summary>
        /// Registers to recieve push notification for the given projects in addition to what is already subscribed.
        /// </summary>
        /// <param name="projects"></param>
        /// <returns></returns>
        public Task AddNotificationSubscriptionsAsync(params Contract.Model.Project.IProject[] projects)
        {
            projects.AssertNotNull(nameof(projects));
            // Union drops duplicates, so adding an already subscribed project leaves the set
            // unchanged.
            var projectIdsToSet = SubscribedProjectIds.Union(projects.Select(p => p.Id));
            // Every change sends the full set to the server; the server's reply, not the requested
            // set, becomes the stored list.
            return ExplicitSubscribeToProjectIdsAsync(projectIdsToSet, _deviceToken);
        }

        /// <summary>
        /// Registers a set of all project IDs to receive push notifications from.
        /// </summary>
        /// <param name="projects"></param>
        /// <returns></returns>
        public Task SetNotificationSubscriptionsAsync(params Contract.Model.Project.IProject[] projects)
        {
            projects.AssertNotNull(nameof(projects));
            // Replaces the whole set; an empty array subscribes to nothing.
            var projectIdsToSet = projects.Select(p => p.Id);
            // Throws until a device token has been given through UpdateDeviceTokenAsync, since the
            // stored token starts null.
            return ExplicitSubscribeToProjectIdsAsync(projectIdsToSet, _deviceToken);
        }

        /// <summary>
        /// Unregisters to recieve push notification for the given projects.
        /// </summary>
        /// <param name="projects"></param>
        /// <returns></returns>
        public Task RemoveNotificationSubscriptionsAsync(params Contract.Model.Project.IProject[] projects)
        {
            projects.AssertNotNull(nameof(projects));
            // Projects that are not subscribed are ignored by Except.
            var projectIdsToSet = SubscribedProjectIds.Except(projects.Select(p => p.Id));
            return ExplicitSubscribeToProjectIdsAsync(projectIdsToSet, _deviceToken);
        }

        /// <summary>
        /// Requests to not receive any project push notifications.
        /// </summary>
        /// <returns></returns>
        public async Task UnsubscribeToAllProjectsAsync()
        {
            // A failed server call is only logged, so the local state is cleared whatever the
            // server did.
            try
            {
                await ExplicitSubscribeToProjectIdsAsync(Enumerable.Empty<string>(), _deviceToken);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            finally
            {
                // Clearing the installation ID makes the next registration send a new GUID.
                await _installationIdPersister.SaveAsync(null); ;
                await PersistSubscribedProjectIdsAsync(Enumerable.Empty<string>());
            }
        }

        /// <summary>
        /// Updates the subscription with the new device handle.
        /// </summary>
        /// <param name="deviceToken"></param>
        /// <returns></returns>
        public Task UpdateDeviceTokenAsync(string deviceToken)
        {
            // The token is stored only once the server registration succeeds, so a failed call
            // leaves the previous token in use.
            return ExplicitSubscribeToProjectIdsAsync(SubscribedProjectIds, deviceToken);
        }

        /// <summary>
        /// Persists the given project IDs and refreshes the list from persistence.
        /// </summary>
        /// <param name="projectIds"></param>
        /// <returns></returns>
        private async Task PersistSubscribedProjectIdsAsync(System.Collections.Generic.IEnumerable<string> projectIds)
        {
            await _projectIdsPersister.SaveAsync(projectIds);
            // The collection is reloaded from storage rather than set directly, so it always shows
            // what was persisted.
            await RestoreSubscribedProjectIdsAsync();
        }

        /// <summary>
        /// Restores the subscribed project IDs from persistence.
        /// </summary>
        /// <returns></returns>
        private async Task RestoreSubscribedProjectIdsAsync()
        {
            // Nothing stored yet counts as no subscriptions.
            var projectIds = await _projectIdsPersister.RestoreAsync() ?? Enumerable.Empty<string>();
            _subscribedProjectIdObservableCollection.ReplaceRange(projectIds);
        }

        /// <summary>
        /// Explicitly sets the project IDs to receive push notifications for.
        /// </summary>
        /// <param name="projectIds"></param>
        /// <param name="deviceToken"></param>
        /// <returns></returns>
        private async Task ExplicitSubscribeToProjectIdsAsync(System.Collections.Generic.IEnumerable<string> projectIds, string deviceToken)
        {
            // Checked before any storage or network work, so an empty or null token changes
            // nothing.
            if (string.IsNullOrEmpty(deviceToken))
                throw new Exception("A device token must be registered first!");

            var deviceInfo = await _deviceInfoService.GenerateDeviceInfoAsync();
            // A new GUID is only generated when none is stored; the ID the server returns is saved
            // afterwards.
            var installationId = await _installationIdPersister.RestoreAsync() ?? Guid.NewGuid().ToString();

            var info = await _restApiPushNotificationService.RegisterProjectPushNotificationAsync(new ProjectPushNotificationRegistration
            {
                // we persist the installation ID outject of object graph as it must be updated in local device storage if https returns a new one
                InstallationId = installationId,
                Platform = deviceInfo.Platform.ToLowerInvariant(),
                DeviceHandle = deviceToken,
                ProjectIds = projectIds,
                AppId = _appIdProvider()
            });

            _logger.Debug("Info registered: " + JsonConvert.SerializeObject(info));

            _deviceToken = deviceToken;

            // Saved after the call because the server may return a different installation ID than
            // the one sent.
            await _installationIdPersister.SaveAsync(info.InstallationId);
            // Stores the project IDs the server reports, which may differ from the requested ones.
            await PersistSubscribedProjectIdsAsync(info.ProjectIds);
        }
    }
}
