/*
 * Messenger support decorator that, for each IMessengerSupportService method, runs the base
 * configuration-loading step under that method's name and then forwards to the wrapped service.
 * Both properties pass straight through. After unregistering, the cached configurations are
 * dropped, so a later call listed in the policy map fetches fresh data instead of reusing the
 * previous user's list. The methods are virtual so subclasses can track user state around the
 * forwarded calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Support.Contract;
using ApplicationService.Support.Contract.Service;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.ApplicationService.Support
{
    public abstract class BaseConfigurationLoaderMessengerSupportServiceDecorator
        : BaseConfigurationLoaderDecorator, IMessengerSupportService
    {
        private readonly IMessengerSupportService _messengerSupportService;

        #region Constructors

        protected BaseConfigurationLoaderMessengerSupportServiceDecorator(
            ILogger logger,
            IErrorTracker errorTracker,
            IUserManager userManager,
            ISupportConfigurationService supportConfigurationService,
            IDictionary<string, ConfigurationLoadingPolicy> configurationLoadingDefinition,
            IMessengerSupportService messengerSupportService) :
                base(logger, errorTracker, userManager, supportConfigurationService, configurationLoadingDefinition)
        {
            messengerSupportService.AssertNotNull(nameof(messengerSupportService));

            _messengerSupportService = messengerSupportService;
        }

        #endregion

        #region IMessengerSupportService

        /// <summary>
        /// Both properties forward directly and never trigger configuration loading.
        /// </summary>
        public IObservable<int> UnreadMessageCount => _messengerSupportService.UnreadMessageCount;
        public bool IsDisplayed => _messengerSupportService.IsDisplayed;

        public virtual async Task DismissAsync()
        {
            await LoadConfigurationIfNeededAsync();
            await _messengerSupportService.DismissAsync();
        }

        public virtual async Task DisplayAsync()
        {
            await LoadConfigurationIfNeededAsync();
            await _messengerSupportService.DisplayAsync();
        }

        public virtual async Task RegisterUserAsync(ISupportUser supportUser)
        {
            await LoadConfigurationIfNeededAsync();
            await _messengerSupportService.RegisterUserAsync(supportUser);
        }

        public virtual async Task UnRegisterUserAsync()
        {
            await LoadConfigurationIfNeededAsync();
            await _messengerSupportService.UnRegisterUserAsync();
            // Cleared after the wrapped unregister, so a later Once call fetches again rather than
            // reusing the previous user's configurations.
            InvalidateLatestConfigurationCache();
        }

        public virtual async Task UpdateUserAsync(ISupportUser supportUser)
        {
            await LoadConfigurationIfNeededAsync();
            await _messengerSupportService.UpdateUserAsync(supportUser);
        }

        #endregion
    }
}
