/*
 * Freshchat-specific messenger decorator that keeps the Freshchat restore id and the stored
 * support configurations in step in both directions. On DisplayAsync, once per logged-in user, it
 * hands the restore id from the newest stored Freshchat configuration and the current external
 * user id to the subclass. Registering subscribes to the subclass's RestoreId stream, and each
 * non-empty restore id that is not yet stored is saved through the support configuration service.
 * _externalUserId is set by register, update and the stream, and unregister clears it and disposes
 * the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Support.Contract;
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Support;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.ApplicationService.Support
{
    public abstract class FreshchatConfigurationLoaderMessengerSupportServiceDecorator<TFreshchatMessengerSupportService> :
        BaseConfigurationLoaderMessengerSupportServiceDecorator
        where TFreshchatMessengerSupportService : class, IMessengerSupportService
    {
        /// <summary>
        /// DisplayAsync is the only key, so register, update, dismiss and unregister never fetch
        /// configurations.
        /// </summary>
        private static IDictionary<string, ConfigurationLoadingPolicy> _loadingPolicy =
            new Dictionary<string, ConfigurationLoadingPolicy>()
            {
                { nameof(DisplayAsync), ConfigurationLoadingPolicy.Once }
            };

        private readonly TFreshchatMessengerSupportService _messengerSupportService;

        /// <summary>
        /// Last known user id passed to SetUserExternalId; it is null before any registration and
        /// after unregistering.
        /// </summary>
        private string _externalUserId;
        /// <summary>
        /// Kept so the stream is subscribed at most once while registered and can be disposed on
        /// unregister.
        /// </summary>
        private IDisposable _restoreIdSubscriptionHandle;

        #region Constructors

        public FreshchatConfigurationLoaderMessengerSupportServiceDecorator(
            ILogger logger,
            IErrorTracker errorTracker,
            IUserManager userManager,
            TFreshchatMessengerSupportService messengerSupportService,
            ISupportConfigurationService supportConfigurationService) :
                base(logger, errorTracker, userManager, supportConfigurationService, _loadingPolicy, messengerSupportService)
        {
            messengerSupportService.AssertNotNull(nameof(messengerSupportService));

            _messengerSupportService = messengerSupportService;
        }

        #endregion

        #region Properties

        protected TFreshchatMessengerSupportService FreshchatMessengerSupportService => _messengerSupportService;
        protected abstract IObservable<(string ExternalId, string RestoreId)> RestoreId { get; }

        #endregion

        #region Abstract

        protected abstract void SetUserExternalId(string externalId, string restoreId);

        #endregion

        #region IMessengerSupportService

        public override Task RegisterUserAsync(ISupportUser supportUser)
        {
            // Stored before the base call so that a later DisplayAsync has the id to pass on.
            _externalUserId = supportUser.Id;

            // A repeated registration reuses the existing subscription instead of stacking a
            // second handler.
            if (_restoreIdSubscriptionHandle == null)
            {
                _restoreIdSubscriptionHandle = RestoreId.Subscribe(x => OnUserRestoreIdChanged(x.ExternalId, x.RestoreId));
            }

            return base.RegisterUserAsync(supportUser);
        }

        public override Task UpdateUserAsync(ISupportUser supportUser)
        {
            _externalUserId = supportUser.Id;
            return base.UpdateUserAsync(supportUser);
        }

        public override Task UnRegisterUserAsync()
        {
            _externalUserId = null;
            // Disposing stops further OnUserRestoreIdChanged calls, so the next RegisterUserAsync
            // subscribes anew.
            if (_restoreIdSubscriptionHandle != null)
            {
                _restoreIdSubscriptionHandle?.Dispose();
                _restoreIdSubscriptionHandle = null;
            }

            return base.UnRegisterUserAsync();
        }

        #endregion

        #region BaseConfigurationLoaderDecorator

        protected override Task OnConfigurationsLoadedAsync(IEnumerable<ISupportConfiguration> configurations, string methodName)
        {
            if (methodName == nameof(DisplayAsync))
            {
                var freshchatConfigurationsToUse =
                    configurations?.OrderByDescending(c => c.CreatedDate)
                        .FirstOrDefault(c => c.Provider == SupportProvider.Freshchat);

                if (freshchatConfigurationsToUse is ISupportConfiguration<global::Business.Contract.Model.Support.Configuration.FreshchatSupportConfiguration> freshchatConfiguration)
                {
                    // _externalUserId can be null here if DisplayAsync runs before any user was
                    // registered or updated.
                    SetUserExternalId(_externalUserId, freshchatConfiguration.Configuration.RestoreId);
                }
            }

            return Task.CompletedTask;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called for each stream item; the external id is recorded even when the restore id is
        /// empty.
        /// </summary>
        protected void OnUserRestoreIdChanged(string externalId, string restoreId)
        {
            _externalUserId = externalId;
            // A null or empty restore id leaves nothing to persist.
            if (string.IsNullOrEmpty(restoreId))
            {
                return;
            }

            // Runs in the background and is not awaited, so the stream callback returns at once;
            // failures are only logged.
            Task.Run(async () =>
            {
                try
                {
                    var configurations =
                        await SupportConfigurationService.GetUserSupportConfigurationsAsync();
                    // Skips saving when a stored Freshchat configuration already has this restore
                    // id, so the same id emitted twice yields one stored entry.
                    if (configurations.Any(
                        c => c is ISupportConfiguration<global::Business.Contract.Model.Support.Configuration.FreshchatSupportConfiguration> cfc &&
                        cfc.Configuration.RestoreId == restoreId))
                    {
                        return;
                    }

                    await SupportConfigurationService.AddUserSupportConfigurationsAsync(
                        new SupportConfigurationInfo<global::Business.Contract.Model.Support.Configuration.FreshchatSupportConfiguration>(
                            SupportProvider.Freshchat,
                            new global::Business.Contract.Model.Support.Configuration.FreshchatSupportConfiguration(restoreId)));
                }
                catch (Exception exception)
                {
                    Logger.Error(exception);
                }
            });
        }

        #endregion
    }
}
